/*
 * Shows a card in the menu, builds keyword tips from the inherited information at Start, and opens
 * the menu's card panel when chosen.
 */
using UnityEngine;
using System.Collections;

public class MenuCardShow : ShowCardItem {

	private string[] Head;
	private string[] Text;

	void Start()
	{
		TiShiInit();
	}

	/// <summary>
	/// Waits 0.2 seconds, then shows the tips at x nub, 250 by default, and y 250, if any keyword
	/// matched.
	/// </summary>
	public IEnumerator ShowTiShi(float nub=250)
	{
		yield return new WaitForSeconds(0.2f);
		if(Head!=null && Text!=null)
		{		
			CardKeyPanel.getInstance().ShowPanel(Head,Text,new Vector3(nub,250,0));
		}
	}
	
	public void TiShiInit()
	{
		
		// Same keyword matching as the battle card, without marking any keyword for play effects.
		string[] keywords = information.Keyword.Split(',');
		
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
				}
			}
		}
		if(heads.Count>0)
		{
			Head=heads.ToArray();
			Text=texts.ToArray();
		}
		
	}	

	public void ChooseCard()
	{
		MenuManager.GetInstance().ShowIntroduceCardPanel(this);
	}
}
