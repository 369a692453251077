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
	/// nub is the tooltip's x position. Unlike CardItem, this does not check whether the press is
	/// still held.
	/// </summary>
	public IEnumerator ShowTiShi(float nub=250)
	{
		yield return new WaitForSeconds(0.2f);
		if(Head!=null && Text!=null)
		{		
			CardKeyPanel.getInstance().ShowPanel(Head,Text,new Vector3(nub,250,0));
		}
	}
	
	/// <summary>
	/// Called from Start, so information must already be set. Parsing matches CardItem apart from
	/// the IsXiaoHao flag.
	/// </summary>
	public void TiShiInit()
	{
		
		string[] Keyword1 = information.Keyword.Split(',');
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> list1 = new System.Collections.Generic.List<string>();
		
		for(int i=0;i<Keyword1.Length;i++)
		{	if (Keyword1[i] != string.Empty)
			{
				BattelBuff battelBuff = GlobalDic.getInstance().GetBattelBuffByName(Keyword1[i]);
				if(battelBuff!=null)
				{
					list.Add(Keyword1[i]);
					if(battelBuff.NowLevel == 0)
					{
						list1.Add(battelBuff.Introduce);
					}
					else
					{
						list1.Add(battelBuff.UpgradeIntroduce);
					}
					
					
				}
				WordKey wordBuff = GlobalDic.getInstance().GetWordKeyDicByName(Keyword1[i]);
				if(wordBuff!=null)
				{
					list.Add(Keyword1[i]);
					list1.Add(wordBuff.Introduce);
				}
			}
		}
		if(list.Count>0)
		{
			Head=list.ToArray();
			Text=list1.ToArray();
		}
		
	}	

	public void ChooseCard()
	{
		MenuManager.GetInstance().ShowIntroduceCardPanel(this);
	}
}
