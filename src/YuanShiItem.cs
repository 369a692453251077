/*
 * One shop entry. Init shows the item's name, icon, text and price, applies a 30% discount when
 * the city event panel reports one, and shows sold-out items as sold. BuyBtn marks the item sold,
 * opens the obtained-item panel and asks the shop manager to recheck which prices the player can
 * afford.
 */
using UnityEngine;

public class YuanShiItem : MonoBehaviour {
	public UILabel name;
	public UILabel introduce;
	public UISprite image;
    public UISprite kuang;
    public UILabel money;
	YuanShi information;

    public GameObject yishou;
    public GameObject bugbtn;

    bool iscanbug;

    public void BuyBtn() {
		// iscanbug blocks a second purchase from this entry, and IsSellOut on the item data keeps
		// it shown as sold when Init runs again. The else log appears both when the item is sold
		// out and when the player cannot afford it.
		if (iscanbug && HeadPanelManager.getInstance().IsCanBuy(int.Parse(money.text)))
        {
            iscanbug = false;
			information.IsSellOut=true;
			Debug.Log("购买"+name.text+",花费:"+money.text);
            bugbtn.SetActive(false);
            yishou.SetActive(true);
            GetPropPanel.getInstance().ShowPanel(information, 0);
            YuanShiPanelManager.getInstance().CheckIsEnough_Yuanshi();
        }
        else { 
            Debug.Log("已售，无法购买");
        }
        
	
	
	}
	public void Init(YuanShi item) {
		information = item;
        introduce.text = information.BaseIntroduce;


        // The two flags are checked separately. When both hold, the description gets two bracketed
        // lines: the first includes the item name and the second does not.
        if (CombatLogic.getInstance().Is_xiuluozhitong())
        {
            introduce.text = introduce.text + "\n(" + GetYuanShiConten(item, true) + ")";
        }
        if (CombatLogic.getInstance().Is_zijimotong())
        {
            introduce.text = introduce.text + "\n(" + GetYuanShiConten(item, false) + ")";
        }

		name.text = information.Name;
		image.spriteName = information.image;
        HeadPanelManager.getInstance().ChangeColor(information.Quality,name,kuang);
		if (information.IsSellOut)
        {
            iscanbug = false;
            bugbtn.SetActive(false);
            yishou.SetActive(true);
		}
		else {
            iscanbug = true;
            if (CityEventPanel.getInstance().IsDiscount())
            {
                // The discounted price is Money times 0.7 passed through GetInt; for example, a
                // price of 100 becomes GetInt(70f).
                money.text = ToolClass.getInstance().GetInt(information.Money * 0.7f).ToString();
            }
            else {
                money.text = information.Money.ToString();
            }
			
		}
        ToolClass.getInstance().IsShowLabelRed(money);

	}

    public void CheckIsEnough() {
        ToolClass.getInstance().IsShowLabelRed(money);
    }

    /// <summary>
    /// GoodsType 宝物, 卡牌 or 道具 selects the buff, card or prop table. For example, a card of grade
    /// shishi gives 地级卡牌, followed by the card name when havename is true. Any other type gives an
    /// empty string.
    /// </summary>
    private string GetYuanShiConten(YuanShi item, bool havename) {
        string results = string.Empty;
        if (item.GoodsType == "宝物") {
            SceneBuff buff = GlobalDic.getInstance().GetSceneBuffDicByCode(item.Goods);
            results = GetGrade(buff.BuffGrade) + "宝物";
            if (havename) {
                results += buff.BuffName;
            }
        }
        if (item.GoodsType == "卡牌")
        {
            BattelCard card = GlobalDic.getInstance().GetBattelCardByCode(item.Goods);
            results = GetGrade(card.Pinzhi) + "卡牌";
            if (havename) {
                results += card.CardName;
            }
        }
        if (item.GoodsType == "道具")
        {
            PropItemData prop = GlobalDic.getInstance().PropItemDataDicByCode(item.Goods);
            results = GetGrade(prop.Quality) + "道具";
            if (havename) {
                results += prop.Name;
            }
        }
        return results;
    
    }

    private string GetGrade(string grade) {
        if (grade == "putong") {
            return "黄级";
        }
        if (grade == "youxiu") {
            return "玄级";
        }
        if (grade == "shishi") {
            return "地级";
        }
        if (grade == "chuanshuo") {
            return "天级";
        }
        return string.Empty;
    }
}
