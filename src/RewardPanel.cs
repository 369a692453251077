/*
 * Shows the rewards after a fight as a list of up to three entries: money first, then cards, then
 * buffs. Choosing a card or buff entry opens a panel with three choices, and picking one of them
 * adds it and closes that panel. Closing the whole panel plays the tween backwards and runs the
 * single bound handler. After a boss fight that handler is Realization_Event_Kuajie; after any
 * other fight it is Realization_Event_ReturnMainScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardCardList {
	public List<BattelCard> BattelCardList = new List<BattelCard>();
	public List<SceneBuff> SceneBuffList = new List<SceneBuff>();

    public int RewardMoney { get; set; }
   
}

public class RewardPanel : MonoBehaviour {
    public RewardPanelEvent Event_ReturnMainScene = null;
    public delegate void RewardPanelEvent();
    public void Trig_Event_ReturnMainScene()
    {
        if (Event_ReturnMainScene != null)
        {
            Event_ReturnMainScene();

        }

    }

    public void Realization_Event_ReturnMainScene() {
        StartCoroutine(SceenChangeManager.getInstance().ChangeScene_ToMain());
    }
    public void Realization_Event_Kuajie()
    {
        StartCoroutine(SceenChangeManager.getInstance().ChangeScene_Kuangjie());  
    }


    /// <summary>
    /// Set in Awake, so getInstance returns null until a panel has woken, and after that it returns
    /// the most recently woken panel.
    /// </summary>
    static RewardPanel instance;
    void Awake() {
        instance = this;
    }
    public static RewardPanel getInstance() {
        return instance;
    }
    public List<RewardItem> RewardItemList;

	public RewardCard left_CardItem;
	public RewardCard center_CardItem;
	public RewardCard right_CardItem;

    public RewardBuffItem left_BuffItem;
    public RewardBuffItem center_BuffItem;
    public RewardBuffItem right_BuffItem;
	
	public GameObject GetCardPanel;
	public UIGrid grid;
    public TweenPosition tween;
    bool ispanelshow;



	public void HideGetCardPanel() {
        ispanelshow = false;
		GetCardPanel.SetActive(false);
	}
    /// <summary>
    /// Fires the scene-change handler right after starting the reverse tween, without waiting for
    /// the tween to finish.
    /// </summary>
    public void HideRewardPanel()
    {
        tween.PlayReverse();
        
        Trig_Event_ReturnMainScene();
    }

    public void InitRewardPanel(RewardCardList rewards,ItemType ItemType) {
        // Removes every handler left from earlier calls first, so only the handler bound below
        // runs. Otherwise, repeated reward screens would start several scene changes.
        if (Event_ReturnMainScene != null) {
            foreach (RewardPanelEvent handler in Event_ReturnMainScene.GetInvocationList())
            {
                Event_ReturnMainScene -= handler;
            }
        }
        if (ItemType == ItemType.BOSS)
        {
            Event_ReturnMainScene += Realization_Event_Kuajie;
            Debug.Log("战胜BOSS绑定跨界方法");
        }
        else
        {
            Event_ReturnMainScene += Realization_Event_ReturnMainScene;
        }
        tween.PlayForward();
        for (int i = 0; i < RewardItemList.Count; i++) {
            RewardItemList[i].gameObject.SetActive(false);
        }
        // Slot numbers are 1-based for RewardItem and 0-based in the list. Money always takes slot
        // 1 and cards take slot 2; buffs take slot 3, or slot 2 when there are no cards.
        // RewardItemList must hold at least as many entries as the slots used.
        int index=0;
        index++;
        RewardItemList[index-1].gameObject.SetActive(true);
        RewardItemList[index - 1].Init(index, null, null, rewards.RewardMoney);

        if (rewards.BattelCardList.Count > 0) {
            index++;
            RewardItemList[index - 1].gameObject.SetActive(true);
            RewardItemList[index - 1].Init(index, rewards.BattelCardList, null);
        
        }

        if (rewards.SceneBuffList.Count > 0) {
            index++;
            RewardItemList[index - 1].gameObject.SetActive(true);
            RewardItemList[index - 1].Init(index, null, rewards.SceneBuffList);
        }
        // repositionNow makes the grid lay out the active entries again, so hidden slots leave no
        // gaps.
        grid.repositionNow = true;
	}
    /// <summary>
    /// index is the 1-based slot number that was given to RewardItem.Init.
    /// </summary>
    public void RefreshRewardPanel(int index) {
        
        RewardItemList[index - 1].gameObject.SetActive(false);
        grid.repositionNow = true;
    }
    public bool GetShow() {
        return ispanelshow;
    }



    /// <summary>
    /// A non-null list must hold at least three entries, because items 0 to 2 are read without a
    /// count check. A null list hides its three widgets.
    /// </summary>
    public void ShowGetCardPanel(List<BattelCard> cardlist, List<SceneBuff> BuffList) {
        ispanelshow = true;
        GetCardPanel.SetActive(true);
        if (cardlist != null)
        {
            left_CardItem.gameObject.SetActive(true);
            center_CardItem.gameObject.SetActive(true);
            right_CardItem.gameObject.SetActive(true);

            left_CardItem.Init(cardlist[0]);
            center_CardItem.Init(cardlist[1]);
            right_CardItem.Init(cardlist[2]);
        }
        else
        {
            left_CardItem.gameObject.SetActive(false);
            center_CardItem.gameObject.SetActive(false);
            right_CardItem.gameObject.SetActive(false);
        
        
        }
        if (BuffList != null)
        {
            left_BuffItem.gameObject.SetActive(true);
            center_BuffItem.gameObject.SetActive(true);
            right_BuffItem.gameObject.SetActive(true);

            left_BuffItem.Init(BuffList[0]);
            center_BuffItem.Init(BuffList[1]);
            right_BuffItem.Init(BuffList[2]);
        }
        else {
            left_BuffItem.gameObject.SetActive(false);
            center_BuffItem.gameObject.SetActive(false);
            right_BuffItem.gameObject.SetActive(false);
        
        }
    }
}
