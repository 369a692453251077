/*
 * Picking a reward card adds one copy at its NowLimit level, only while RewardPanel reports it is
 * shown, then hides the pick panel.
 */
using UnityEngine;

public class RewardCard : ShowCardItem {
	public void Btn_Choose() {
		if (RewardPanel.getInstance().GetShow()) {
			Debug.Log("添加卡牌：" + information.CardName);
			CardManager.getInstance().AddShouPai(information.CardID, 1, information.NowLimit);
			RewardPanel.getInstance().HideGetCardPanel();
		}
	}
}
