/*
 * Runs the hero selection screen and its nine ascension tiers. Awake builds the tier entries.
 * ShowChooseHeroPanel selects hero 1, loads each hero's highest unlocked tier from PlayerPrefs and
 * resets the screen to normal mode. JinJieBtn then switches ascension on or off for hero 1.
 * SureBtn activates tiers through InitJinJieItem before starting play, and other code later reads
 * them back through IsActive and GetDifficulty. AddMaxDifficulty saves progress per hero in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChooseHeroPanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so getInstance returns null until this component has woken.
	/// </summary>
	private static ChooseHeroPanel instance;

	public GameObject ChoosePanel;

	public GameObject duihao;

	public UILabel jinjielabel;

	public UILabel heroname;

	public UILabel shengpin;

	public UILabel shengming;

	public UILabel jineng;

	public UILabel jinbi;

	public GameObject Hero1;

	/// <summary>
	/// Highest ascension tier unlocked for each hero. ShowChooseHeroPanel reloads these, and 0
	/// means ascension is still locked.
	/// </summary>
	private int MaxDifficulty_Hero1;

	private int MaxDifficulty_Hero2;

	private int MaxDifficulty_Hero3;

	private List<JinJie> JinJieList = new List<JinJie>();

	/// <summary>
	/// 0 is normal mode; otherwise it is the chosen tier number, and that many tiers become active
	/// in SureBtn.
	/// </summary>
	private int Difficulty;

	/// <summary>
	/// Tells JinJieBtn whether the next click turns ascension off or tries to turn it on.
	/// </summary>
	private bool ClickJinjie;

	/// <summary>
	/// Selected hero id from 1 to 3, set by the ChooseHero methods.
	/// </summary>
	private int ChooseHero;

	public static ChooseHeroPanel getInstance()
	{
		return ChooseHeroPanel.instance;
	}

	private void Awake()
	{
		ChooseHeroPanel.instance = this;
		List<string> tierEffects = new List<string>();
		tierEffects.Add("商城物品费用增加四分之一");
		tierEffects.Add("敌人生命和伤害得到加强");
		tierEffects.Add("商店和机缘中不会出现升级过的卡片");
		tierEffects.Add("通关最多恢复生命值一半");
		tierEffects.Add("最大生命值下降四分之一");
		tierEffects.Add("全部敌人获得加强BUFF");
		tierEffects.Add("商店恢复效果减少三分之一");
		tierEffects.Add("战斗收入减少四分之一");
		tierEffects.Add("敌人生命和伤害再次得到加强");
		// Tier numbers are 1-based, so i = 0 gives index 1, and that number also prefixes its
		// description.
		for (int i = 0; i < tierEffects.Count; i++)
		{
			JinJie jinJie = new JinJie();
			jinJie.index = i + 1;
			jinJie.introduce = "进阶" + jinJie.index + "," + tierEffects[i];
			jinJie.isactive = false;
			this.JinJieList.Add(jinJie);
		}
	}

	/// <summary>
	/// Takes a 1-based tier number, so index 1 reads the first entry; 0 or anything above 9 throws.
	/// </summary>
	public bool IsActive(int index)
	{
		return this.JinJieList[index - 1].isactive;
	}

	public void ShowChooseHeroPanel()
	{
		// Called first so the screen always reopens with hero 1 selected.
		this.ChooseHero1();
		this.ChoosePanel.SetActive(true);
		// GetInt returns 0 for a missing key; the catch gives the same 0 fallback.
		try
		{
			this.MaxDifficulty_Hero1 = PlayerPrefs.GetInt("MaxDifficulty_Hero1");
		}
		catch (Exception)
		{
			this.MaxDifficulty_Hero1 = 0;
		}
		try
		{
			this.MaxDifficulty_Hero2 = PlayerPrefs.GetInt("MaxDifficulty_Hero2");
		}
		catch (Exception)
		{
			this.MaxDifficulty_Hero2 = 0;
		}
		try
		{
			this.MaxDifficulty_Hero3 = PlayerPrefs.GetInt("MaxDifficulty_Hero3");
		}
		catch (Exception)
		{
			this.MaxDifficulty_Hero3 = 0;
		}
		// Each opening starts back in normal mode, whatever was chosen before.
		this.Difficulty = 0;
		this.duihao.SetActive(false);
		this.ClickJinjie = false;
		this.jinjielabel.text = "未开启进阶模式";
	}

	public void HideChooseHeroPanel()
	{
		this.ChoosePanel.SetActive(false);
	}

	public void InitHeroIntroducePanel(Attribute hero)
	{
		this.heroname.text = hero.Name;
		this.shengpin.text = hero.shengpin;
		this.shengming.text = "生命：" + hero.Max_hp + "/" + hero.Max_hp;
		this.jinbi.text = "金币：" + hero.InitMoney;
		this.jineng.text = hero.jineng;
	}

	public void ReturnBtn()
	{
		this.HideChooseHeroPanel();
		MenuManager.GetInstance().ShowMenuPanel();
	}

	public void SureBtn()
	{
		// Only hero 1 can start. InitJinJieItem runs before the first XinShou panel is shown, so
		// tier state already matches Difficulty.
		if (this.ChooseHero == 1)
		{
			Debug.Log("确定角色，开始游戏");
			RandomManager.getInstance().InitSeet(0);
			this.HideChooseHeroPanel();
			this.InitJinJieItem(this.Difficulty);
			XinShouPanel.getInstance().ShowFirstXinShouPanel(this.ChooseHero, this.Difficulty);
		}
		else
		{
			StartCoroutine(PanelManager.getInstance().ShowWarning("该人物尚未完善，敬请期待！请选择1号人物", 0f, 0f));
		}
	}

	/// <summary>
	/// Tier i+1 is active exactly when i &lt; difficulty, so difficulty must be at most 9.
	/// </summary>
	public void InitJinJieItem(int difficulty)
	{
		// Every flag is cleared first, so a lower difficulty leaves no stale tiers. For example,
		// difficulty 3 activates tiers 1 to 3 only.
		for (int i = 0; i < this.JinJieList.Count; i++)
		{
			this.JinJieList[i].isactive = false;
		}
		for (int j = 0; j < difficulty; j++)
		{
			this.JinJieList[j].isactive = true;
		}
	}

	public void AddMaxDifficulty()
	{
		// Bases the new record on the saved "Difficulty" key, not on the field. For example, a
		// saved 2 gives 3, and a hero 1 record of 1 rises to 3. A record never decreases. Hero ids
		// outside 1 to 3 save nothing, yet the field still changes.
		this.Difficulty = PlayerPrefs.GetInt("Difficulty");
		this.Difficulty++;
		int heroId = MainSceneManager.getInstance().GetHeroId();
		if (heroId == 1)
		{
			this.MaxDifficulty_Hero1 = PlayerPrefs.GetInt("MaxDifficulty_Hero1");
			if (this.MaxDifficulty_Hero1 < this.Difficulty)
			{
				this.MaxDifficulty_Hero1 = this.Difficulty;
			}
			PlayerPrefs.SetInt("MaxDifficulty_Hero1", this.MaxDifficulty_Hero1);
		}
		if (heroId == 2)
		{
			this.MaxDifficulty_Hero2 = PlayerPrefs.GetInt("MaxDifficulty_Hero2");
			if (this.MaxDifficulty_Hero2 < this.Difficulty)
			{
				this.MaxDifficulty_Hero2 = this.Difficulty;
			}
			PlayerPrefs.SetInt("MaxDifficulty_Hero2", this.MaxDifficulty_Hero2);
		}
		if (heroId == 3)
		{
			this.MaxDifficulty_Hero3 = PlayerPrefs.GetInt("MaxDifficulty_Hero3");
			if (this.MaxDifficulty_Hero3 < this.Difficulty)
			{
				this.MaxDifficulty_Hero3 = this.Difficulty;
			}
			PlayerPrefs.SetInt("MaxDifficulty_Hero3", this.MaxDifficulty_Hero3);
		}
	}

	public int GetDifficulty()
	{
		return this.Difficulty;
	}

	public void JinJieBtn()
	{
		Debug.Log("点击进阶模式");
		// Heroes 2 and 3 ignore the button. For hero 1 it turns ascension off if it is on;
		// otherwise it warns while no tier is unlocked, or selects the highest unlocked tier.
		if (this.ChooseHero != 2 && this.ChooseHero != 3)
		{
			if (this.ClickJinjie)
			{
				this.Difficulty = 0;
				this.duihao.SetActive(false);
				this.ClickJinjie = false;
				this.jinjielabel.text = "未开启进阶模式";
			}
			else if (this.ChooseHero == 1)
			{
				if (this.MaxDifficulty_Hero1 == 0)
				{
					StartCoroutine(PanelManager.getInstance().ShowWarning("普通模式通关一次开启进阶模式。", 156.3f, -140.2f));
				}
				else
				{
					this.GetJinJie(this.MaxDifficulty_Hero1);
				}
			}
		}
	}

	private void GetJinJie(int index)
	{
		// Clamps to the last tier, so a record of 12 selects tier 9. An index of 0 or below
		// matches no entry and leaves the state unchanged.
		if (index > this.JinJieList.Count)
		{
			index = this.JinJieList.Count;
		}
		for (int i = 0; i < this.JinJieList.Count; i++)
		{
			if (this.JinJieList[i].index == index)
			{
				this.Difficulty = index;
				this.ClickJinjie = true;
				this.duihao.SetActive(true);
				this.jinjielabel.text = this.JinJieList[i].introduce;
			}
		}
	}

	public void ChooseHero1()
	{
		this.InitHeroIntroducePanel(GlobalDic.getInstance().GetHeroAttributeByID(1));
		this.Hero1.SetActive(true);
		this.ChooseHero = 1;
	}

	public void ChooseHero2()
	{
		this.InitHeroIntroducePanel(GlobalDic.getInstance().GetHeroAttributeByID(2));
		// Hero1 is hidden for heroes 2 and 3 and shown again by ChooseHero1.
		this.Hero1.SetActive(false);
		this.ChooseHero = 2;
		StartCoroutine(PanelManager.getInstance().ShowWarning("该人物尚未完善，敬请期待！", 0f, 0f));
	}

	public void ChooseHero3()
	{
		this.InitHeroIntroducePanel(GlobalDic.getInstance().GetHeroAttributeByID(3));
		this.Hero1.SetActive(false);
		this.ChooseHero = 3;
		StartCoroutine(PanelManager.getInstance().ShowWarning("该人物尚未完善，敬请期待！", 0f, 0f));
	}

	public void ChooseHero4()
	{
	}
}
