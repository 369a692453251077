/*
 * Shop slot for one ShopCardItem. Init sizes the image by whether its name has "_" and shows the
 * price, 0.7 times when CityEventPanel reports a discount, letting ToolClass color the price
 * label. It fills name, energy, star, text and type, colors by Pinzhi, and shows either the buy
 * button or the sold-out mark. SoldOut passes this slot to CardShop's buy panel.
 */
using UnityEngine;

public class ShopCard : MonoBehaviour {
	public UILabel name;
	public UISprite skillimage;
	public UILabel introduce;
	public UILabel energy;
	public UISprite xing;
	public UILabel type;
	public UILabel money;
	
	public GameObject btn;
	public GameObject soldout;
	public UISprite kuang;
	
	private ShopCardItem Information;
	
	public ShopCardItem GetInformation(){
		return Information;
	}
	
	public void Init(ShopCardItem car){
		Information = car;
		
		if(!car.card.ImageStr.Contains("_"))
		{
			skillimage.width = 90;
			skillimage.height = 90;
		}
		else
		{
			skillimage.width = 84;
			skillimage.height = 84;	
		}

		if(CityEventPanel.getInstance().IsDiscount())
		{
			// Converted back to an int by ToolClass.GetInt.
			money.text = ToolClass.getInstance().GetInt(car.mony * 0.7f).ToString();					
		}
		else
		{
			money.text = car.mony.ToString ();
		}
		CheckIsEnough();
		
		name.text = car.card.CardName;
		
		skillimage.spriteName = car.card.ImageStr;
		// An Energy of 250 is shown as X.
		if(car.card.Energy != 250)
		{
			energy.text = car.card.Energy.ToString();
		}
		else
		{
			energy.text = "X";	
		}
		
		// Must run after the energy text is set, since ChangeXing may overwrite it for upgraded
		// cards.
		ChangeXing(car.card);
		
		type.text = car.card.CardType;
		
		HeadPanelManager.getInstance().ChangeColor(car.card.Pinzhi,name,kuang);
		
		if(car.issold)
		{
			ChangeToOut();
		}
		else
		{
			btn.SetActive(true);
			soldout.SetActive(false);
		}
	
	}
	
	/// <summary>
	/// Fills the marker of the text shown: UpgradeIntroduce for an upgraded card, else Introduce.
	/// </summary>
	public void ChangeXing(BattelCard card)
	{
		// Found in Introduce first, then replaced with the UpgradeIntroduce position for upgraded
		// cards.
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
				// Only the first '*' is filled: "Deal * damage" with UpgradeValue 9 becomes "Deal
				// 9 damage".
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
	
	public void ChangeToOut(){
		btn.SetActive(false);
		soldout.SetActive(true);
	}
	
	public void SoldOut(){
		CardShop.getInstance().ShowBuyCardIntroducePanel(this);
	}
	
	public void CheckIsEnough(){
		ToolClass.getInstance().IsShowLabelRed(money);		
	}
	
}
