/*
 * Shows one battle card in the hand, fills its labels from a BattelCard, and lets the player press
 * and drag it to play it. Init stores the card, then ChangeXing sets the text and cost,
 * ShowTiShiInit collects keyword tips and MiJieffect sets the highlight. Pressing raises the card
 * to a top depth and plays its tweens forward, and a delayed coroutine shows the tip panel only
 * while the card is still pressed. Releasing it high enough with enough energy pays the cost and
 * passes the card on to CombatLogic; otherwise the tweens reverse and the saved depth returns.
 */
using System;
using System.Collections;
using UnityEngine;


public class CardItem : UIDragDropItem{

	private int StrikeNub;

	public UISprite bg;
	public UILabel name;
	public UISprite skillimage;
	public UILabel introduce;
	private string copyintroduce;
	public UISprite other;
	public UISprite other1;
	public UISprite other2;
	public UISprite shanshuo;
	public UILabel energy;
	public UISprite xing;
	public UISprite kuang;

	public TweenRotation rotation;
	public TweenScale scale;
	public TweenPosition position;

	private string[] Head;
	private string[] Text;
	private int selfdep;
	private bool IsXiaoHao;

	/// <summary>
	/// Depth level used while the card is pressed, giving the band 199 to 202 so it draws above
	/// hand cards with lower levels.
	/// </summary>
	private int max=40;
	/// <summary>
	/// How far up the position tween lifts the card when pressed.
	/// </summary>
	private float upmove=180;

	public Vector3 battelposition;
	public bool ismove;
	BattelCard information;

	/// <summary>
	/// Set once the card is played, so the release branch in OnPress no longer restores it.
	/// </summary>
	bool isshifang;
	bool ispress;
	bool CanPress=true;

	public string GetIntroduce()
	{
		return copyintroduce;
	}

	protected new void Start()
	{
		base.Start();
	}

	public BattelCard GetInformation()
	{
		return information;
	}

	public void HideShanshuo()
	{
		shanshuo.gameObject.SetActive(false);
	}

	public void ShowShanShuo(bool blue)
	{
		shanshuo.gameObject.SetActive(true);
		// Same value as now+1 in ChangeDep: with selfdep 3 this gives 15, one above the background
		// at 14.
		shanshuo.depth=5*selfdep-1+1;
		if(blue==true)
			shanshuo.color=Color.white;
		else
			shanshuo.color=Color.green;
	}
	


	/// <summary>
	/// Highlights cards related to the hand card. Its CardCode must end in one digit: "abc2" gives
	/// codeStem "abc" and step 2, so a card containing "abc" and ending in "3" turns green and other "abc"
	/// cards white. A non-digit last character makes int.Parse throw.
	/// </summary>
	public void MiJieffect()
	{
		// This white highlight can be replaced below when a held hand card with QuanFa relates to
		// this one.
		if(GetInformation().QuanFa!=null && CombatLogic.getInstance().IsOpenSkill())
		{
			ShowShanShuo(true);
		}
		
		BattelCard card=CombatLogic.getInstance().GetHandCard();
		if(card!=null && card.QuanFa!=null)
		{
			string codeStem=card.CardCode.Substring(0,card.CardCode.Length-1);
			int step=int.Parse(card.CardCode.Substring(card.CardCode.Length-1,1));
			if(information.CardCode.Contains(codeStem))
			{
				if(information.CardCode.EndsWith((step+1).ToString()))
				{
					ShowShanShuo(false);
				}else{
					ShowShanShuo(true);
				}
			}
		}
	}

	public void Init(BattelCard card)
	{		
		// An Energy of 250 is shown as X; ChangeXing below sets this text again.
		if(card.Energy != 250)
		{
			energy.text = card.Energy.ToString();
		}else
		{
			energy.text = "X";
		}
		name.text = card.CardName;
		skillimage.spriteName = card.ImageStr;
		// information must be set before ShowTiShiInit and MiJieffect, which read it through
		// GetInformation.
		information = card;
		ChangeXing(card);

		ShowTiShiInit();
		HeadPanelManager.getInstance().ChangeColor(card.Pinzhi,name,kuang);
		MiJieffect();
		}

	public void ChangeIntroduce()
	{
		ChangeXing(information);
	}

	public void ChangeXing(BattelCard card)
	{
		// NowLimit 1 shows the upgrade text and the xing sprite, and a negative Energy is shown as
		// 0.
		if(card.NowLimit == 1)
		{
			xing.spriteName = "xing";

			introduce.text = card.UpgradeIntroduce;
			if(card.Energy!=250)
			{
				if(card.Energy<0)
				{
					energy.text="0";
				}else
				{
				energy.text = card.Energy.ToString();
				}
			}else
			{
				energy.text = "X";
			}
			// With UpgradeEnergy 1 the shown cost is Energy minus 1, floored at 0: Energy 2 shows
			// 1 and Energy 0 shows 0.
			if(card.UpgradeEnergy==1)
			{
				int gk=card.Energy-card.UpgradeEnergy;
				if(gk<0)
					gk=0;
					
				energy.text = gk.ToString();
			}

		}else
		{
			xing.spriteName = "xing-di";
			introduce.text = card.Introduce;
			if(card.Energy != 250)
			{
				energy.text = card.Energy.ToString();
			}else
			{
				energy.text = "X";
			}
		}

		// Kept so GetIntroduce returns the text last set here.
		copyintroduce = introduce.text;

		CardManager.getInstance().ChangeAttackCard(this);
	}

	/// <summary>
	/// Stores the card's own depth level and sets the press tween to lift the card from (x, y) to
	/// (x, y+180).
	/// </summary>
	public void SetDep(int dep, float x, float y)
	{
		selfdep=dep;
		ChangeDep(dep);
		position.from.x=x;
		position.from.y=y;

		position.to.x=x;
		position.to.y=y+upmove;

		position.enabled=false;
	}

	public void ChangeRote(float z)
	{
		rotation.from.z=z;
		this.transform.rotation=Quaternion.Euler(0,0,z);
	}

	/// <summary>
	/// Gives each depth level a band of five: level 3 uses 14 to 17 and level 4 uses 19 to 22, so
	/// the parts of neighbouring cards never interleave.
	/// </summary>
	public void ChangeDep(int dep)
	{
		int now=5*dep-1;
		bg.depth=now;
		skillimage.depth=now+1;
		name.depth=now+1;
		introduce.depth=now+2;
		other.depth=now+1;
		other1.depth=now+2;
		other2.depth=now+1;
		energy.depth=now+3;
		shanshuo.depth=now+1;
		kuang.depth=now+2;
		xing.depth=now+3;
	}

	protected override void  OnDragDropStart()
	{
		// Cleared so a pending ShowTiShi finds ispress false and shows no tip once dragging
		// starts.
		ispress=false;
		//只有出牌时才执行拖拽
		if(BattelManager.getInstance().RoundIsTrue(BattelRound.chupai) && CanPress==true)
		{
		HideTiShi();
		base.OnDragDropStart();
		}
	}

	public IEnumerator ShowTiShi()
	{
		yield return new WaitForSeconds(0.5f);
		if(Head!=null && Text!=null && ispress==true)
		{		
			// Places the tip panel on the side away from the card: a card right of centre gets it
			// 370 units to the left.
			if(transform.localPosition.x>0)
				CardKeyPanel.getInstance().ShowPanel(Head,Text,transform.localPosition+new Vector3(-370,250,0));
			else
				CardKeyPanel.getInstance().ShowPanel(Head,Text,transform.localPosition+new Vector3(370,250,0));
		}
	}

	public void HideTiShi()
	{
		CardKeyPanel.getInstance().HidePanel();
	}	

	public void ShowTiShiInit()
	{
		// Empty entries from the comma split are skipped, and a keyword found both as a buff and
		// as a word key adds two entries, keeping Head and Text in step. If nothing matches, Head
		// and Text keep their old values, null at first, so ShowTiShi shows nothing.
		string[] keywords = GetInformation().Keyword.Split(',');

		System.Collections.Generic.List<string> heads = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();

		for(int i=0;i<keywords.Length;i++)
		{	if (keywords[i] != string.Empty)
			{
				BattelBuff battelBuff = GlobalDic.getInstance().GetBattelBuffByName(keywords[i]);
				if(battelBuff!=null)
				{
					heads.Add(keywords[i]);
					if(battelBuff.NowLevel == 0)
					{
						texts.Add(battelBuff.Introduce);
					}
					else
					{
						texts.Add(battelBuff.UpgradeIntroduce);
					}
	
	
				}
				WordKey wordBuff = GlobalDic.getInstance().GetWordKeyDicByName(keywords[i]);
				if(wordBuff!=null)
				{
					heads.Add(keywords[i]);
					texts.Add(wordBuff.Introduce);
					// Either of these two keywords marks the card so TrigXiaohui runs when it is
					// played.
					if(keywords[i]=="消耗" || keywords[i]=="空灵")
					IsXiaoHao=true;
				}
			}
		}
		if(heads.Count>0)
		{
			Head=heads.ToArray();
			Text=texts.ToArray();
		}

	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		//只有出牌时才执行松手
		if(BattelManager.getInstance().RoundIsTrue(BattelRound.chupai))
		{
		base.OnDragDropRelease(surface);

		// The card counts as played only if it is dropped above local y -50 while the battle goes
		// on.
		if(transform.localPosition.y>-50 && !BattelManager.getInstance().IsBattleOver())
		{
			if(CardManager.getInstance().IsCanPlay(energy.text) && BattelManager.getInstance().GetHero().IsCanPlay() && !CombatLogic.getInstance().MonsterIsDead())//如果出牌后英雄死亡，没有出完牌仍能继续操作
			{
				AudioManager.GetInstance().Show_Card_Clip();

				if(IsXiaoHao)
				{
					CardManager.getInstance().TrigXiaohui(GetInformation());
				}

			isshifang=true;

			// X spends all energy; otherwise the shown number is parsed and passed negated, so a
			// cost of 2 gives EnergyConsumption(-2).
			if(energy.text=="X")
			{
				CardManager.getInstance().AllEnergyConsumption();
			}else
			{
			CardManager.getInstance().EnergyConsumption(-int.Parse(energy.text));
			}
			// The item leaves the hand before the combat and skill steps run on the played card.
			CardManager.getInstance().DeletCardItem(this);
				CombatLogic.getInstance().GoTolRound_xuanze(this);
				CombatLogic.getInstance().Trig_endcard();

				CombatLogic.getInstance().Get_wushangdaoti();
				SkillManager.getInstance().EndTrigSkill2();
				CardManager.getInstance().OutMiJiCard(GetInformation());
			}else
			{
				// A failed check sends the card back to its hand pose and depth.
				CardRestore();
			}

		}

		}
	}

	/// <summary>
	/// Blocks new drags for the length of the position tween; CanPress is checked only in
	/// OnDragDropStart.
	/// </summary>
	public IEnumerator BigBug()
	{
		CanPress=false;
		yield return new WaitForSeconds(position.duration);
		CanPress=true;
	}

	void OnPress(bool isPressed)
	{
		//只有出牌时才执行点击
		if(BattelManager.getInstance().RoundIsTrue(BattelRound.chupai))
		{
		// Pressing lifts the card to depth level max, plays all three tweens forward and starts
		// the 0.5 second tip delay.
		if(isPressed==true)
		{
			ispress=true;
			ChangeDep(max);
			scale.PlayForward();
			position.PlayForward();
			rotation.PlayForward();
			StartCoroutine(ShowTiShi());
		}else
		{
			ispress=false;
			// A played card is not restored here, since isshifang was set on release.
			if(isshifang==false)
			{
			HideTiShi();//用于自动隐藏提示
			CardRestore();
			}

		}
		}
	
	}

	/// <summary>
	/// Reverses all three tweens and returns the parts to the card's stored depth level.
	/// </summary>
	private void CardRestore()
	{
		rotation.PlayReverse();
		scale.PlayReverse();
		position.PlayReverse();
		ChangeDep(selfdep);
	}
}
