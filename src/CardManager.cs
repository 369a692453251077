/*
 * Runs a battle's cards: the owned collection, a per-battle deep copy with unique IDs, a draw pile
 * taken from that copy, and the hand of spawned CardItem views, along with the energy counters and
 * their label. AddShouPai, AddZiChuang and AddSpecalShouPai fill HaveALLCard through AddCard.
 * InitPaiku then clones it into BattelCardList and builds NowCard from every copy not already in
 * hand. DrawCard moves cards from NowCard into the hand through InitCardItem, and SortCardItem
 * lays the hand out as a fan. Start must run before InitPaiku or DrawCard, because it creates the
 * hand and pile lists and loads both card prefabs; Awake stores the instance that getInstance
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class CardManager : MonoBehaviour
{
    public GameObject IntroduceCardPanel;
    public ShowCardItem ShowCardItem;

    public TweenScale bg;//牌库数量+1或-1；
    /// <summary>
    /// Shows NowCard.Count; InitPaiku sets it directly and ChangeCardNub sets it after its pulse
    /// animation.
    /// </summary>
    public UILabel nub;

    /// <summary>
    /// Start copies the local positions of these three transforms into paths, which becomes the
    /// animation path for discarded hand cards.
    /// </summary>
    public Transform hidecard1;
    public Transform hidecard2;
    public Transform hidecard3;

    /// <summary>
    /// start1 and end1 are the two ends of the hand fan; zero is where new cards spawn and the
    /// point the fan is centred on.
    /// </summary>
    public Transform start1;
    public Transform end1;
    public Transform zero;

    public UILabel EnegyLab;
    public TweenScale EnegyPanel;


    /// <summary>
    /// Not clamped to MaxEnergy: InitEnegy can carry leftover energy over, so the current value may
    /// exceed the maximum.
    /// </summary>
    private int NowEnergy = 0;//现有能量
    private int MaxEnergy = 4;//最大能量
    /// <summary>
    /// Holds how much energy the last AllEnergyConsumption drained, so an X-cost effect can read it
    /// afterwards.
    /// </summary>
    private int AllEnergyCard=0;

    public GameObject BattelCardPanel;
    public UIGrid BattelCardPanel_Grid;
    public UILabel BattelCardPanel_Label;
    public GameObject AllCardPanel;
    public UIGrid AllCardPanel_Grid;
    public UILabel AllCardPanel_Label;
    public UILabel AllCardlabel;



   
    /// <summary>
    /// Null until InitHaveALLCard or AddShouPai creates it; most methods here assume it exists.
    /// </summary>
    List<BattelCard> HaveALLCard;//拥有的所有卡牌

    /// <summary>
    /// A deep clone made by InitPaiku, so battle-time edits (cost caps, upgrades, exhaust removals)
    /// leave the HaveALLCard entries as they were.
    /// </summary>
    List<BattelCard> BattelCardList;//战斗的卡牌
    /// <summary>
    /// The draw pile holds the same objects as BattelCardList, not copies, so changing a pile card
    /// also changes its BattelCardList entry.
    /// </summary>
    List<BattelCard> NowCard;//牌库一旦有更改肯定重新初始化


    /// <summary>
    /// Hand views in left-to-right fan order; DrawCard keeps the count at 10 or fewer.
    /// </summary>
    List<CardItem> CardItemList;

    /// <summary>
    /// Cards drawn by a normal DrawCard; InitMaxEnergy resets it to 5.
    /// </summary>
    int DrawCard_max = 5;
    private GameObject SmallBattelPrefab=null;//小卡牌预制件
    GameObject BattelPrefab=null;//卡牌预制件

    public GameObject BattelCardControl;

    /// <summary>
    /// DestructionOfHandCards sets this to 2 when it discards a non-empty hand and to 0 when the
    /// hand is empty; other code reads it through xiaohui.
    /// </summary>
    int isNeedXiaohui = 0;//1.共失去2手牌需要弃牌，2.被遣散，

    /// <summary>
    /// Degrees of tilt between neighbouring cards in the fan; moveitem is the downward offset that
    /// Soit_item subtracts from every card's y.
    /// </summary>
    float  roteitem = 5;
    float moveitem = 120;

    bool IsMainScene = true;


    Vector3[] paths;//为了给批量卡牌做动画，需要定存当前位置



    /// <summary>
    /// Opens the detail view for a small card and places the keyword panel 300 right and 250 up
    /// from this object's local position.
    /// </summary>
    public void ShowIntroduceCardPanel(SmallCardItem card)
    {
        IntroduceCardPanel.SetActive(true);
        ShowCardItem.Init(card.GetInformation());

        CardKeyPanel.getInstance().ShowPanel(card.Head, card.Text, transform.localPosition + new Vector3(300f,250f,0));
    }
    public void HideIntroduceCardPanel()
    {
        IntroduceCardPanel.SetActive(false);

        CardKeyPanel.getInstance().HidePanel();
    }

    #region 能量

    public int GetNowEnergy()
    {
        return NowEnergy;
    }
    public void SetNowEnergy(int value)
    {
        NowEnergy = value;
    }
    /// <summary>
    /// No lower bound, so callers spending energy should check IsCanPlay first.
    /// </summary>
    public void ChangeNowEnergy(int value)
    {
        NowEnergy += value;
    }


    /// <summary>
    /// Also resets the draw size to 5, so any AddDrawCard bonus is dropped whenever the maximum
    /// energy is initialised.
    /// </summary>
    public void InitMaxEnergy(int value)
    {
        MaxEnergy = value;
        DrawCard_max = 5;
    }
    public int GetMaxEnergy()
    {
        return MaxEnergy;
    }
    public void AddEnergy(int value)
    {
        MaxEnergy += value;
    }
   



    /// <summary>
    /// Must be started with StartCoroutine. It changes the energy, rewrites the "now/max" label,
    /// waits 0.2 s, plays the panel tween forward, waits for the tween's duration, then plays it
    /// back.
    /// </summary>
    public IEnumerator AddEnegy(int nub = 0)
    {
        ChangeNowEnergy(nub);
      
        EnegyLab.text =GetNowEnergy() + "/" + GetMaxEnergy();  

        yield return new WaitForSeconds(0.2f);
        EnegyPanel.PlayForward();
        yield return new WaitForSeconds(EnegyPanel.duration);
        EnegyPanel.PlayReverse();

    }
    /// <summary>
    /// Refills energy at turn start. When CombatLogic's Get_xianwangjiejing is on and this is not
    /// the first refill, leftover energy carries over: max 4 with 2 left gives 6. Otherwise energy
    /// resets to the maximum.
    /// </summary>
    public IEnumerator InitEnegy(bool isstart=false)
    {
        if (CombatLogic.getInstance().Get_xianwangjiejing() && !isstart)
        {
            SetNowEnergy(GetMaxEnergy() + NowEnergy);
        }
        else
        {
            SetNowEnergy(GetMaxEnergy());
        }
        EnegyLab.text = GetNowEnergy() + "/" + GetMaxEnergy();
         
        yield return new WaitForSeconds(0.2f);
        EnegyPanel.PlayForward();
        yield return new WaitForSeconds(EnegyPanel.duration);
        EnegyPanel.PlayReverse();
    }
    /// <summary>
    /// Only checks the cost and never deducts it. "X" is always playable; any other string goes
    /// through int.Parse, which throws if it is not numeric. A cost of "3" with 2 energy starts the
    /// warning coroutine and returns false.
    /// </summary>
    public bool IsCanPlay(string nub)
    {
        if (nub == "X")
        {
            return true;
        }
        else
        {
            if (int.Parse(nub)<=GetNowEnergy())
            {
                return true;
            }
            else
            {
                StartCoroutine(PanelManager.getInstance().ShowWarning("能量不足",0,0));
                
                return false;
            }
        }
    }
 

    public int GetAllEnergyCard()
    {
        return AllEnergyCard;
    }

    /// <summary>
    /// Used for X-cost plays: it records all current energy and then spends it, so 3 energy leaves
    /// AllEnergyCard at 3 and NowEnergy at 0.
    /// </summary>
    public void AllEnergyConsumption()
    {
        AllEnergyCard = GetNowEnergy();
        ChangeNowEnergy(-AllEnergyCard);
        EnegyLab.text = GetNowEnergy() + "/" + GetMaxEnergy();
    }
    /// <summary>
    /// Adds nub as given, so a cost must be passed as a negative number.
    /// </summary>
    public void EnergyConsumption(int nub)
    {
        ChangeNowEnergy(nub);
        EnegyLab.text = GetNowEnergy() + "/" + GetMaxEnergy();
    }

    #endregion

    #region 抽牌

    public void AddDrawCard(int nub)
    {
        DrawCard_max += nub;
    }
    public int GetDrawCard()
    {
        return DrawCard_max;
    }

    #endregion

    #region 牌库数据
    /// <summary>
    /// The label shows max/max rather than the current value. The cloned copies are numbered
    /// 0..n-1, which gives each one a unique identity even when two share a CardCode; TrigXiaohui
    /// and InitBrandLibrary match cards on this ID. The pile is then built from every copy not
    /// already in hand.
    /// </summary>
    public void InitPaiku()
    {
        EnegyLab.text = GetMaxEnergy() + "/" + GetMaxEnergy();
        BattelCardList = Clone(HaveALLCard);

        for (int i = 0; i < BattelCardList.Count; i++)
        {
            BattelCardList[i].BattelCardID = i;    
        }

        InitBrandLibrary();
        nub.text = NowCard.Count.ToString();
    }
    public List<BattelCard> GetAllCard()
    {
        return HaveALLCard;
    }
    /// <summary>
    /// Searches the owned collection, not the battle copies, and returns the first card with that
    /// code, or null if none matches.
    /// </summary>
    public BattelCard GetCard(string CardCode)
    {
        for (int i = 0; i < HaveALLCard.Count; i++)
        {
            if (HaveALLCard[i].CardCode == CardCode)
            {
                return HaveALLCard[i];
            }
        }
        return null;
    }
    public int GetBattelPaiku()
    {
        return NowCard.Count;
    }
    #endregion

    #region
    /// <summary>
    /// Combo marking: a card code is a prefix plus one final digit step. A card whose code holds
    /// the held card's prefix and ends in the next digit gets ShowShanShuo(false); other cards
    /// with QuanFa get ShowShanShuo(true).
    /// </summary>
    public void CardShowShanshuo()
    {
        BattelCard item = CombatLogic.getInstance().GetHandCard();
        // With no held card, or one without QuanFa, idStr stays empty. An empty string is
        // contained in every code, but the EndsWith branch also requires a non-empty idStr, so
        // every QuanFa card then gets ShowShanShuo(true).
        string idStr = string.Empty;
        int step = 0;
        if (item != null && item.QuanFa != null)
        {
            // For a held code "A12", idStr is "A1" and step is 2, so a hand card "A13" is the one
            // marked with false. int.Parse throws if the last character is not a digit.
            idStr = item.CardCode.Substring(0, item.CardCode.Length - 1);
            step = int.Parse(item.CardCode.Substring(item.CardCode.Length - 1, 1));
        }

        for (int i = 0; i < CardItemList.Count; i++)
        {
            if (CardItemList[i].GetInformation().CardCode.Contains(idStr))
            {
                if (CardItemList[i].GetInformation().CardCode.EndsWith((step + 1).ToString()) && idStr != string.Empty)
                {
                    CardItemList[i].ShowShanShuo(false);
                    continue;
                }
            }
            if (CardItemList[i].GetInformation().QuanFa != null)
            {
                CardItemList[i].ShowShanShuo(true);
            }
        }
    }

    /// <summary>
    /// Re-marks the hand after a card is played. If the played card has QuanFa, hand cards sharing
    /// its prefix get false for the next step and true otherwise. Cards without the prefix are
    /// cleared while the skill is off, or marked true if they have QuanFa while it is on. A played
    /// card without QuanFa clears every marker only while the skill is off.
    /// </summary>
    public void OutMiJiCard(BattelCard item)
    {
        if (item.QuanFa != null)
        {
            string idStr = item.CardCode.Substring(0, item.CardCode.Length - 1);
            int step = int.Parse(item.CardCode.Substring(item.CardCode.Length - 1, 1));

            for (int i = 0; i < CardItemList.Count; i++)
            {
                if (CardItemList[i].GetInformation().CardCode.Contains(idStr))
                {
                    // Assumes every card sharing the prefix ends in a digit; int.Parse throws
                    // otherwise.
                    int temp = int.Parse(CardItemList[i].GetInformation().CardCode.Substring(CardItemList[i].GetInformation().CardCode.Length - 1, 1));
                    if (step + 1 == temp)
                    {
                        CardItemList[i].ShowShanShuo(false);
                    }
                    else
                    {
                        CardItemList[i].ShowShanShuo(true);
                    }
                }
                else
                {
                    if (!CombatLogic.getInstance().IsOpenSkill())
                    {
                        CardItemList[i].HideShanshuo();
                    }
                    if (CombatLogic.getInstance().IsOpenSkill() && CardItemList[i].GetInformation().QuanFa != null)
                    {
                        CardItemList[i].ShowShanShuo(true);
                    }
                }
            }
        }
        else
        {
            if (!CombatLogic.getInstance().IsOpenSkill())
            {
                for (int i = 0; i < CardItemList.Count; i++)
                {
                    CardItemList[i].HideShanshuo();
                }
            }
        }
    }
    

    public int GetCardItemListCount()
    {
        return CardItemList.Count;
    }
    #endregion

    #region 灵枢
    /// <summary>
    /// Caps a card's cost. Unupgraded (NowLimit 0): any cost above 1 becomes 1 and the upgrade
    /// discount is cleared. Upgraded: base = Energy - UpgradeEnergy, and if base is above 1 the
    /// cost becomes 1 without a discount or 2 with one. Energy 3 with UpgradeEnergy 1 gives base 2,
    /// so Energy becomes 2.
    /// </summary>
    private void BattleCardChangeEnergy_1(BattelCard item)
    {
        if (item.NowLimit == 0)
        {
            if (item.Energy > 1)
            {
                item.Energy = 1;
                item.UpgradeEnergy = 0;
            }
        }
        else
        {
            int baseCost = item.Energy - item.UpgradeEnergy;
            if (baseCost > 1)
            {
                if (item.UpgradeEnergy == 0)
                {
                    item.Energy = 1;
                }
                else
                {
                    item.Energy = 2;
                }
            }
        }
    }
    /// <summary>
    /// A capped card comes out of another pass unchanged (Energy 2 with UpgradeEnergy 1 has base
    /// 1), so a card reached through more than one list ends at the same cost. ChangeIntroduce
    /// refreshes each hand card's text afterwards.
    /// </summary>
    public void BattleCardChangeEnergy()
    {
        for (int i = 0; i < BattelCardList.Count; i++)
        {
            BattleCardChangeEnergy_1(BattelCardList[i]);
        }
        for (int i = 0; i < NowCard.Count; i++)
        {
            BattleCardChangeEnergy_1(NowCard[i]);
        }
        for (int i = 0; i < CardItemList.Count; i++)
        {
            BattleCardChangeEnergy_1(CardItemList[i].GetInformation());
            CardItemList[i].ChangeIntroduce();
        }
    }
    #endregion

    #region 卡牌升级
    /// <summary>
    /// Marks every battle copy, pile card and hand card as upgraded. HaveALLCard is not touched, so
    /// the owned cards keep their levels.
    /// </summary>
    public void BattleCardUpgrade()
    {
        for (int i = 0; i < BattelCardList.Count; i++)
        {
            BattelCardList[i].NowLimit = 1;
        }
        for (int i = 0; i < NowCard.Count; i++)
        {
            NowCard[i].NowLimit = 1;
        }
        for (int i = 0; i < CardItemList.Count; i++)
        {
            CardItemList[i].GetInformation().NowLimit = 1;
            CardItemList[i].ChangeIntroduce();
        }
    }
    #endregion

    #region 消灭卡牌

    /// <summary>
    /// Drops the battle copy with the same BattelCardID, so later InitBrandLibrary rebuilds leave
    /// that card out for the rest of the battle.
    /// </summary>
    public void TrigXiaohui(BattelCard item)
    {
        for (int i = 0; i < BattelCardList.Count; i++)
        {
            if (item.BattelCardID == BattelCardList[i].BattelCardID)
            {
                Debug.Log(item.CardName + ":触发消耗效果");
                BattelCardList.Remove(BattelCardList[i]);
            }
        }
    }
    /// <summary>
    /// Removes by reference from the owned collection and updates the count label only if the card
    /// was there.
    /// </summary>
    public void RemoveCard(BattelCard ca)
    {
        if (HaveALLCard.Contains(ca))
        {
            HaveALLCard.Remove(ca);
            ToChange();

            AllCardlabel.text = HaveALLCard.Count.ToString();
        }
    }
    #endregion

    /// <summary>
    /// Returns 0 both when no owned card has that CardID and when every such card is unupgraded.
    /// </summary>
    public int FindMyCodeMaxLeve(int id)
    {
        int max = 0;
        for (int i = 0; i < HaveALLCard.Count; i++)
        {
            if (HaveALLCard[i].CardID == id && HaveALLCard[i].NowLimit > max)
            {
                max = HaveALLCard[i].NowLimit;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns a new list, but its entries are the same card objects held in HaveALLCard.
    /// </summary>
    public List<BattelCard> GetAllNoCard()
    {
        List<BattelCard> AllNoCard = new List<BattelCard>();
        for (int i = 0; i < HaveALLCard.Count; i++)
        {
            if (HaveALLCard[i].NowLimit == 0)
            {
                AllNoCard.Add(HaveALLCard[i]);
            }
        }
        return AllNoCard;
    }
    #region 自创卡牌
    /// <summary>
    /// Returns the 1-based position of the first ID from 1001..1006, in that order, that is not
    /// owned, or 0 when all six are owned. Owning 1001, 1002 and 1004 gives 3; duplicate copies
    /// change nothing.
    /// </summary>
    public int GetZiChuangNub()
    {
        int temp = 0;
        bool td1 = false;
        bool td2 = false;
        bool td3 = false;
        bool td4 = false;
        bool td5 =false;
        bool td6 = false;
        for (int i = 0; i < HaveALLCard.Count; i++)
        {
            if (HaveALLCard[i].CardID == 1001)
            {
                td1 = true;
            }
            if (HaveALLCard[i].CardID == 1002)
            {
                td2 = true;
            }
            if (HaveALLCard[i].CardID == 1003)
            {
                td3 = true;
            }
            if (HaveALLCard[i].CardID == 1004)
            {
                td4 = true;
            }
            if (HaveALLCard[i].CardID == 1005)
            {
                td5 = true;
            }
            if (HaveALLCard[i].CardID == 1006)
            {
                td6 = true;
            }
        }

        if (td1)
        {
            if (td2)
            {
                if (td3)
                {
                    if (td4)
                    {
                        if (td5)
                        {
                            if (td6)
                            {
                                temp=0;
                            }
                            else
                            {
                                temp = 6;
                            }
                        }
                        else
                        {
                            temp = 5;
                        }
                    }
                    else
                    {
                        temp = 4;
                    }
                }
                else
                {
                    temp = 3;
                }
            }
            else
            {
                temp = 2;
            }
        }
        else
        {
            temp = 1;
        }

        return temp;
    }
    #endregion   
    /// <summary>
    /// Undoes CardToZero on the labels only. An upgraded card with UpgradeEnergy 1 shows Energy
    /// minus 1, so Energy 2 shows "1"; other cards show Energy, and labels reading "X" are left
    /// alone.
    /// </summary>
    public void CardRestore()
    {
        for (int i = 0; i < CardItemList.Count; i++)
        {
            if (CardItemList[i].energy.text != "X")
            {
                if (CardItemList[i].GetInformation().NowLimit == 1 && CardItemList[i].GetInformation().UpgradeEnergy == 1)
                {
                    CardItemList[i].energy.text = (CardItemList[i].GetInformation().Energy - CardItemList[i].GetInformation().UpgradeEnergy).ToString();
                }
                else
                {
                    CardItemList[i].energy.text = CardItemList[i].GetInformation().Energy.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Changes only the displayed cost; the card data and energy checks are unaffected.
    /// </summary>
    public void CardToZero()
    {
        for (int i = 0; i < CardItemList.Count; i++)
        {
            if (CardItemList[i].energy.text != "X")
            {
                CardItemList[i].energy.text = "0";
            }
        }
    }

    #region 卡牌攻击力
    public void ChangeALLAttackCard()
    {
        for (int i = 0; i < CardItemList.Count; i++)
        {
            ChangeAttackCard(CardItemList[i]);
        }
    }


    /// <summary>
    /// The description uses '*' as the number placeholder: "Deal * damage" splits into "Deal " and
    /// " damage". Only those first two pieces are used, and the base value comes from OrdinaryValue
    /// or UpgradeValue depending on NowLimit.
    /// </summary>
    public void ChangeAttackCard(CardItem item)
    {
        if (item.GetIntroduce().Contains("*"))//需要+.-
        {
            string[] result = item.GetIntroduce().Split('*');
            string str1 = string.Empty;
            if (item.GetInformation().NowLimit == 0)
            {
                str1 = BuildHarmText(result, item.GetInformation().OrdinaryValue);
            }
            else
            {
                str1 = BuildHarmText(result, item.GetInformation().UpgradeValue);
            }

            item.introduce.text = str1;
        }
    }
    
    /// <summary>
    /// Recomputes the value against the hero and the last monster. If it differs from the base it
    /// is wrapped in the NGUI colour tag, so base 6 computed as 9 gives "Deal [00ff7f]9[-] damage".
    /// </summary>
    string BuildHarmText(string[] sArray,int value)
    {
        int value1 = BattelManager.getInstance().ComputationalHarmValue(BattelManager.getInstance().GetHero(), BattelManager.getInstance().GetLastMonster(), value,true,false);


        if (value==value1)
        {
          return  sArray[0] + value1 + sArray[1];
        }
        else
        {

          return  sArray[0] + "[00ff7f]" + value1 + "[-]" + sArray[1];
        }
    }
    #endregion

    //逆序列化
    //1 包含后才有这句;（命名空间）using System.Runtime.Serialization.Formatters.Binary;
    public static T Clone<T>(T RealObject)
    {
        // A BinaryFormatter round trip copies the whole object graph, so the clone shares no card
        // objects with the source; every type in the graph must be [Serializable] or Serialize
        // throws.
        using (Stream stream = new MemoryStream())
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, RealObject);
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
    public void ToChange()
    {
        IsChange = true;
    }
    bool IsChange = true;
    /// <summary>
    /// Spawns a 0.7-scale SmallCardItem for each owned card. Calling it twice without
    /// Hide_AllCardPanel in between leaves duplicate entries in the grid; repositionNow makes
    /// UIGrid lay them out again.
    /// </summary>
    public void Show_AllCardPanel()
    {
        MoveManager.getInstance().PanelHinderMove_Show();

        AllCardPanel_Label.text = " 全部手牌：" + HaveALLCard.Count;

        for (int i = 0; i < HaveALLCard.Count; i++)
        {
            GameObject gb = Instantiate(SmallBattelPrefab);
            gb.transform.parent = AllCardPanel_Grid.transform;
            gb.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            gb.GetComponent<SmallCardItem>().Init(HaveALLCard[i]);
        }
        AllCardPanel_Grid.repositionNow = true;

        AllCardPanel.SetActive(true);
    }
    public void Hide_AllCardPanel()
    {
        MoveManager.getInstance().PanelHinderMove_Hide();

        AllCardPanel.SetActive(false);

        // Counts down from the last child; Destroy is deferred to the end of the frame, so every
        // index stays valid for the whole loop.
        for (int i = AllCardPanel_Grid.transform.childCount; i > 0; i--)
        {
            Destroy(AllCardPanel_Grid.transform.GetChild(i - 1).gameObject);
        }
    }

    /// <summary>
    /// Lists the remaining draw pile; it pairs with Hide_BattelCardPanel in the same way as the
    /// all-cards panel.
    /// </summary>
    public void Show_BattelCardPanel()
    {
        BattelCardPanel_Label.text = " 牌库剩余卡牌：" + NowCard.Count;


            for (int i = 0; i < NowCard.Count; i++)
            {
                GameObject gb = Instantiate(SmallBattelPrefab);
                gb.transform.parent = BattelCardPanel_Grid.transform;
                gb.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                gb.GetComponent<SmallCardItem>().Init(NowCard[i]);
            }
        BattelCardPanel_Grid.repositionNow = true;
        BattelCardPanel.SetActive(true);
    }
    public void Hide_BattelCardPanel()
    {
        BattelCardPanel.SetActive(false);

        for (int i = BattelCardPanel_Grid.transform.childCount; i > 0; i--)
        {
            Destroy(BattelCardPanel_Grid.transform.GetChild(i-1).gameObject);
        }
    }



    /// <summary>
    /// Ends with a new empty list; the old entries are nulled and the list cleared before the field
    /// is replaced.
    /// </summary>
    public void InitHaveALLCard()
    {
        if (HaveALLCard != null)
        {
            for (int i = 0; i < HaveALLCard.Count; i++)
            {
                HaveALLCard[i] = null;
            }
            HaveALLCard.Clear();
            HaveALLCard = null;
        }
        HaveALLCard = new List<BattelCard>();
    }

    /// <summary>
    /// With CombatLogic's Get_wuxuetongshen on, the card is levelled up first, even when it is then
    /// rejected. A card whose Keyword contains "天妒" is refused, with a warning, if any owned card
    /// already has its CardID.
    /// </summary>
    void AddCard(BattelCard card)
    {
        if (CombatLogic.getInstance().Get_wuxuetongshen())
        {
            card.AddNowLevel();
        }

        bool IsCanAdd = true;

        if(card.Keyword.Contains("天妒")){
            for (int i = 0; i < HaveALLCard.Count; i++)
            {
                if (HaveALLCard[i].CardID == card.CardID)
                {
                    IsCanAdd = false;
                }
            }
        }
       
        if (IsCanAdd)
        {
            HaveALLCard.Add(card);
        }
        else
        {
            StartCoroutine(PanelManager.getInstance().ShowWarning("天妒效果的卡牌只能获取一张。", 0, 0));
        }
    }
    public void AddZiChuang(BattelCard bc)
    {
        AddCard(bc);
        AllCardlabel.text = HaveALLCard.Count.ToString();
        IsChange = true;
    }
    public void AddSpecalShouPai(BattelCard bc)
    {
        AddCard(bc);
        AllCardlabel.text = HaveALLCard.Count.ToString();
        IsChange = true;
    }
    /// <summary>
    /// Creates the list if it is missing, then adds nub cards fetched by ID. NowLimit is set before
    /// AddCard, so a level-up from AddCard comes on top of nowlimt.
    /// </summary>
    public void AddShouPai(int id,int nub,int nowlimt=0)
    {
        if (HaveALLCard == null)
        {
            HaveALLCard = new List<BattelCard>();
        }
        for (int i = 0; i < nub; i++)
        {
            BattelCard card = GlobalDic.getInstance().GetBattelCardByCode(id);
            card.NowLimit = nowlimt;
            AddCard(card);
        }
        AllCardlabel.text = HaveALLCard.Count.ToString();
        IsChange = true;
    }

    private static CardManager instance = null;

    /// <summary>
    /// Whichever instance runs Awake last is the one getInstance returns.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    public static CardManager getInstance()
    {
        return instance;
    }
    void Start()
    {
        // The hide path is captured once here; moving hidecard1..3 later does not change it.
        paths = new Vector3[] { hidecard1.localPosition, hidecard2.localPosition, hidecard3.localPosition };

        CardItemList = new List<CardItem>();
        NowCard = new List<BattelCard>();

        BattelPrefab = Resources.Load("Prefabs/UI/CardItem", typeof(GameObject)) as GameObject;
        SmallBattelPrefab = Resources.Load("Prefabs/UI/SmallCardItem", typeof(GameObject)) as GameObject;
    }
    public int xiaohui()
    {
        return isNeedXiaohui;
    }

    /// <summary>
    /// Only hides the hand views; CardItemList still holds them until CleatCardItem runs.
    /// </summary>
    public void DestructionOfHandCards_EndBattel()
    {
        for (int i = 0; i < CardItemList.Count; i++)
        {
            CardItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hand cards whose Keyword contains "空灵" leave the battle deck through TrigXiaohui. Each card
    /// then animates along paths after i/5 s (0, 0.2, 0.4 ...), so a full hand of 10 starts its
    /// last card at 1.8 s, before the 3 s cleanup destroys every view and clears the list.
    /// </summary>
    public void DestructionOfHandCards()
    {
        if (CardItemList.Count > 0)
        {
            isNeedXiaohui = 2;
            for (int i = 0; i < CardItemList.Count; i++)
            {
                if (CardItemList[i].GetInformation().Keyword.Contains("空灵"))
                {
                    getInstance().TrigXiaohui(CardItemList[i].GetInformation());
                }
                StartCoroutine(DestructionOfHandCards_1(i, CardItemList[i].gameObject));
            }
            StartCoroutine(DestructionOfHandCards_2(3));
        }
        else
        {
            isNeedXiaohui = 0;
        }
    }
    public IEnumerator DestructionOfHandCards_1(float index,GameObject gb)
    {
        yield return new WaitForSeconds(index / 5f);

        ToolClass.getInstance().CardHide(gb, paths);
    }
    public IEnumerator DestructionOfHandCards_2(float time)
    {
        yield return new WaitForSeconds(time);
        CleatCardItem();
    }
     
    /// <summary>
    /// The pile becomes BattelCardList minus every card whose BattelCardID is in hand. Deck IDs 0-9
    /// with 2 and 5 in hand leave 8 cards. The inner loop walks backwards so each removal only
    /// shifts entries it has already checked.
    /// </summary>
    public void InitBrandLibrary()
    {
        NowCard.Clear();
        for (int i = 0; i < BattelCardList.Count; i++)
        {
            NowCard.Add(BattelCardList[i]);
        }
        if (NowCard.Count > 0)
        {
            for (int i = NowCard.Count - 1; i >= 0; i--)
            {
                bool IsIn = false;
                for (int j = 0; j < CardItemList.Count; j++)
                {
                    if (NowCard[i].BattelCardID == CardItemList[j].GetInformation().BattelCardID)
                    {
                        IsIn = true;
                    }
                }
                if (IsIn)
                {
                    NowCard.Remove(NowCard[i]);
                }
            }
        }
    }
    /// <summary>
    /// Pulses the counter tween and updates the label about time + 0.4 s after the start.
    /// </summary>
    public IEnumerator ChangeCardNub(float time)
    {
        yield return new WaitForSeconds(time);
        bg.PlayForward();
        yield return new WaitForSeconds(0.3f);
        bg.PlayReverse();
        yield return new WaitForSeconds(0.1f);
        nub.text = NowCard.Count.ToString();
    }
    public IEnumerator DrawCard(bool bycard=false,int value=0,bool juexianyin=false)
    {
        int drawCount = 0;

        // A normal draw uses DrawCard_max plus value as a bonus; a card-triggered draw uses value
        // alone.
        if(!bycard)
        {
            drawCount = GetDrawCard() + value;
        }
        else
        {
            drawCount = value;
        }

        // Keeps the hand at 10 cards or fewer: with 7 in hand, a draw of 5 becomes 3.
        if (drawCount + CardItemList.Count > 10)
        {
            drawCount = 10-CardItemList.Count;
            StartCoroutine(PanelManager.getInstance().ShowWarning("手牌最多为10张", 0, 0));
        }
        if (drawCount<0)
        {
            drawCount = 0;
        }

        List<BattelCard> RoundCard = new List<BattelCard>();
        int lack = 0;//不足多少

        bool isbupai = false;//是否补牌

        // Every pile card whose Introduce contains "天赋" goes to hand regardless of the count, each
        // taking one draw (never below 0): a draw of 5 with two such cards leaves 3 random draws.
        // i-- makes up for the removal shifting the list.
        for (int i = 0; i < NowCard.Count; i++)
        {
            if (NowCard[i].Introduce.Contains("天赋"))
            {
                drawCount--;
                if (drawCount<0)
                {
                    drawCount = 0;
                }
                RoundCard.Add(NowCard[i]);
                NowCard.Remove(NowCard[i]);
                i--;
            }
        }

        // Only a pile larger than the count is sampled at random without replacement. Otherwise
        // the whole pile is taken and lack records the shortfall: draw 5 from a pile of 3 gives
        // lack 2, and an exact match gives lack 0 with isbupai set.
        if (drawCount < NowCard.Count)
        {
            for (int i = 0; i < drawCount; i++)
            {
                int a = RandomManager.getInstance().RandomRange(0, NowCard.Count);
                RoundCard.Add(NowCard[a]);
                NowCard.RemoveAt(a);
            }
        }
        else//补充卡牌
        {
            isbupai = true;
            lack = drawCount - NowCard.Count;
            for (int i = 0; i < NowCard.Count; i++)
            {
                RoundCard.Add(NowCard[i]);
            }
            for (int i = NowCard.Count; i > 0; i--)
            {
                NowCard.RemoveAt(i-1);
            }
        }
        if(RoundCard.Count>0){

            // Drawn cards cost 0 unless their Energy is 250, and gain the "空灵" keyword,
            // comma-separated if other keywords exist, so DestructionOfHandCards will later remove
            // them from the battle deck.
            if (juexianyin)
            {
                for (int i = 0; i < RoundCard.Count; i++)
                {
                    if (RoundCard[i].Energy != 250)
                    {
                        RoundCard[i].Energy = 0;
                        RoundCard[i].UpgradeEnergy = 0;
                    }
                    if (!RoundCard[i].Keyword.Contains("空灵"))
                    {
                        if (RoundCard[i].Keyword.Length > 0)
                        {
                            RoundCard[i].Keyword += ",空灵";
                        }
                        else
                        {
                            RoundCard[i].Keyword += "空灵";
                        }
                    }
                }
            }

            InitCardItem(RoundCard);
        }
        StartCoroutine(ChangeCardNub(0.2f));
        
        // The 0.5 s wait lets the first batch animate before any refill.
        yield return new WaitForSeconds(0.5f);
        if (!bycard)
        {

            // The refill rebuilds the pile from the battle deck minus the hand, so played cards
            // come back but TrigXiaohui removals do not. The top-up uses UnityEngine.Random
            // instead of RandomManager and stops early if the rebuilt pile runs out.
            if (isbupai)
            {
                InitBrandLibrary();
            }


            if (lack>0)
            {
                List<BattelCard> RoundCard1 = new List<BattelCard>();
                for (int i = 0; i < lack && NowCard.Count > 0; i++)
                {
                    int a = Random.Range(0, NowCard.Count);
                    RoundCard1.Add(NowCard[a]);
                    NowCard.RemoveAt(a);

                }
                InitCardItem(RoundCard1);
                StartCoroutine(ChangeCardNub(0.2f));
            }
        }
        else
        {
            // Card-triggered draws never refill the pile; a shortfall only shows a warning.
            if (lack > 0)
            {
                StartCoroutine(PanelManager.getInstance().ShowWarning("若牌库为空，则抽牌无效", 0, 0));
            }
        }
    }
    /// <summary>
    /// Spawns each card at zero, appends it to the hand, then re-fans the whole hand once after all
    /// are added.
    /// </summary>
    public  void InitCardItem(List<BattelCard> RoundCard)
    {
        for (int i = 0; i < RoundCard.Count; i++)
        {
            GameObject gb = Instantiate(BattelPrefab);
            gb.transform.parent = BattelCardControl.transform;
            gb.transform.localScale = new Vector3(1f, 1f, 1f);
            gb.transform.localPosition = zero.transform.localPosition;
            gb.GetComponent<CardItem>().Init(RoundCard[i]);
            AddCardItem(gb.GetComponent<CardItem>());
        }
        SortCardItem();
    }

    public void SortCardItem()
    {
        // Shifts the two fan ends so their midpoint lands on zero. With start1 (-400,0) and end1
        // (400,0) the midpoint is the origin, so vecA and vecB become each end plus zero's
        // position.
        Vector3 Movefix = (start1.localPosition + end1.localPosition) * 0.5f;
        Movefix -= zero.localPosition;

        Vector3 vecA = start1.localPosition - Movefix;
        Vector3 vecB = end1.localPosition - Movefix;

        int rote = 0;
        bool isOdd = false;
        // The first card starts at rote = floor(n/2) and each card after it drops one step. For n
        // = 5 the tilts are 10, 5, 0, -5, -10 degrees; for n = 4 they are 10, 5, 0, -5.
        if (CardItemList.Count % 2 == 1)
        {
            isOdd = true;
        }
        if (isOdd)
        {
            rote = (CardItemList.Count - 1) / 2;
        }
        else
        {
            rote = CardItemList.Count / 2;
        }
        for (int i = 1; i < CardItemList.Count + 1; i++)
        {
            Soit_item(vecA, vecB, i);

            CardItemList[i - 1].ChangeRote(roteitem * rote);
            rote--;
        }
    }
    private void Soit_item(Vector3 vecA, Vector3 vecB, int i)
    {
        // Cards sit at fractions i/(n+1) along the arc, so they never reach the end points: with 3
        // cards the fractions are 0.25, 0.5 and 0.75.
        float temp = 1f / (CardItemList.Count + 1f);

        Vector3 vec = Vector3.Slerp(vecA, vecB,i * temp);
        float x = vec.x;
        // The slerped y is mirrored, then offset by zero's and start1's y and lowered by moveitem
        // (120). Each card also gets its index i through SetDep before it moves to the computed
        // spot.
        float y = -vec.y + zero.localPosition.y + start1.localPosition.y - moveitem;

        CardItemList[i - 1].SetDep(i, x, y);
        ToolClass.getInstance().CardMove(CardItemList[i - 1], new Vector3(x, y, vec.z),600);
    }
    /// <summary>
    /// Appends the card to the right end of the hand without re-fanning it; callers run
    /// SortCardItem afterwards.
    /// </summary>
    public void AddCardItem(CardItem item)
    {
        CardItemList.Add(item);

        item.transform.parent = BattelCardControl.transform;

    }
    public void CleatCardItem()
    {
        for (int i = 0; i < CardItemList.Count; i++)
        {
            Destroy(CardItemList[i].gameObject);
        }
        CardItemList.Clear();
    }
    /// <summary>
    /// Removes one hand card and re-fans the rest so no gap is left.
    /// </summary>
    public void DeletCardItem(CardItem item)
    {
        CardItemList.Remove(item);
        Destroy(item.gameObject);
        SortCardItem();
    }
}
