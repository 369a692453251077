/*
 * Base card view filled from a BattelCard, which is kept in a protected field for subclasses. Init
 * sets name, image size, energy, the star sprite and the text for the upgrade state, and colors
 * name and frame by Pinzhi.
 */
using UnityEngine;

public class ShowCardItem : MonoBehaviour {
	public UILabel name;
	public UISprite skillimage;
	public UILabel introduce;
	public UILabel energy;
	public UISprite xing;
	public UISprite kuang;
	
	protected BattelCard information;
	
	public BattelCard  GetInformation(){
		return information;	
	}
	
	public void Init(BattelCard card){
		information = card;
		
		name.text = card.CardName;
		skillimage.spriteName = card.ImageStr;
		if(!card.ImageStr.Contains("_"))
		{
			skillimage.width = 90;
			skillimage.height = 90;
		}
		else
		{
			skillimage.width = 84;
			skillimage.height = 84;	
		}
		if(card.Energy != 250)
		{
			energy.text = card.Energy.ToString();
		}
		else
		{
			energy.text = "X";	
		}
		
		if(card.NowLimit == 1)
		{
			xing.spriteName = "xing";
			if(card.UpgradeEnergy == 1)
			{
				// An UpgradeEnergy of 1 shows one less: Energy 2 becomes 1.
				energy.text = (card.Energy - card.UpgradeEnergy).ToString();
			}
			
			//检测数值
			int index = card.UpgradeIntroduce.IndexOf("*");
			// The '*' marker takes UpgradeValue here and OrdinaryValue for unupgraded cards; text
			// without a marker is shown as is.
			if(index > -1)
			{
				string[] str = card.UpgradeIntroduce.Split('*');
				introduce.text = str[0] + card.UpgradeValue.ToString() + str[1];
			}
			else
			{
				introduce.text = card.UpgradeIntroduce;
			}			
		}
		else
		{
			xing.spriteName = "xing-di";
			//检测数值
			int index = card.Introduce.IndexOf("*");
			if(index > -1)
			{
				string[] str = card.Introduce.Split('*');
				introduce.text = str[0] + card.OrdinaryValue.ToString() + str[1];
			}
			else
			{
				introduce.text = card.Introduce;
			}
		}
		
		HeadPanelManager.getInstance().ChangeColor(card.Pinzhi,name,kuang);		
				
	}
	
}
