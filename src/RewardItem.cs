/*
 * One entry in the reward list, holding cards, buffs or a money amount. Choosing it opens the
 * matching choice panel or pays the money, then hides this entry using its 1-based index.
 */
using UnityEngine;
 using System.Collections.Generic;

public class RewardItem : MonoBehaviour {
    public UILabel label;
    List<BattelCard> BattelCardList;
    List<SceneBuff> SceneBuffList;
    private int Money;

    int index;

    public void Init(int inde,List<BattelCard> Battel, List<SceneBuff> SceneBuff,int moeny=0) {
        index = inde;
        Money = moeny;
        BattelCardList = Battel;
        SceneBuffList = SceneBuff;
        // A nonzero amount overrides any list label, because its check runs last.
        if (Battel != null && moeny == 0) {
            label.text = "点击获取卡牌";
        }
        if (SceneBuff != null && moeny == 0)
        {
            label.text = "点击获取宝物";
        }
        if (moeny != 0) {
            label.text = "点击获取"+moeny+"金币";
        }
    
    
    
    }
    public void ChooseItem() {
        // Ignored while a choice panel is open. Money is set to zero after payment, so it cannot
        // be paid twice.
        if (!RewardPanel.getInstance().GetShow()) {
            if (SceneBuffList != null)
            {
                RewardPanel.getInstance().ShowGetCardPanel(null, SceneBuffList);//显示选择面板
            }
            if (BattelCardList != null)
            {
                RewardPanel.getInstance().ShowGetCardPanel(BattelCardList, null);//显示选择面板
            }
            if (Money!=0) {
                HeadPanelManager.getInstance().AddMoney(Money);
                Money = 0;
            }
            RewardPanel.getInstance().RefreshRewardPanel(index);//刷新列表去除不存的
        
        }
        
	
	}

}
