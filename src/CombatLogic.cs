/*
 * Resolves card plays in a battle and keeps the state of scene buffs, as a Unity component reached
 * through a static instance. A card play enters at GoTolRound_xuanze, which stores the card in
 * HandCard and runs its QuanFa combo logic. A card with no target then applies its effect at once;
 * any other card starts the AnalysisCard coroutine against the last monster. AnalysisCard fills
 * DamageList and DamageNubList and then, after a delay, hands them to BattelManager. Buff strings
 * of the form "code,value" pass through AddBuff_1, which applies a few codes at once, hooks tick
 * callbacks and refreshes card or icon displays. Scene buffs set flags and subscribe handlers to
 * SceneBuffEvent fields, which the Trig_ methods fire and AllClearData empties again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Reached through getInstance, which returns null until Awake has run on some instance.
/// </summary>
public class CombatLogic : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback type used by all five scene buff events below.
    /// </summary>
    public delegate void SceneBuffEvent();

    /// <summary>
    /// Assigned in Awake, so if several instances wake, the last one replaces the others.
    /// </summary>
    private static CombatLogic instance;

    private List<BattelCard> HandCardList = new List<BattelCard>();
    /// <summary>
    /// Damage of each queued hit, added by CalculateDamageByCard; the whole list is passed to
    /// BattelManager.ReduceBlood_One.
    /// </summary>
    private List<int> DamageList = new List<int>();
    /// <summary>
    /// Hit count for each queued card. AnalysisCard reads only the first entry to choose between
    /// one hit and a staggered series.
    /// </summary>
    private List<int> DamageNubList = new List<int>();
    /// <summary>
    /// The card being resolved. GoTolRound_xuanze sets it, and every later damage and buff step
    /// reads it, so it must be set before AnalysisCard runs.
    /// </summary>
    private BattelCard HandCard;

    /// <summary>
    /// While true, every QuanFa card triggers its combo bonus. Set by Skill_1_Open and cleared by
    /// BuffEvent_ClearSkill when the wudaotongshen buff ticks.
    /// </summary>
    private bool skill_1 = false;

    /// <summary>
    /// Previous QuanFa card, compared against the current one by CheckName. A card without QuanFa
    /// or a call to MiJiToNull sets it back to null.
    /// </summary>
    private BattelCard oldmiji;
    /// <summary>
    /// True when the current QuanFa card triggered its bonus; TriggerMiji_2 marks the doubled case.
    /// </summary>
    private bool IsTriggerMiji = false;
    private bool TriggerMiji_2 = false;
    /// <summary>
    /// Extra damage that AnalysisCard adds to the card's base values. It is 0 whenever the bonus
    /// did not trigger.
    /// </summary>
    private int miji_jiashang = 0;

    /// <summary>
    /// Set when predicted damage reaches the last monster's HP plus armor; ToEnd clears it together
    /// with getprop.
    /// </summary>
    private bool isdead;
    private bool getprop;

    /// <summary>
    /// Scene buff flags read by AddPairedDebuff to add a second, paired debuff.
    /// </summary>
    private bool leishenfan;
    private bool fengshenfan;

    #region 商场内buff

    /// <summary>
    /// Card counter for hundunzhanti; it cycles 0, 1 and back to 0 when the energy reward fires.
    /// </summary>
    private int hundunzhanti_Value = 0;
    private bool hundunzhanti = false;
    /// <summary>
    /// Display item found by name in AnalysisSceenBuff_Scene; it shows the counter through SetTime.
    /// </summary>
    private SceneBuffItem hundunzhanti_item;
    private bool shixuezhanti = false;
    private bool wushangdaoti = false;
    private int wushangdaoti_value = 0;
    private SceneBuffItem wushangdaoti_item;
    /// <summary>
    /// True from the moment wushangdaoti sets card costs to zero until the next Get_wushangdaoti
    /// call restores them.
    /// </summary>
    private bool isactive = false;

    private bool xiuluozhitong = false;
    private bool zijimotong = false;
    private bool xianwangjiejing = false;
    private bool xunbaoshu = false;
    private bool xunlongchi = false;
    private bool fogusheli = false;
    private bool qinglianqi = false;

    /// <summary>
    /// End-of-card counters for linglongta, shuishejiguan and baigufan, which reward at 6, 8 and 10
    /// respectively.
    /// </summary>
    private int linglongta_value = 0;
    private SceneBuffItem linglongta_item;

    private int shuishejiguan_value = 0;
    private SceneBuffItem shuishejiguan_item;

    private int baigufan_value = 0;
    private SceneBuffItem baigufan_item;

    private bool baihuxuemai = false;
    private bool wuxuetongshen = false;
    #endregion

    #region 事件

    /// <summary>
    /// AnalysisSceenBuff_Scene assigns null before it subscribes, so applying jimietulu more than
    /// once still leaves a single handler here.
    /// </summary>
    public SceneBuffEvent Event_jimietulu;

    /// <summary>
    /// Fired through Trig_startround; no handler in this class subscribes to it.
    /// </summary>
    public SceneBuffEvent Event_startround;

    /// <summary>
    /// Fired through Trig_endround; holds the dixuanyuanjing and xianwusuipian handlers.
    /// </summary>
    public SceneBuffEvent Event_endround;

    /// <summary>
    /// Fired through Trig_endcard; holds the per-card counters and xuanduxiesuo.
    /// </summary>
    public SceneBuffEvent Event_endcard;

    /// <summary>
    /// Fired through Trig_endbattel; holds tiandibaoshu.
    /// </summary>
    public SceneBuffEvent Event_endbattel;
    #endregion

    public static CombatLogic getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public BattelCard GetHandCard()
    {
        return HandCard;
    }

    public void HandCardToNull()
    {
        HandCard = null;
    }

    /// <summary>
    /// Always calls EndRoundBtnIsTrue. It starts the attack only when there is a target and the
    /// hero's HP is above zero, using the float returned by PlayOneAttack as the delay before hits
    /// land.
    /// </summary>
    public void GoTolRound_heromove(Monster mn)
    {
        BattelManager.getInstance().EndRoundBtnIsTrue();
        if (mn != null && BattelManager.getInstance().GetHero().GetHP() > 0)
        {
            StartCoroutine(AnalysisCard(BattelManager.getInstance().GetHero().PlayOneAttack(), mn));
        }
    }

    /// <summary>
    /// NowLimit 0 selects OrdinaryBuff and any other value selects UpgradeBuff. The chosen string
    /// must have the form "code,value".
    /// </summary>
    private void AddBuff(BattelCard HandCard, Hero hero)
    {
        if (HandCard.NowLimit == 0)
        {
            string[] OrdinaryBuffArray = HandCard.OrdinaryBuff.Split(',');
            AddBuff_1(OrdinaryBuffArray, hero);
        }
        else
        {
            string[] UpgradeBuffArray = HandCard.UpgradeBuff.Split(',');
            AddBuff_1(UpgradeBuffArray, hero);
        }
    }

    /// <summary>
    /// sArray[0] is the buff code and sArray[1] its count. SpecialBuff gets the first chance; a
    /// code it handles never becomes a BattelBuff. An array of one element is otherwise ignored.
    /// isfromhero is passed to GetBattelBuffByCode and picks which display is refreshed. With
    /// nodebuff false, a BiXie buff on the model absorbs the new buff.
    /// </summary>
    public void AddBuff_1(string[] sArray, BasicAttribute model,bool isfromhero = true, bool nodebuff = true)
    {
        if (!SpecialBuff(sArray, model))
        {
            if (sArray.Length > 1)
            {
                // The tick handlers below are attached to this fetched buff, so each of the six
                // codes listed runs its effect through this class every time it ticks.
                BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode(sArray[0], isfromhero);
                if (sArray[0] == "HuiFu")
                {
                    _buff.tickEvent += BuffEvent_AddHP;
                }
                if (sArray[0] == "HuoLi")
                {
                    _buff.tickEvent += BuffEvent_AddEnergy;
                }
                if (sArray[0] == "eyunzuzhou")
                {
                    _buff.tickEvent += BuffEvent_ReduceHp;
                }
                if (sArray[0] == "zulongxuemai")
                {
                    _buff.tickEvent += BuffEvent_AddLiliang;
                }
                if (sArray[0] == "JiZhi")
                {
                    _buff.tickEvent += BuffEvent_AddCard;
                }
                if (sArray[0] == "ZheFu")
                {
                    _buff.tickEvent += BuffEvent_AddArmor;
                }
                bool _isadd = true;
                // A buff code containing eyunzuzhou ignores BiXie. For any other code, one BiXie
                // is removed and this one buff is dropped, so each BiXie blocks exactly one
                // debuff.
                if (!nodebuff&&!sArray[0].Contains("eyunzuzhou"))
                {
                    BattelBuffItem _bb = model.GetBuff("BiXie");
                    if (_bb != null)
                    {
                        model.ClearBattelBuffItem(_bb);
                        _isadd = false;
                    }
                }
                if (_isadd)
                {
                    // The count goes through int.Parse, so a non-numeric count throws here, while
                    // SpecialBuff turns one into 0 through GetInt.
                    model.AddBattelBuff(_buff, int.Parse(sArray[1]));
                    // The same codes send the refresh to ShowIcon or to ChangeALLAttackCard
                    // depending on isfromhero, and ShenSheng and TaXu only cause a refresh when
                    // isfromhero is true.
                    if (!isfromhero)
                    {
                        if (sArray[0] == "AddHarm_Attacker" || sArray[0] == "ReduceHarm_Attacker" || sArray[0] == "Liliang")
                        {
                            PanelManager.getInstance().ShowIcon();
                        }
                        if (sArray[0] == "ReduceHarm_Defender" || sArray[0] == "AddHarm_Defender")
                        {
                            CardManager.getInstance().ChangeALLAttackCard();
                        }
                    }
                    else
                    {
                        if (sArray[0] == "Liliang" || sArray[0] == "AddHarm_Attacker" || sArray[0] == "ReduceHarm_Attacker" || sArray[0] == "ShenSheng")
                        {
                            CardManager.getInstance().ChangeALLAttackCard();
                        }
                        if (sArray[0] == "ReduceHarm_Defender" || sArray[0] == "AddHarm_Defender" || sArray[0] == "TaXu")
                        {
                            PanelManager.getInstance().ShowIcon();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Five codes take effect at once instead of becoming buffs, and true is returned when one of
    /// them matched. Values pass through GetInt, so a bad number acts as 0. ChouPai and JiaNeng run
    /// as coroutines on this component and may finish later. JianXue always hits the hero, whatever
    /// model is passed.
    /// </summary>
    private bool SpecialBuff(string[] buff, BasicAttribute model)
    {
        if (buff[0] == "ChouPai")
        {
            StartCoroutine(CardManager.getInstance().DrawCard(true, GetInt(buff[1])));
            return true;
        }
        if (buff[0] == "JiaNeng")
        {
            StartCoroutine(CardManager.getInstance().AddEnegy(GetInt(buff[1])));
            return true;
        }
        if (buff[0] == "JianXue")
        {
            BattelManager.getInstance().HeroReduceBlood_zhenshi(GetInt(buff[1]));
            return true;
        }
        if (buff[0] == "JiaXue")
        {
            BattelManager.getInstance().AddBlood_One(model, GetInt(buff[1]));
            return true;
        }
        if (buff[0] == "HuJia")
        {
            model.AddArmor(GetInt(buff[1]));
            return true;
        }

        return false;
    }

    public bool IsOpenSkill()
    {
        return skill_1;
    }

    /// <summary>
    /// Breaks the combo chain, so the next QuanFa card gets no bonus unless skill_1 is set.
    /// </summary>
    public void MiJiToNull()
    {
        if (oldmiji != null)
        {
            oldmiji = null;
        }

    }
    /// <summary>
    /// Any parse failure, including null, empty, non-numeric or out-of-range text, yields 0 instead
    /// of an exception.
    /// </summary>
    private int GetInt(string nub)
    {
        try
        {
            return int.Parse(nub);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Adds the wudaotongshen buff with count 1; when it ticks, BuffEvent_ClearSkill turns skill_1
    /// off again.
    /// </summary>
    public void Skill_1_Open()
    {
        skill_1 = true;
        BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("wudaotongshen", true);
        _buff.tickEvent += BuffEvent_ClearSkill;
        BattelManager.getInstance().GetHero().AddBattelBuff(_buff, 1);
        CardManager.getInstance().CardShowShanshuo();
    }

    /// <summary>
    /// Compares the two card codes with their last character removed. Same prefix with the new
    /// digit one higher returns 2, any other same prefix returns 1, and a different prefix returns
    /// 0. For example, "ab1" then "ab2" gives 2, and "ab1" then "ab3" gives 1. This needs oldmiji
    /// to be non-null, and when the prefixes match the last characters must be digits or int.Parse
    /// throws.
    /// </summary>
    private int CheckName(BattelCard HandCard)
    {
        string _first = oldmiji.CardCode.Substring(0, oldmiji.CardCode.Length - 1);
        string _second = HandCard.CardCode.Substring(0, HandCard.CardCode.Length - 1);
        if (_first == _second)
        {
            int _i = int.Parse(oldmiji.CardCode.Substring(oldmiji.CardCode.Length - 1, 1));
            int _j = int.Parse(HandCard.CardCode.Substring(HandCard.CardCode.Length - 1, 1));
            if (_i + 1 == _j)
            {
                Debug.Log("触发双倍连招效果（" + oldmiji.CardName + "）连（" + HandCard.CardName + "）");
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Computes the combo bonus, applies the card's own QuanFa effect, and records this card as the
    /// new oldmiji. The bonus is the extra damage for JiaShang, or an immediate hero buff for any
    /// other QuanFaType.
    /// </summary>
    private void AnalysisQuanFa(Hero hero,BattelCard HandCard)
    {
        int _combo = 0;
        if (oldmiji != null)
        {
            _combo = CheckName(HandCard);
        }
        // The open skill triggers the combo bonus even with no matching previous card. In that
        // case _combo is 0, so the bonus is never doubled.
        if (skill_1 || _combo != 0)
        {
            IsTriggerMiji = true;
            if (_combo == 2)
            {
                TriggerMiji_2 = true;
            }
            else
            {
                TriggerMiji_2 = false;
            }
        }
        else
        {
            TriggerMiji_2 = false;
            IsTriggerMiji = false;
        }
        if (IsTriggerMiji)
        {
            // With JiaShang, the bonus becomes extra damage for AnalysisCard instead of a buff,
            // doubled on a chain. For example, an upgrade value of 3 on a doubled chain makes
            // miji_jiashang 6.
            if (HandCard.QuanFa.QuanFaType == "JiaShang")
            {
                if (HandCard.NowLimit == 0)
                {
                    miji_jiashang = HandCard.QuanFa.QuanFaOrdinaryValue;
                }
                else
                {
                    miji_jiashang = HandCard.QuanFa.QuanFaUpgradeValue;
                }
                if (TriggerMiji_2)
                {
                    miji_jiashang *= 2;
                }
            }
            else
            {
                // For a non-damage bonus the value is doubled on a chain: QuanFaOrdinaryValue 2
                // becomes the buff "type,4" on the hero.
                int _multiplier = 1;
                if (TriggerMiji_2)
                {
                    _multiplier = _multiplier * 2;
                }
                if (HandCard.NowLimit == 0)
                {
                    string[] _buff = { HandCard.QuanFa.QuanFaType, (HandCard.QuanFa.QuanFaOrdinaryValue * _multiplier).ToString() };
                    AddBuff_1(_buff, hero);
                }
                else
                {
                    string[] _buff = { HandCard.QuanFa.QuanFaType, (HandCard.QuanFa.QuanFaUpgradeValue * _multiplier).ToString() };
                    AddBuff_1(_buff, hero);
                }
            }
        }
        else
        {
            miji_jiashang = 0;
        }

        // These three Zhuti codes match SpecialBuff, so the card's own value is applied at once as
        // armor, energy or draws.
        if (HandCard.QuanFa.Zhuti == "HuJia" || HandCard.QuanFa.Zhuti == "JiaNeng" || HandCard.QuanFa.Zhuti == "ChouPai")
        {
            if (HandCard.NowLimit == 0)
            {
                string[] _buff = { HandCard.QuanFa.Zhuti, HandCard.OrdinaryValue.ToString() };
                AddBuff_1(_buff, hero);
            }
            else
            {
                string[] _buff = { HandCard.QuanFa.Zhuti, HandCard.UpgradeValue.ToString() };
                AddBuff_1(_buff, hero);
            }
        }
        if (HandCard.QuanFa.Zhuti == "DanShang" || HandCard.QuanFa.Zhuti == "DanShang_QuanNeng" || HandCard.QuanFa.Zhuti == "QunShang" || HandCard.QuanFa.Zhuti == "QunShang_QuanNeng")
        {
            // StartCoroutine runs AnalysisCard up to its first yield right away, so the damage is
            // computed now, using the miji_jiashang set above.
            GoTolRound_heromove(BattelManager.getInstance().GetLastMonster());
        }

        // Buffs whose first code is AddHarm_Defender or ReduceHarm_Attacker are left for
        // AddBuffToMonster in AnalysisCard; all other buffs go to the hero here. The test reads
        // OrdinaryBuff even when the upgraded buff is the one applied.
        if (HandCard.OrdinaryBuff.Length > 0)
        {
            string[] _types = HandCard.OrdinaryBuff.Split(',');
            if (_types[0] != "AddHarm_Defender" && _types[0] != "ReduceHarm_Attacker")
            {
                if (HandCard.NowLimit == 0)
                {
                    AddBuff_1(_types, hero);
                }
                else
                {
                    string[] _types2 = HandCard.UpgradeBuff.Split(',');
                    AddBuff_1(_types2, hero);
                }
            }
        }
        // Because oldmiji is now non-null, GoTolRound_xuanze skips its direct-effect block for
        // every QuanFa card.
        oldmiji = HandCard;
    }

    /// <summary>
    /// Entry point for playing a card. A QuanFa card is fully handled by AnalysisQuanFa. Any other
    /// card clears the combo chain and then either applies its effect by CardCode or, if it has a
    /// target, attacks the last monster.
    /// </summary>
    public void GoTolRound_xuanze(CardItem card)
    {
        Hero hero = BattelManager.getInstance().GetHero();
        HandCard = card.GetInformation();
        if (card.GetInformation().QuanFa != null)
        {
            AnalysisQuanFa(hero, HandCard);
        }
        else
        {
            oldmiji = null;
        }
        // Only reached by cards without QuanFa, since AnalysisQuanFa always leaves oldmiji set.
        if (oldmiji == null)
        {
            if (HandCard.CardTarget == CardTarget.Not)
            {
                if (HandCard.CardCode == "Defense" || HandCard.CardCode == "AddForce" || HandCard.CardCode == "DrawCards" || HandCard.CardCode == "duanjinshen" || HandCard.CardCode == "taxiantulu" || HandCard.CardCode == "wulingxianfa")
                {
                    AddBuff(HandCard,hero);
                }
                if (HandCard.CardCode == "jinshenjue")
                {
                    AddBuff(HandCard, hero);
                    if (HandCard.NowLimit == 0)
                    {
                        hero.AddArmor(HandCard.OrdinaryValue);
                    }
                    else
                    {
                        hero.AddArmor(HandCard.UpgradeValue);
                    }
                }
                if (HandCard.CardCode == "niepanjue")
                {
                    if (HandCard.NowLimit == 0)
                    {
                        // niepanjue trades true HP for energy: 2 HP when not upgraded and 4 HP
                        // when upgraded.
                        StartCoroutine(CardManager.getInstance().AddEnegy(HandCard.OrdinaryValue));
                        BattelManager.getInstance().HeroReduceBlood_zhenshi(2);
                    }
                    else
                    {
                        StartCoroutine(CardManager.getInstance().AddEnegy(HandCard.UpgradeValue));
                        BattelManager.getInstance().HeroReduceBlood_zhenshi(4);
                    }
                }
                if (HandCard.CardCode == "chengtianjingyin")
                {
                    // Each buff is added with count 1, and each has a tick handler that gives
                    // energy or draws cards.
                    BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("HuoLi", true);
                    _buff.tickEvent += BuffEvent_AddEnergy;
                    BattelBuff _buff1 = GlobalDic.getInstance().GetBattelBuffByCode("JiZhi", true);
                    _buff1.tickEvent += BuffEvent_AddCard;
                    hero.AddBattelBuff(_buff, 1);
                    hero.AddBattelBuff(_buff1, 1);
                }
                if (HandCard.CardCode == "chengtianjingyang")
                {
                    StartCoroutine(CardManager.getInstance().AddEnegy(1));
                    StartCoroutine(CardManager.getInstance().DrawCard(true, 1));
                }
                if (HandCard.CardCode == "wanxiangbaodian")
                {
                    CardManager.getInstance().BattleCardUpgrade();
                }
                if (HandCard.CardCode == "xianxianyin")
                {
                    BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("xianxianyin", true);
                    hero.AddBattelBuff(_buff, 1);
                    CardManager.getInstance().BattleCardChangeEnergy();
                }
                if (HandCard.CardCode == "juexianyin")
                {
                    StartCoroutine(CardManager.getInstance().DrawCard(true, 3, true));
                }
                // Creates one random card: first a group whose codes start at 101, 111 or 121,
                // then an offset from RandomRange(0, 6). Its energy cost drops by one unless it is
                // 0 or 250. AddNowLevel's result goes to InitCardItem in a one-card list.
                if (HandCard.CardCode == "wangdi")
                {
                    List<BattelCard> _card = new List<BattelCard>();
                    BattelCard _battelcard = new BattelCard();
                    int _value = RandomManager.getInstance().RandomRange(0, 3);
                    if (_value == 0)
                    {
                        int _code = 101 + RandomManager.getInstance().RandomRange(0, 6);
                        _battelcard = GlobalDic.getInstance().GetBattelCardByCode(_code);
                    }
                    if (_value == 1)
                    {
                        int _code = 111 + RandomManager.getInstance().RandomRange(0, 6);
                        _battelcard = GlobalDic.getInstance().GetBattelCardByCode(_code);
                    }
                    if (_value == 2)
                    {
                        int _code = 121 + RandomManager.getInstance().RandomRange(0, 6);
                        _battelcard = GlobalDic.getInstance().GetBattelCardByCode(_code);
                    }
                    if (_battelcard.Energy > 0 && _battelcard.Energy != 250)
                    {
                        _battelcard.Energy--;
                    }
                    _card.Add(_battelcard.AddNowLevel());
                    CardManager.getInstance().InitCardItem(_card);
                }
            }
            else
            {
                GoTolRound_heromove(BattelManager.getInstance().GetLastMonster());
            }
        }
    }

    /// <summary>
    /// Tick handlers attached in AddBuff_1 and elsewhere; nub is the value the ticking buff passes.
    /// </summary>
    void BuffEvent_ClearSkill(int nub)
    {
        skill_1 = false;
    }

    void BuffEvent_AddEnergy(int nub)
    {
        StartCoroutine(CardManager.getInstance().AddEnegy(nub));
    }

    void BuffEvent_AddCard(int nub)
    {
        StartCoroutine(CardManager.getInstance().DrawCard(true, nub));
    }

    void BuffEvent_AddHP(int nub)
    {
        // Heals the first monster in GetAllMonster by nub.
        BattelManager.getInstance().AddBlood_One(BattelManager.getInstance().GetAllMonster()[0], nub);
    }

    void BuffEvent_AddLiliang(int nub)
    {
        // Uses a fixed "Liliang,3" whatever nub is. isfromhero is false, so AddBuff_1 picks the
        // monster-side display refresh.
        string[] _buff = { "Liliang", "3" };
        AddBuff_1(_buff, BattelManager.getInstance().GetAllMonster()[0],false);
    }

    void BuffEvent_ReduceHp(int nub)
    {
        BattelManager.getInstance().HeroReduceBlood_zhenshi(nub);
    }

    void BuffEvent_AddArmor(int nub)
    {
        BattelManager.getInstance().GetHero().AddArmor(nub);
    }

    /// <summary>
    /// Delays index times 0.2 seconds, so hits 1, 2 and 3 land at 0.2, 0.4 and 0.6 seconds. Each
    /// hit passes 0 and the shared DamageList to ReduceBlood_One on the last monster.
    /// </summary>
    public IEnumerator JianXieAttack(int index, Monster target)
    {
        yield return new WaitForSeconds(index * 0.2f);
        StartCoroutine(BattelManager.getInstance().ReduceBlood_One(BattelManager.getInstance().GetLastMonster(), 0, DamageList));
    }

    /// <summary>
    /// Clears both battle-end flags.
    /// </summary>
    public void ToEnd()
    {
        isdead = false;
        getprop = false;
    }

    public bool MonsterIsDead()
    {
        return isdead;
    }

    public bool isshengli()
    {
        return getprop;
    }

    public void GetProp()
    {
        getprop = true;
    }

    /// <summary>
    /// Marks the monster dead before calling its death routine, so MonsterIsDead is already true
    /// while that routine runs.
    /// </summary>
    public void MonsterTodea()
    {
        isdead = true;
        BattelManager.getInstance().GetLastMonster().MonsterTodeal();
    }

    /// <summary>
    /// Predicts death before any hit is applied. With HP 10 and armor 5, a value of 15 kills and 14
    /// does not.
    /// </summary>
    public void IsDaed(int value)
    {
        if (BattelManager.getInstance().GetLastMonster().GetHP() + BattelManager.getInstance().GetLastMonster().GetArmor() > value)
        {
            isdead = false;
        }
        else
        {
            MonsterTodea();
        }
    }

    /// <summary>
    /// Works out damage and queues it. DamageList holds the value of each hit, and DamageNubList
    /// holds the hit count for this card. For "DanShang_QuanNeng" and "QunShang_QuanNeng" the hit
    /// count is the energy card count, plus one when upgraded.
    /// </summary>
    private void CalculateDamageByCard(Monster target,int grade_0, int grade_1)
    {
        // Example of the multi-hit case: three energy cards on an upgraded card give four hits,
        // each computed separately by ComputationalHarmValue.
        bool _is = false;
        int _energy = 0;
        if (HandCard.QuanFa != null && (HandCard.QuanFa.Zhuti == "DanShang_QuanNeng" || HandCard.QuanFa.Zhuti == "QunShang_QuanNeng"))
        {
            _energy = CardManager.getInstance().GetAllEnergyCard();
            if (HandCard.NowLimit == 1)
            {
                _energy++;
            }
            _is = true;
        }

        int _alldamagealue = 0;
        int _damageValue = 0;
        if (_is)
        {
            for (int i = 0; i < _energy; i++)
            {
                if (HandCard.NowLimit == 0)
                {
                    _damageValue = BattelManager.getInstance().ComputationalHarmValue(BattelManager.getInstance().GetHero(), target, grade_0);
                }
                else
                {
                    _damageValue = BattelManager.getInstance().ComputationalHarmValue(BattelManager.getInstance().GetHero(), target, grade_1);
                }
                _alldamagealue += _damageValue;
                DamageList.Add(_damageValue);
            }
            // With no energy cards, a placeholder 0 is added to DamageList while DamageNubList
            // records 0 hits.
            if (_energy == 0)
            {
                DamageList.Add(0);
            }
            DamageNubList.Add(_energy);
            Debug.Log("合计伤害：" + _alldamagealue + "，Damage数量：" + DamageList.Count);
            // The death prediction uses the sum of all hits, not any single hit.
            IsDaed(_alldamagealue);
        }
        else
        {
            if (HandCard.NowLimit == 0)
            {
                _damageValue = BattelManager.getInstance().ComputationalHarmValue(BattelManager.getInstance().GetHero(), target, grade_0);
            }
            else
            {
                _damageValue = BattelManager.getInstance().ComputationalHarmValue(BattelManager.getInstance().GetHero(), target, grade_1);
            }
            IsDaed(_damageValue);
            DamageList.Add(_damageValue);
            DamageNubList.Add(1);
        }
    }

    //实际触发卡牌效果
    public IEnumerator AnalysisCard(float time, Monster target)
    {
        // For QuanFa cards both base values include miji_jiashang. Only the monster-side debuffs
        // skipped by AnalysisQuanFa are applied here.
        if (HandCard.QuanFa != null)
        {
            CalculateDamageByCard(target, HandCard.OrdinaryValue + miji_jiashang, HandCard.UpgradeValue + miji_jiashang);
            if (HandCard.OrdinaryBuff.Length > 0)
            {
                string[] _types = HandCard.OrdinaryBuff.Split(',');
                if (_types[0] == "AddHarm_Defender" || _types[0] == "ReduceHarm_Attacker")
                {
                    AddBuffToMonster(target);
                }
            }
        }
        else
        {
            if (HandCard.CardCode == "shenglongyaoshu")
            {
                // shenglongyaoshu takes its base damage from GetBattelPaiku, whether or not it is
                // upgraded.
                CalculateDamageByCard(target, CardManager.getInstance().GetBattelPaiku(), CardManager.getInstance().GetBattelPaiku());
            }
            else
            {
                CalculateDamageByCard(target, HandCard.OrdinaryValue, HandCard.UpgradeValue);
            }
            if (HandCard.CardCode == "Canglongjin")
            {
                if (HandCard.NowLimit == 0)
                {
                    BattelManager.getInstance().GetHero().AddArmor(HandCard.OrdinaryValue);
                }
                else
                {
                    BattelManager.getInstance().GetHero().AddArmor(HandCard.UpgradeValue);
                }
            }
            if (HandCard.CardCode == "huitianzhang")
            {
                AddBuff(HandCard, BattelManager.getInstance().GetHero());
            }
            if (HandCard.CardCode == "kuishuijue" || HandCard.CardCode == "jimojue" || HandCard.CardCode == "HeavyBlow")
            {
                AddBuffToMonster(target);
            }
        }
        // Damage numbers and buffs are already applied; this wait only delays the visible hits by
        // the time from PlayOneAttack.
        yield return new WaitForSeconds(time);
        try
        {
            // A count of 1 makes one ReduceBlood_One call and removes only that entry. Any other
            // count schedules that many staggered JianXieAttack calls and clears every count, so a
            // count of 0 lands no hit. An empty DamageNubList throws on indexing, and the catch
            // clears it.
            if (DamageNubList[0] == 1)
            {
                StartCoroutine(BattelManager.getInstance().ReduceBlood_One(BattelManager.getInstance().GetLastMonster(), 0, DamageList));
                DamageNubList.RemoveAt(0);
            }
            else
            {
                for (int i = 0; i < DamageNubList[0]; i++)
                {
                    StartCoroutine(JianXieAttack(i + 1, target));
                }
                DamageNubList.Clear();
            }
        }
        catch (Exception)
        {
            DamageNubList.Clear();
            DamageNubList.Clear();
        }
    }

    /// <summary>
    /// leishenfan pairs each AddHarm_Defender with a ReduceHarm_Attacker of the same value, and
    /// fengshenfan does the reverse.
    /// </summary>
    private void AddPairedDebuff(string type, Monster target, int value)
    {
        if (leishenfan && type == "AddHarm_Defender")
        {
            BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("ReduceHarm_Attacker", true);
            target.AddBattelBuff(_buff, value);
        }
        if (fengshenfan && type == "ReduceHarm_Attacker")
        {
            BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("AddHarm_Defender", true);
            target.AddBattelBuff(_buff, value);
        }
    }

    /// <summary>
    /// Applies the card's debuff to the monster unless the monster has BiXie. In that case one
    /// BiXie is removed and nothing is added. The value is doubled under baihuxuemai:
    /// "AddHarm_Defender,2" becomes 4, and with leishenfan a ReduceHarm_Attacker of 4 is added too.
    /// </summary>
    private void AddBuffToMonster(Monster target)
    {
        string[] _types = HandCard.OrdinaryBuff.Split(',');
        if (_types[0] == "AddHarm_Defender" || _types[0] == "ReduceHarm_Attacker")
        {
            BattelBuffItem bb = target.GetBuff("BiXie");
            if (bb != null)
            {
                target.ClearBattelBuffItem(bb);
            }
            else
            {
                int _addvalue = 0;
                string[] _debuff;
                if (HandCard.NowLimit == 0)
                {
                    _debuff = HandCard.OrdinaryBuff.Split(',');
                }
                else
                {
                    _debuff = HandCard.UpgradeBuff.Split(',');
                }
                _addvalue = int.Parse(_debuff[1]);
                if (baihuxuemai)
                {
                    _addvalue *= 2;
                }
                // The applied code comes from the level-specific string, while the pairing check
                // uses the first code of OrdinaryBuff.
                BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode(_debuff[0], true);
                target.AddBattelBuff(_buff, _addvalue);
                AddPairedDebuff(_types[0], target, _addvalue);
                CardManager.getInstance().ChangeALLAttackCard();
                PanelManager.getInstance().ShowIcon();
            }
        }
    }

    /// <summary>
    /// The buff string holds several entries separated by ';', each of the form "code,value". Every
    /// entry goes through AddBuff_1 as a hero buff.
    /// </summary>
    public void BattelStartAddBuff(Hero hero, SceneBuffItem item)
    {
        string[] _value = item.GetData().OrdinaryBuff.Split(';');
        for (int i = 0; i < _value.Length; i++)
        {
            string[] _v = _value[i].Split(',');
            AddBuff_1(_v, hero);
        }
    }

    /// <summary>
    /// Applies start-of-battle buffs for the listed scene buff codes, and any other code is
    /// skipped. jingangchu applies only while IsHaveHalfHP(40) is false.
    /// </summary>
    public void AnalysisSceenBuff_Battel(List<SceneBuffItem> BaseBuffList, Hero hero, List<Monster> MonsterList)
    {
        for (int i = 0; i < BaseBuffList.Count; i++)
        {
            if (BaseBuffList[i].GetData().BuffCode == "ruishouxuemai")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "modijinshu")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "jingangchu" && !HeadPanelManager.getInstance().IsHaveHalfHP(40))
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "xinghuangjian")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "modiyiwu")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "xiangmoquan")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "guidiyiqu")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "wuzhezhiqu")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "jinglianzhiqu")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "dadizhihuan")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
            if (BaseBuffList[i].GetData().BuffCode == "qingtengjia")
            {
                BattelStartAddBuff(hero, BaseBuffList[i]);
            }
        }
    }

    /// <summary>
    /// Applies a scene buff as it is gained. init true skips the four one-time grants of max HP and
    /// money; every other branch runs either way. Events are joined with +=, so applying the same
    /// buff twice subscribes its handler twice, except for jimietulu.
    /// </summary>
    public void AnalysisSceenBuff_Scene(SceneBuff item, bool init = false)
    {
        if (item.BuffCode == "qiyiguo"&&!init)
        {
            HeadPanelManager.getInstance().ChangeMaxHP(4);
        }
        if (item.BuffCode == "jinzhuan"&&!init)
        {
            HeadPanelManager.getInstance().AddMoney(300);
        }
        if (item.BuffCode == "shengmingzhufu"&&!init)
        {
            HeadPanelManager.getInstance().ChangeMaxHP(10);
        }
        if (item.BuffCode == "guidiyiqu" && !init)
        {
            HeadPanelManager.getInstance().ChangeMaxHP(-12);
        }
        if (item.BuffCode == "tiandibaoce")
        {
            CardManager.getInstance().AddDrawCard(1);
        }
        if (item.BuffCode == "xinghuangjian")
        {
            CardManager.getInstance().AddDrawCard(1);
        }
        if (item.BuffCode == "modiyiwu")
        {
            CardManager.getInstance().AddEnergy(1);
        }
        if (item.BuffCode == "modijinshu")
        {
            CardManager.getInstance().AddEnergy(1);
        }
        if (item.BuffCode == "mingzhenjianghu")
        {
            CityEventPanel.getInstance().GoToDiscount();
        }
        if (item.BuffCode == "leishenfan")
        {
            leishenfan = true;
        }
        if (item.BuffCode == "fengshenfan")
        {
            fengshenfan = true;
        }
        if (item.BuffCode == "jimietulu")
        {
            Event_jimietulu = null;
            Event_jimietulu += jimietulu;
        }
        if (item.BuffCode == "jimiebaozhu")
        {
            GlobalDic.getInstance().AddBuffLevel("AddHarm_Defender");
        }
        if (item.BuffCode == "guidiyinxi")
        {
            GlobalDic.getInstance().AddBuffLevel("Liliang");
        }
        if (item.BuffCode == "tiandibaoshu")
        {
            Event_endbattel += tiandibaoshu;
        }
        if (item.BuffCode == "fogusheli")
        {
            fogusheli = true;
        }
        // zijimotong and xiuluozhitong exclude each other; gaining one clears the other.
        if (item.BuffCode == "zijimotong")
        {
            zijimotong = true;
            xiuluozhitong = false;
        }
        if (item.BuffCode == "xiuluozhitong")
        {
            xiuluozhitong = true;
            zijimotong = false;
        }
        if (item.BuffCode == "dixuanyuanjing")
        {
            Event_endround += dixuanyuanjing;
        }
        if (item.BuffCode == "xianwusuipian")
        {
            Event_endround += xianwusuipian;
        }
        if (item.BuffCode == "xuanduxiesuo")
        {
            Event_endcard += xuanduxiesuo;
        }
        if (item.BuffCode == "baigufan")
        {
            // The display item is looked up by the buff's name so the counter can show progress
            // through SetTime.
            baigufan_item = HeadPanelManager.getInstance().IsHaveSameSceneBuff(item.BuffName);
            Event_endcard += baigufan;
        }
        if (item.BuffCode == "shuishejiguan")
        {
            shuishejiguan_item = HeadPanelManager.getInstance().IsHaveSameSceneBuff(item.BuffName);
            Event_endcard += shuishejiguan;
        }
        if (item.BuffCode == "linglongta")
        {
            linglongta_item = HeadPanelManager.getInstance().IsHaveSameSceneBuff(item.BuffName);
            Event_endcard += linglongta;
        }
        if (item.BuffCode == "qinglianqi")
        {
            qinglianqi = true;
        }
        if (item.BuffCode == "xianrenjuangu")
        {
            MainEventPanel.getInstance().HideGuaiwu();
        }
        if (item.BuffCode == "xunbaoshu")
        {
            xunbaoshu = true;
        }
        if (item.BuffCode == "xunlongchi")
        {
            xunlongchi = true;
        }
        if (item.BuffCode == "xianwangjiejing")
        {
            xianwangjiejing = true;
        }

        if (item.BuffCode == "baihuxuemai")
        {
            // HideOter runs first, so at most one of these five flags is set at a time.
            HideOter();
            baihuxuemai = true;
        }

        if (item.BuffCode == "wuxuetongshen")
        {
            HideOter();
            wuxuetongshen = true;
        }

        if (item.BuffCode == "hundunzhanti")
        {
            HideOter();
            hundunzhanti_Value = 0;
            hundunzhanti_item = HeadPanelManager.getInstance().IsHaveSameSceneBuff(item.BuffName);
            hundunzhanti = true;
        }

        if (item.BuffCode == "shixuezhanti")
        {
            HideOter();
            shixuezhanti = true;
        }

        if (item.BuffCode == "wushangdaoti")
        {
            HideOter();
            wushangdaoti_value = 0;
            wushangdaoti_item = HeadPanelManager.getInstance().IsHaveSameSceneBuff(item.BuffName);
            wushangdaoti = true;
        }
    }

    /// <summary>
    /// Drops every event subscription, then clears all scene buff flags and counters.
    /// </summary>
    public void AllClearData() {
        InitEvent();
        HideOter();
        ClearActiveScenebuff();
        InitSceneBuffValue();
    }

    public void HideOter()
    {
        baihuxuemai = false;
        wuxuetongshen = false;
        hundunzhanti = false;
        shixuezhanti = false;
        wushangdaoti = false;
    }

    public bool Get_wuxuetongshen()
    {
        return wuxuetongshen;
    }

    /// <summary>
    /// Gives 1 energy on every second call and shows the counter afterwards: the first call shows
    /// 1, the second gives energy and shows 0.
    /// </summary>
    public void hundunzhanti_event() {
        if (hundunzhanti) {
            hundunzhanti_Value++;
            if (hundunzhanti_Value==2)
            {
                hundunzhanti_Value = 0;
                StartCoroutine(CardManager.getInstance().AddEnegy(1));
            }
            hundunzhanti_item.SetTime(hundunzhanti_Value);
        }
    }

    public bool Get_shixuezhanti()
    {
        return shixuezhanti;
    }

    /// <summary>
    /// On the sixth call the counter resets and card costs drop to zero through CardToZero. The
    /// next call restores them before it counts, so calls 1 to 5 show 1 to 5, call 6 shows 0, and
    /// call 7 restores costs and shows 1.
    /// </summary>
    public void Get_wushangdaoti() {
        if (wushangdaoti) {
            if (isactive) {
                CardManager.getInstance().CardRestore();
                isactive = false;
            }
            wushangdaoti_value++;
            if (wushangdaoti_value>=6) {
                isactive = true;
                wushangdaoti_value = 0;
                CardManager.getInstance().CardToZero();
            }
            wushangdaoti_item.SetTime(wushangdaoti_value);
        }
    }

    public bool Is_xiuluozhitong()
    {
        return xiuluozhitong;
    }

    public bool Is_zijimotong()
    {
        return zijimotong;
    }

    public bool Get_xianwangjiejing()
    {
        return xianwangjiejing;
    }

    public bool Get_xunbaoshu()
    {
        return xunbaoshu;
    }

    public bool Get_xunlongchi()
    {
        return xunlongchi;
    }

    public bool Get_fogusheli()
    {
        return fogusheli;
    }

    /// <summary>
    /// Clears these six flags; the five exclusive flags are cleared by HideOter instead.
    /// </summary>
    void ClearActiveScenebuff()
    {
        xiuluozhitong = false;
        zijimotong = false;
        xianwangjiejing = false;
        xunbaoshu = false;
        xunlongchi = false;
        fogusheli = false;
    }

    /// <summary>
    /// Resets every scene buff counter and the wushangdaoti active state.
    /// </summary>
    public void InitSceneBuffValue()
    {
        isactive = false;
        wushangdaoti_value = 0;
        hundunzhanti_Value = 0;
        shuishejiguan_value = 0;
        linglongta_value = 0;
        baigufan_value = 0;
    }

    /// <summary>
    /// When qinglianqi is set, adds "ZheFu,3" to the hero; that buff gives armor on tick through
    /// BuffEvent_AddArmor.
    /// </summary>
    public void Get_qinglianqi()
    {
        if (qinglianqi)
        {
            string[] _type = { "ZheFu", "3" };
            getInstance().AddBuff_1(_type, BattelManager.getInstance().GetHero());
        }
    }

    /// <summary>
    /// Every sixth call gives 1 energy, then the counter starts over from 0.
    /// </summary>
    private void linglongta()
    {
        linglongta_value++;
        if (linglongta_value >= 6)
        {
            linglongta_value = 0;
            StartCoroutine(CardManager.getInstance().AddEnegy(1));
        }
        linglongta_item.SetTime(linglongta_value);
    }

    /// <summary>
    /// Every eighth call gives the hero one Liliang and refreshes the attack cards.
    /// </summary>
    private void shuishejiguan() {
        shuishejiguan_value++;
        if (shuishejiguan_value >= 8)
        {
            shuishejiguan_value = 0;
            BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("Liliang", true);
            BattelManager.getInstance().GetHero().AddBattelBuff(_buff, 1);
            CardManager.getInstance().ChangeALLAttackCard();
        }
        shuishejiguan_item.SetTime(shuishejiguan_value);
    }

    /// <summary>
    /// Every tenth call gives the hero one ShenSheng and refreshes the attack cards.
    /// </summary>
    private void baigufan() {
        baigufan_value++;
        if (baigufan_value>=10) {
            baigufan_value = 0;
            BattelBuff _buff = GlobalDic.getInstance().GetBattelBuffByCode("ShenSheng", true);
            BattelManager.getInstance().GetHero().AddBattelBuff(_buff, 1);
            CardManager.getInstance().ChangeALLAttackCard();
        }
        baigufan_item.SetTime(baigufan_value);
    }

    private void xuanduxiesuo() {
        BattelManager.getInstance().GetHero().AddArmor(1);
    }

    /// <summary>
    /// Gives armor equal to the number of card items CardManager currently reports.
    /// </summary>
    private void xianwusuipian() {
        BattelManager.getInstance().GetHero().AddArmor(CardManager.getInstance().GetCardItemListCount());
    }

    /// <summary>
    /// Deals 3 damage per card item, so 4 items deal 12. If the monster has TaXu the damage is 0.
    /// The death check runs before the hit is sent.
    /// </summary>
    private void dixuanyuanjing() {
        BattelBuffItem _buff = BattelManager.getInstance().GetLastMonster().GetBuff("TaXu");
        int _value = 0;
        if (_buff == null)
        {
            _value = CardManager.getInstance().GetCardItemListCount() * 3;
        }
        IsDaed(_value);
        StartCoroutine(BattelManager.getInstance().ReduceBlood_One(BattelManager.getInstance().GetLastMonster(), _value, null));
    }

    private void tiandibaoshu() {
        // Heals 15 percent of max HP, rounded half away from zero: max HP 50 gives 7.5 and heals
        // 8.
        int _value = Convert.ToInt32(Math.Round(HeadPanelManager.getInstance().GetMaxHP() * 0.15f, MidpointRounding.AwayFromZero));
        BattelManager.getInstance().AddBlood_One(BattelManager.getInstance().GetHero(), _value);
    }

    private void jimietulu() {
        BattelManager.getInstance().AddBlood_One(BattelManager.getInstance().GetHero(), 10);
    }
    /// <summary>
    /// Each Trig_ method invokes its event only when it has a subscriber.
    /// </summary>
    public void Trig_jimietulu()
    {
        if (Event_jimietulu != null)
        {
            Event_jimietulu();
        }
    }
    public void Trig_startround()
    {
        if (Event_startround != null)
        {
            Event_startround();
        }
    }
    public void Trig_endround()
    {
        if (Event_endround != null)
        {
            Event_endround();
        }
    }
    public void Trig_endcard()
    {
        if (Event_endcard != null)
        {
            Event_endcard();
        }
    }
    public void Trig_endbattel()
    {
        if (Event_endbattel != null)
        {
            Event_endbattel();
        }
    }
    /// <summary>
    /// Empties all five events. The results are assigned back because delegates are immutable and
    /// ClearEvent returns a new value.
    /// </summary>
    public void InitEvent()
    {
        try
        {
            Event_jimietulu = ClearEvent(Event_jimietulu);
            Event_startround = ClearEvent(Event_startround);
            Event_endround = ClearEvent(Event_endround);
            Event_endcard = ClearEvent(Event_endcard);
            Event_endbattel = ClearEvent(Event_endbattel);
        }
        catch (Exception)
        {

            throw;
        }
    }
    /// <summary>
    /// Removes each invocation one by one; after the last removal the delegate becomes null, and
    /// that null is returned.
    /// </summary>
    private SceneBuffEvent ClearEvent(SceneBuffEvent Event) {
        if (Event != null)
        {
            Delegate[] _es = Event.GetInvocationList();
            for (int i = 0; i < _es.Length; i++)
            {
                Event -= (SceneBuffEvent)_es[i];
            }
        }
        return Event;
    }
}
