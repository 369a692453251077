/*
 * Shows one shop slot holding either a prop or a scene buff, with its price. Init picks the
 * visible sub-object and styles the name through HeadPanelManager.ChangeColorName. A negative
 * price switches the slot to the BuyGO state, the same one ToSoldOut sets; otherwise the price is
 * shown, reduced to 70% when CityEventPanel reports a discount. Choose passes the stored data to
 * BuffProShop.ShowIntroduce.
 */
using UnityEngine;

public class ShopPropItem : MonoBehaviour
{
	public GameObject MoneyGO;

	public GameObject BuyGO;

	public GameObject BuffItem;

	public GameObject PropItem;

	public UISprite Buff_iamge;

	public UISprite Buff_kuang;

	public UISprite Prop_iamge;

	public UILabel name;

	public UILabel money;

	private PropItemData prop;

	private SceneBuff buf;

	private int mo;

	private int index;

	public void Init(PropItemData pro, SceneBuff buff, int mone, int inde)
	{
		this.index = inde;
		this.mo = mone;
		this.prop = pro;
		this.buf = buff;
		// If both a prop and a buff are given, the buff branch runs last and decides what is
		// visible and what the name shows.
		if (pro != null)
		{
			this.BuffItem.SetActive(false);
			this.PropItem.SetActive(true);
			this.Prop_iamge.spriteName = pro.ImageStr;
			// Green stays only when ChangeColorName does not know the quality; known grades
			// overwrite it.
			this.name.color = Color.green;
			this.money.color = Color.green;
			HeadPanelManager.getInstance().ChangeColorName(pro.Quality, pro.Name, this.name, false, null);
		}
		if (buff != null)
		{
			// Image names containing "_" are drawn at 90 pixels, the others at 80.
			if (buff.ImageStr.Contains("_"))
			{
				this.Buff_iamge.width = 90;
				this.Buff_iamge.height = 90;
			}
			else
			{
				this.Buff_iamge.width = 80;
				this.Buff_iamge.height = 80;
			}
			this.BuffItem.SetActive(true);
			this.PropItem.SetActive(false);
			this.Buff_iamge.spriteName = buff.ImageStr;
			this.name.color = Color.green;
			this.money.color = Color.green;
			HeadPanelManager.getInstance().ChangeColorName(buff.BuffGrade, buff.BuffName, this.name, true, this.Buff_kuang);
		}
		if (mone < 0)
		{
			// A negative price also sets index to -1, which Choose passes on along with that
			// price.
			this.index = -1;
			this.MoneyGO.SetActive(false);
			this.BuyGO.SetActive(true);
		}
		else
		{
			this.MoneyGO.SetActive(true);
			this.BuyGO.SetActive(false);
			if (CityEventPanel.getInstance().IsDiscount())
			{
				// Only the label is discounted; mo keeps the full price, so 100 shows as 70, but
				// Choose still passes 100.
				this.money.text = ToolClass.getInstance().GetInt(mone * 0.7f).ToString();
			}
			else
			{
				this.money.text = mone.ToString();
			}
		}
		this.CheckIsEnough();
	}

	public void CheckIsEnough()
	{
		ToolClass.getInstance().IsShowLabelRed(this.money);
	}

	public void ToSoldOut()
	{
		// Sets the price to -1 but leaves index unchanged, unlike a negative price given to Init.
		this.mo = -1;
		this.MoneyGO.SetActive(false);
		this.BuyGO.SetActive(true);
	}

	public void Choose()
	{
		BuffProShop.getInstance().ShowIntroduce(this.buf, this.prop, this.mo, this.index);
	}
}
