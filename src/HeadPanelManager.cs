/*
 * Drives the top bar: gold, the hero's HP bar, and a grid of scene buff items. Each buff is
 * instantiated from one prefab under SceneBuffGrid, tracked in BaseBuffList and reported to
 * CombatLogic.AnalysisSceenBuff_Scene. Untyped buffs must have unique names. A typed buff replaces
 * buffs of its type only at an equal or higher grade. Gold and HP live in fields, and the label
 * and slider are rewritten after every change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeadPanelManager : MonoBehaviour
{
	public UIAtlas PropBuff;

	public UIAtlas PropDaoju;

	/// <summary>
	/// These four labels serve as colour sources for the quality strings in ChangeColor and
	/// ChangeColorName.
	/// </summary>
	public UILabel putong;

	public UILabel youxiu;

	public UILabel shishi;

	public UILabel chuanshuo;

	private static HeadPanelManager instance;

	private GameObject sceneBuffPrefab;

	public UIGrid SceneBuffGrid;

	private List<SceneBuffItem> BaseBuffList;

	public GameObject ClickIntroducePanel;

	public UILabel MoneyLabel;

	private int money;

	/// <summary>
	/// max and now hold the hero's HP; ChangeBar mirrors them to xuetiao and label.
	/// </summary>
	private int max;

	private int now;

	public UISlider xuetiao;

	public UILabel label;

	public UISprite iamge;

	public void ChangeColor(string type, UILabel nameLabel, UISprite kuang)
	{
		// Any type other than the three named ones gets the putong colour and frame.
		if (type == "youxiu")
		{
			nameLabel.color = this.youxiu.color;
			kuang.spriteName = "daoju-lan-84";
		}
		else if (type == "shishi")
		{
			nameLabel.color = this.shishi.color;
			kuang.spriteName = "daoju-zi-83";
		}
		else if (type == "chuanshuo")
		{
			nameLabel.color = this.chuanshuo.color;
			kuang.spriteName = "daoju-jin-84";
		}
		else
		{
			nameLabel.color = this.putong.color;
			kuang.spriteName = "daoju-lv-83";
		}
	}

	private void Awake()
	{
		HeadPanelManager.instance = this;
		this.BaseBuffList = new List<SceneBuffItem>();
		// The prefab is loaded once here, and every add path instantiates it.
		this.sceneBuffPrefab = (GameObject)Resources.Load("Prefabs/UI/SceneBuff", typeof(GameObject));
	}

	public static HeadPanelManager getInstance()
	{
		return HeadPanelManager.instance;
	}

	public List<SceneBuffItem> GetSceneBuffList()
	{
		return this.BaseBuffList;
	}

	public string GetSceneBuffSaveList()
	{
		string saveText = string.Empty;
		// Each buff number is prefixed with "_", so an empty list gives an empty string, and
		// numbers 3 and 7 give "_3_7".
		for (int i = 0; i < this.BaseBuffList.Count; i++)
		{
			saveText = saveText + "_" + this.BaseBuffList[i].GetData().BuffNumber;
		}
		return saveText;
	}

	public void CardEvent()
	{
		// Resets the time of every buff whose BattelEvent is "1", then has CombatLogic recompute
		// scene buff values.
		for (int i = 0; i < this.BaseBuffList.Count; i++)
		{
			if (this.BaseBuffList[i].GetData().BattelEvent == "1")
			{
				this.BaseBuffList[i].SetTime(0);
			}
		}
		CombatLogic.getInstance().InitSceneBuffValue();
	}

	public void SceneBuffItemAnima()
	{
		for (int i = 0; i < this.BaseBuffList.Count; i++)
		{
			// Only buffs whose CombatTrigger is "shi" animate.
			if (this.BaseBuffList[i].GetData().CombatTrigger == "shi")
			{
				StartCoroutine(this.BaseBuffList[i].PlayAnima());
			}
		}
	}

	private void ReplaceSceneBuff(SceneBuff buff)
	{
		bool hasSameType = false;
		// Every entry of the same type is checked, not just the first. A rejected replacement only
		// warns; the new buff is added only when no entry shares its type.
		for (int i = 0; i < this.BaseBuffList.Count; i++)
		{
			if (this.BaseBuffList[i].GetData().Type == buff.Type)
			{
				hasSameType = true;
				if (this.SceneBuffReplace(buff, this.BaseBuffList[i].GetData()))
				{
					Debug.Log("替换buff:" + this.BaseBuffList[i].GetData().BuffName + "使用" + buff.BuffName);
					this.BaseBuffList[i].Init(buff);
					CombatLogic.getInstance().AnalysisSceenBuff_Scene(buff, false);
				}
				else
				{
					StartCoroutine(PanelManager.getInstance().ShowWarning("体质与瞳术，只能被高阶或同阶替代", 0f, 0f));
				}
			}
		}
		if (!hasSameType)
		{
			GameObject buffObject = UnityEngine.Object.Instantiate(this.sceneBuffPrefab);
			buffObject.transform.parent = this.SceneBuffGrid.transform;
			buffObject.transform.localScale = new Vector3(1f, 1f, 1f);
			buffObject.transform.localPosition = this.SceneBuffGrid.transform.localPosition;
			buffObject.GetComponent<SceneBuffItem>().Init(buff);
			StartCoroutine(buffObject.GetComponent<SceneBuffItem>().PlayAnima());
			this.BaseBuffList.Add(buffObject.GetComponent<SceneBuffItem>());
			this.SceneBuffGrid.repositionNow = true;
			CombatLogic.getInstance().AnalysisSceenBuff_Scene(buff, false);
		}
	}

	private bool SceneBuffReplace(SceneBuff newscenebuff, SceneBuff oldscenebuff)
	{
		bool result = false;
		int newRank = this.GetScenebuffType(newscenebuff);
		int oldRank = this.GetScenebuffType(oldscenebuff);
		// Ties replace. For example, youxiu (2) replaces youxiu (2) but not shishi (3).
		if (newRank >= oldRank)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// An unknown grade ranks 0, so it can never replace a graded buff, but any buff replaces it.
	/// </summary>
	private int GetScenebuffType(SceneBuff item)
	{
		int result = 0;
		if (item.BuffGrade == "chuanshuo")
		{
			result = 4;
		}
		if (item.BuffGrade == "shishi")
		{
			result = 3;
		}
		if (item.BuffGrade == "youxiu")
		{
			result = 2;
		}
		if (item.BuffGrade == "putong")
		{
			result = 1;
		}
		return result;
	}

	public SceneBuffItem IsHaveSameSceneBuff(string buffname)
	{
		for (int i = 0; i < this.BaseBuffList.Count; i++)
		{
			if (this.BaseBuffList[i].GetData().BuffName == buffname)
			{
				return this.BaseBuffList[i];
			}
		}
		return null;
	}

	public bool AddSceneBuff(SceneBuff buff)
	{
		// An empty Type takes the unique-name path, and only a duplicate name returns false. The
		// typed path returns true even when the replacement was refused.
		if (buff.Type == string.Empty)
		{
			if (this.IsHaveSameSceneBuff(buff.BuffName) == null)
			{
				GameObject buffObject = UnityEngine.Object.Instantiate(this.sceneBuffPrefab);
				buffObject.transform.parent = this.SceneBuffGrid.transform;
				buffObject.transform.localScale = new Vector3(1f, 1f, 1f);
				buffObject.transform.localPosition = this.SceneBuffGrid.transform.localPosition;
				buffObject.GetComponent<SceneBuffItem>().Init(buff);
				StartCoroutine(buffObject.GetComponent<SceneBuffItem>().PlayAnima());
				this.BaseBuffList.Add(buffObject.GetComponent<SceneBuffItem>());
				this.SceneBuffGrid.repositionNow = true;
				CombatLogic.getInstance().AnalysisSceenBuff_Scene(buff, false);
				return true;
			}
			Debug.Log("具有相同的buff" + buff.BuffName);
			StartCoroutine(PanelManager.getInstance().ShowWarning("具有相同的buff", 0f, 0f));
			return false;
		}
		else
		{
			this.ReplaceSceneBuff(buff);
		}
		return true;
	}

	public void ClearSceneBuff()
	{
		// Destroys each item's GameObject, and always ends with a fresh empty list, even when the
		// list was null.
		if (this.BaseBuffList != null)
		{
			for (int i = 0; i < this.BaseBuffList.Count; i++)
			{
				UnityEngine.Object.Destroy(this.BaseBuffList[i].gameObject);
				this.BaseBuffList[i] = null;
			}
			this.BaseBuffList.Clear();
			this.BaseBuffList = null;
		}
		this.BaseBuffList = new List<SceneBuffItem>();
	}

	public void InitSceneBuff(SceneBuff buff)
	{
		// Unlike the add paths, this checks for no duplicates, plays no animation and passes true
		// to AnalysisSceenBuff_Scene.
		GameObject buffObject = UnityEngine.Object.Instantiate(this.sceneBuffPrefab);
		buffObject.transform.parent = this.SceneBuffGrid.transform;
		buffObject.transform.localScale = new Vector3(1f, 1f, 1f);
		buffObject.transform.localPosition = this.SceneBuffGrid.transform.localPosition;
		buffObject.GetComponent<SceneBuffItem>().Init(buff);
		this.BaseBuffList.Add(buffObject.GetComponent<SceneBuffItem>());
		this.SceneBuffGrid.repositionNow = true;
		CombatLogic.getInstance().AnalysisSceenBuff_Scene(buff, true);
	}

	public void ShowClickIntroducePanel()
	{
		this.ClickIntroducePanel.SetActive(true);
	}

	public void HideClickIntroducePanel()
	{
		this.ClickIntroducePanel.SetActive(false);
	}

	public int GetMoney()
	{
		return this.money;
	}

	public void AddMoney(int value)
	{
		// There is no lower bound; a negative value deducts gold.
		this.money += value;
		this.MoneyLabel.text = this.money.ToString();
	}

	public void InitMoney(int value)
	{
		// Overwrites the total instead of adding to it.
		this.money = 0;
		this.money += value;
		this.MoneyLabel.text = this.money.ToString();
	}

	public bool IsHaveMoney_Buy(int value)
	{
		// Silent check; IsHaveMoney_Card gives the same answer but warns on failure, and IsCanBuy
		// also deducts on success.
		return this.money >= value;
	}

	public bool IsHaveMoney_Card(int value)
	{
		if (this.money >= value)
		{
			return true;
		}
		StartCoroutine(PanelManager.getInstance().ShowWarning("金币不足！", 0f, 0f));
		return false;
	}

	public bool IsCanBuy(int value)
	{
		if (this.money >= value)
		{
			this.AddMoney(-value);
			return true;
		}
		StartCoroutine(PanelManager.getInstance().ShowWarning("金币不足！", 0f, 0f));
		return false;
	}

	public void InitLabel(int nowHP, int maxHP)
	{
		this.now = nowHP;
		this.max = maxHP;
		this.ChangeBar();
	}

	private void ChangeBar()
	{
		// Fill ratio of current to max HP; for example, 30 of 40 gives 0.75.
		this.xuetiao.value = float.Parse(this.now.ToString()) / float.Parse(this.max.ToString());
		this.label.text = this.now + "/" + this.max;
	}

	public void AddNowHP(int value)
	{
		// Capped at max only; negative values can push HP below zero.
		this.now += value;
		if (this.now > this.max)
		{
			this.now = this.max;
		}
		this.ChangeBar();
	}

	public bool IsHaveHalfHP(float value)
	{
		// value is a percentage of max HP. For example, 50 with a max of 80 gives 40, and HP must
		// be strictly above 40.
		float threshold = value / 100f * this.max;
		return this.now > threshold;
	}

	public void RecoveryAllHP(bool isall = true)
	{
		if (isall)
		{
			this.ChangeNowHP(this.max);
		}
		else
		{
			// A partial heal adds 70% of max through ToolClass.GetInt and is capped by AddNowHP; a
			// max of 100 adds GetInt(70f).
			this.AddNowHP(ToolClass.getInstance().GetInt(this.max * 0.7f));
		}
	}

	public void ChangeNowHP(int value)
	{
		this.now = value;
		if (this.now > this.max)
		{
			this.now = this.max;
		}
		this.ChangeBar();
	}

	public void ChangeMaxHP(int value)
	{
		// Adds a delta to max HP; lowering it pulls current HP down to the new max.
		this.max += value;
		if (this.now > this.max)
		{
			this.now = this.max;
		}
		this.ChangeBar();
	}

	/// <summary>
	/// ownerIndex 0 is the hero, n the n-th monster of the battle.
	/// </summary>
	public void RemoveShield(int ownerIndex, int value)
	{
		BasicAttribute owner = ownerIndex == 0 ? (BasicAttribute)BattelManager.getInstance().GetHero() : BattelManager.getInstance().GetAllMonster()[ownerIndex - 1];
		// A negative AddArmor call removes the shield amount.
		owner.AddArmor(-value);
	}

	public void ChangeIamge(string str)
	{
		this.iamge.spriteName = str;
	}

	public int GetNowHP()
	{
		return this.now;
	}

	public int GetMaxHP()
	{
		return this.max;
	}

	public void ChangeColorName(string pinzhi, string na, UILabel nalabel, bool kuang, UISprite Buff_kuang)
	{
		// Appends a grade suffix to the name and applies the matching colour. An unknown quality
		// leaves the label untouched, and Buff_kuang is read only when kuang is true, so callers
		// pass null otherwise.
		if (pinzhi == "putong")
		{
			nalabel.text = na + "(黄)";
			nalabel.color = this.putong.color;
			if (kuang)
			{
				Buff_kuang.spriteName = "daoju-lv-83";
			}
		}
		if (pinzhi == "youxiu")
		{
			nalabel.text = na + "(玄)";
			nalabel.color = this.youxiu.color;
			if (kuang)
			{
				Buff_kuang.spriteName = "daoju-lan-84";
			}
		}
		if (pinzhi == "shishi")
		{
			nalabel.text = na + "(地)";
			nalabel.color = this.shishi.color;
			if (kuang)
			{
				Buff_kuang.spriteName = "daoju-zi-83";
			}
		}
		if (pinzhi == "chuanshuo")
		{
			nalabel.text = na + "(天)";
			nalabel.color = this.chuanshuo.color;
			if (kuang)
			{
				Buff_kuang.spriteName = "daoju-jin-84";
			}
		}
	}
}
