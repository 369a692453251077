/*
 * Card view that also collects keyword tips. Init fills it like the other card views, then
 * ShowTiShi turns the comma-separated Keyword into matching Head and Text arrays from GlobalDic's
 * buffs and word keys. ChangeDep lifts every widget's depth by 20 so the card draws above others,
 * and Return restores it. IntroduceCard hands this item to CardManager's intro panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmallCardItem : MonoBehaviour {	
	public UILabel name;
	public UISprite skillimage;
	public UILabel introduce;
	public UILabel energy;
	public UISprite xing;
	public UILabel type;
	
	public UISprite ItemtypeBg;//title的背景
	public UISprite typeBg;//type的背景
	public UISprite energyBg;//能量的背景
	public UISprite introduceBg;//介绍的背景	
		
	public TweenScale scale;
	
	public UISprite kuang;
	
	private BattelCard  car;
		
	/// <summary>
	/// Head[i] titles Text[i]; both are filled only by ShowTiShi.
	/// </summary>
	public string[] Head;
	
	public string[] Text;
	
	public BattelCard GetInformation() {
		return car;
	}

    public void Init(BattelCard card)
    {
        car = card;

        name.text = card.CardName;
		
		skillimage.spriteName = card.ImageStr;

        // Reads the sprite name just set from ImageStr.
        if (!skillimage.spriteName.Contains("_"))
        {
            skillimage.width = 90;
            skillimage.height = 90;
        }
        else
        {
            skillimage.width = 84;
            skillimage.height = 84;
        }

        if (card.Energy != 250)
        {
            energy.text = card.Energy.ToString();
        }
        else
        {
            energy.text = "X";
        }

        // Runs after the energy text, which ChangeXing may overwrite.
        ChangeXing(card);

        type.text = card.CardType;

        HeadPanelManager.getInstance().ChangeColor(card.Pinzhi, name, kuang);

        ShowTiShi();
    }
	
	/// <summary>
	/// Fills the marker of the text shown: UpgradeIntroduce for an upgraded card, else Introduce.
	/// </summary>
	public void ChangeXing(BattelCard card)
	{	
		int index = card.Introduce.IndexOf("*");
		if(card.NowLimit == 1)
		{
			index = card.UpgradeIntroduce.IndexOf("*");
			xing.spriteName = "xing";
			introduce.text = card.UpgradeIntroduce;
			
			if(card.UpgradeEnergy == 1)
			{
				energy.text = (card.Energy - card.UpgradeEnergy).ToString();
			}
			
			//替换数值
			if(index > -1)
			{
				string[] str = card.UpgradeIntroduce.Split('*');
				introduce.text = str[0] + card.UpgradeValue.ToString() + str[1];
			}	
		}
		else
		{
			xing.spriteName = "xing-di";
			introduce.text = card.Introduce;
			//替换数值
			if(index > -1)
			{
				string[] str = card.Introduce.Split('*');
				introduce.text = str[0] + card.OrdinaryValue.ToString() + str[1];
			}	
		}
	}
	
	public void ChangeDep()
	{
		// Each value is the Return value plus 20, so the order holds: title background lowest,
		// energy and star on top.
		ItemtypeBg.depth = 71;
		name.depth = 72;
		skillimage.depth = 72;
		introduce.depth = 73;
		introduceBg.depth = 72;
		energy.depth = 74;
		energyBg.depth = 73;
		xing.depth = 74;
		type.depth = 73;
		typeBg.depth = 72;
		kuang.depth = 73;
	}
	
	public void Return()
	{
		ItemtypeBg.depth = 51;
		name.depth = 52;
		skillimage.depth = 52;
		introduce.depth = 53;
		introduceBg.depth = 52;
		energy.depth = 54;
		energyBg.depth = 53;
		xing.depth = 54;
		type.depth = 53;
		typeBg.depth = 52;
		kuang.depth = 53;	
	}
	
	public void ShowTiShi()
	{
		// Empty pieces, as from "A,,B" or an empty Keyword, are skipped.
		string[] tishi = car.Keyword.Split(',');
		List<string> head = new List<string>();
		List<string> text = new List<string>();
		for(int i = 0; i < tishi.Length; i ++)
		{
			if(tishi[i] != string.Empty)
			{
				BattelBuff buff = GlobalDic.getInstance().GetBattelBuffByName(tishi[i]);
				if(buff != null)
				{
					// A name that is both a buff and a word key adds two entries, so the arrays
					// stay aligned but may repeat a head.
					head.Add(tishi[i]);
					// Level 0 uses the base text, any other level the upgraded one.
					if(buff.NowLevel == 0)
					{
						text.Add(buff.Introduce);
					}
					else
					{
						text.Add(buff.UpgradeIntroduce);
					}
				}
				
				WordKey words = GlobalDic.getInstance().GetWordKeyDicByName(tishi[i]);
				if(words != null)
				{
					head.Add(tishi[i]);
					text.Add(words.Introduce);
				}	
			}
		}
		// With no matches the arrays keep whatever they held before.
		if(head.Count > 0)
		{
			Head = head.ToArray();
			Text = text.ToArray();			
		}
	}
	
	public void IntroduceCard()
	{
		CardManager.getInstance().ShowIntroduceCardPanel(this);
	}
	
}
