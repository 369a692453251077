/*
 * Central source of the run's random choices: event money, props, scene buffs, cards and monsters,
 * plus percentage checks. Every draw goes through RandomRange, which wraps Unity's global
 * generator, so the seed set by InitSeet decides the whole sequence of later draws. Awake
 * registers the singleton and builds four rarity tables indexed by randtype-1. The type-0 branches
 * of GetProp, GetScenebuff and GetBattelCard read these tables by rolling 1 to 100 and walking
 * cumulative thresholds, while types 1 to 4 pick a tier directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机方法管理
/// </summary>
public class RandomManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; getInstance returns null before that has run.
    /// </summary>
    private static RandomManager instance;
    /// <summary>
    /// Instance.
    /// </summary>
    public static RandomManager getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Last seed handed to Unity by InitSeet; 0 until the first call.
    /// </summary>
    private int seet;

    //普通密籍
    private int putong3 = 0;
    /// <summary>
    /// Each rarity list holds three weights indexed by randtype-1. For every randtype the four
    /// rarities add up to 100: 50/35/15/0 for randtype 1, 20/45/30/5 for 2 and 0/0/80/20 for 3.
    /// </summary>
    private List<int> Putong_List = new List<int>();

    //优秀密籍
    private int youxiu3 = 0;
    private List<int> Youxiu_List = new List<int>();

    //史诗密籍
    private int shishi3 = 80;
    private List<int> Shishi_List = new List<int>();

    //传说密籍
    private int chuanshuo1 = 0;
    private int chuanshuo3 = 20;
    private List<int> Chuanshuo_List = new List<int>();

    //普通
    private int putong2 = 20;
    //优秀
    private int youxiu2 = 45;
    //史诗
    private int shishi2 = 30;
    //传说
    private int chuanshuo2 = 5;

    //普通
    private int putong1 = 50;
    //优秀
    private int youxiu1 = 35;
    //史诗
    private int shishi1 = 15;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {

        instance = this;

        // Insertion order fixes the index-to-randtype mapping: the ...1 fields go to index 0, ...2
        // to index 1 and ...3 to index 2, so reordering these Adds changes every tier roll.
        Putong_List.Add(putong1);
        Putong_List.Add(putong2);
        Putong_List.Add(putong3);

        Youxiu_List.Add(youxiu1);
        Youxiu_List.Add(youxiu2);
        Youxiu_List.Add(youxiu3);

        Shishi_List.Add(shishi1);
        Shishi_List.Add(shishi2);
        Shishi_List.Add(shishi3);

        Chuanshuo_List.Add(chuanshuo1);
        Chuanshuo_List.Add(chuanshuo2);
        Chuanshuo_List.Add(chuanshuo3);
    }

    /// <summary>
    /// 获取随机数种子
    /// </summary>
    public int GetSeet()
    {
        return seet;
    }

    /// <summary>
    /// Inits the seet.
    /// </summary>
    public void InitSeet(int see = 0)
    {
        if (see == 0)
        {
            // The tick count is cast to int, which keeps only its low 32 bits and can be negative.
            // Because 0 means make a new seed, a stored seed of exactly 0 cannot be replayed
            // through this method.
            seet = (int)System.DateTime.Now.Ticks;
        }
        else
        {
            seet = see;
        }

        // Reseeding Unity's shared generator restarts the sequence for every user of
        // UnityEngine.Random, not only this class.
        UnityEngine.Random.InitState(seet);
    }

    /// <summary>
    /// 获取事件中金钱
    /// </summary>
    /// <returns>The money.</returns>
    public int GetMoney(int type)
    {
        // Type 1 gives 40 to 80, type 2 gives 80 to 120 and type 3 gives 160 to 220; any other
        // type leaves 0.
        int money = 0;
        if (type == 1)
        {
            money = RandomRange(40, 81);
        }
        if (type == 2)
        {
            money = RandomRange(80, 121);
        }
        if (type == 3)
        {
            money = RandomRange(160, 221);
        }
        // When ChooseHeroPanel reports option 8 active, the amount is scaled by 0.75 through
        // ToolClass.GetInt; for example 80 becomes 60.
        if (ChooseHeroPanel.getInstance().IsActive(8))
        {
            money = ToolClass.getInstance().GetInt(money * 0.75f);
        }
        return money;
    }

    /// <summary>
    /// 获取事件道具
    /// </summary>
    public int GetProp(int type = 0, int randtype = 1)
    {

        if (type == 0)
        {
            //随机值
            int value = RandomRange(1, 101);
            // With randtype 2 the weights 20/45/30 split the roll into 1-20 first tier, 21-65
            // second, 66-95 third and 96-100 fourth. With randtype 1 the first three weights
            // already sum to 100, so the fourth tier never occurs; with randtype 3 the first two
            // thresholds are 0, leaving 1-80 third and 81-100 fourth. A randtype outside 1 to 3
            // throws ArgumentOutOfRangeException on the list index.
            if (value <= Putong_List[randtype - 1])
            {
                //返回Prop1-7
                return RandomRange(1, 7);
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] && value > Putong_List[randtype - 1])
            {
                //返回Prop101-106
                return RandomRange(101, 106);
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1] && value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1])
            {
                //返回Prop201-205
                return RandomRange(201, 205);
            }
            if (value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1])
            {
                //返回Prop301-305
                return RandomRange(301, 305);
            }

        }
        if (type == 1)
        {
            //返回Prop1-7
            return RandomRange(1, 7);
        }
        if (type == 2)
        {
            //返回Prop101-106
            return RandomRange(101, 106);
        }
        if (type == 3)
        {
            //返回Prop201-205
            return RandomRange(201, 205);
        }
        if (type == 4)
        {
            //返回Prop301-305
            return RandomRange(301, 305);
        }
        // Only a type outside 0 to 4 gets here, because type 0 always returns from one of its four
        // tiers: each roll from 1 to 100 falls in one of them.
        return 0;
    }





    /// <summary>
    /// 获取事件BUFF
    /// </summary>
    public int GetScenebuff(int type = 0, int randtype = 1, int tries = 0)
    {

        // Buff numbers by tier are 1-9, 100-110, 200-210 and 300-307. Unlike GetProp, the number
        // is kept and checked against owned and shop buffs below instead of being returned at
        // once.
        int buffNumber = 0;

        if (type == 0)
        {

            //随机值
            int value = RandomRange(1, 101);
            if (value <= Putong_List[randtype - 1])
            {
                buffNumber = RandomRange(1, 10);
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] && value > Putong_List[randtype - 1])
            {
                buffNumber = RandomRange(100, 111);
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1] && value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1])
            {
                buffNumber = RandomRange(200, 211);
            }
            if (value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1])
            {
                buffNumber = RandomRange(300, 308);
            }

        }
        if (type == 1)
        {
            buffNumber = RandomRange(1, 10);
        }
        if (type == 2)
        {
            buffNumber = RandomRange(100, 111);
        }
        if (type == 3)
        {
            buffNumber = RandomRange(200, 211);
        }
        if (type == 4)
        {
            buffNumber = RandomRange(300, 308);
        }

        bool isTaken = false;

        // A buff already owned or already on sale in the buff shop forces a reroll by recursion;
        // after 1000 rerolls (every buff in the tier taken) the last roll is kept, a duplicate. An
        // unknown type gives 0, which is checked like any number.
        for (int i = 0; i < HeadPanelManager.getInstance().GetSceneBuffList().Count; i++)
        {
            if (HeadPanelManager.getInstance().GetSceneBuffList()[i].GetData().BuffNumber == buffNumber)
            {
                isTaken = true;
            }


        }
        try
        {
            // Any exception while reading the shop is swallowed, so the roll is then checked only
            // against the buffs already owned.
            if (BuffProShop.getInstance().GetBuffProShopALLItemList() != null)
            {
                for (int i = 0; i < BuffProShop.getInstance().GetBuffProShopALLItemList().bufflist.Count; i++)
                {
                    if (BuffProShop.getInstance().GetBuffProShopALLItemList().bufflist[i].BuffNumber == buffNumber)
                    {
                        isTaken = true;
                    }
                }
            }
        }
        catch (System.Exception)
        {


        }

        if (isTaken && tries < 1000)
        {
            // Each retry starts from scratch, so with type 0 the tier is rolled again too, not
            // only the number within it.
            return GetScenebuff(type, randtype, tries + 1);
        }
        return buffNumber;
    }

    /// <summary>
    /// 获取事件卡牌
    /// </summary>
    public int GetBattelCard(int type = 0, int randtype = 1)
    {

        if (type == 0)
        {

            //随机值
            int value = RandomRange(1, 101);
            // Same threshold walk as GetProp; the tiers map to cards 3-14, GetSanDiMiJi,
            // GetShishiCards and 301-309.
            if (value <= Putong_List[randtype - 1])
            {
                //返回攻击卡牌
                return RandomRange(3, 15);
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] && value > Putong_List[randtype - 1])
            {
                //返回众生牌 
                return GetSanDiMiJi();
            }
            if (value <= Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1] && value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1])
            {
                //返回视死牌
                return GetShishiCards();
            }
            if (value > Putong_List[randtype - 1] + Youxiu_List[randtype - 1] + Shishi_List[randtype - 1])
            {
                //返回夺命牌
                return RandomRange(301, 310);
            }
        }

        if (type == 1)
        {
            //返回攻击卡牌
            return RandomRange(3, 15);
        }
        if (type == 2)
        {
            //返回众生牌 
            return GetSanDiMiJi();
        }
        if (type == 3)
        {
            //返回视死牌
            return GetShishiCards();
        }
        if (type == 4)
        {
            //返回夺命牌
            return RandomRange(301, 310);
        }
        return 0;


    }


    /// <summary>
    /// 获取视死牌
    /// </summary>
    private int GetShishiCards()
    {
        // Draws 201 to 208 evenly and remaps the top three: 206 to 103, 207 to 113 and 208 to 123.
        // Each of 201-205 and the three remapped IDs has a 1 in 8 chance, and 103, 113 and 123
        // also lie in the ranges GetSanDiMiJi returns.
        int value = RandomRange(201, 209);
        if (value == 206)
        {
            value = 103;
        }
        if (value == 207)
        {
            value = 113;
        }
        if (value == 208)
        {
            value = 123;
        }
        return value;
    }

    public int GetSanDiMiJi()
    {
        // Picks one of three groups with equal chance, then one of six IDs in that group, so each
        // of the 18 IDs has a 1 in 18 chance.
        int value = RandomRange(0, 3);
        if (value == 0)
        {
            //返回101-106
            return 101 + RandomRange(0, 6);
        }
        if (value == 1)
        {
            //返回111-116
            return 111 + RandomRange(0, 6);
        }
        if (value == 2)
        {
            //返回121-126
            return 121 + RandomRange(0, 6);
        }
        return 0;

    }




    public MonsterInformation GetMonsterIn(int type)
    {
        // The type chooses the set of ranges and the current floor chooses one pair; for example
        // type 1 on floor 2 draws 103 to 105. If the type or the floor is outside 1 to 3, ID stays
        // 0 and that value is looked up.
        int ID = 0;
        //随机获取组合怪物的文字和信息
        if (type == 1)
        {
            ID = GetMonsterID(101, 104, 103, 106, 106, 109);

        }
        if (type == 2)
        {
            ID = GetMonsterID(201, 203, 203, 206, 206, 209);

        }
        if (type == 3)
        {
            ID = GetMonsterID(301, 303, 303, 305, 305, 307);

        }
        return GlobalDic.getInstance().MonsterInformationByCode(ID);

    }

    /// <summary>
    /// 获取ID信息
    /// </summary>
    private int GetMonsterID(int cengshu1_start, int cengshu1_end, int cengshu2_start, int cengshu2_end, int cengshu3_start, int cengshu3_end)
    {
        // The floor is read from MainSceneManager at call time, so the same type can give
        // different monster sets as the run advances.
        int cengshu = MainSceneManager.getInstance().GetCengshu();
        int ID = 0;
        if (cengshu == 1)
        {
            ID = RandomRange(cengshu1_start, cengshu1_end);
        }
        if (cengshu == 2)
        {
            ID = RandomRange(cengshu2_start, cengshu2_end);
        }
        if (cengshu == 3)
        {
            ID = RandomRange(cengshu3_start, cengshu3_end);
        }
        return ID;
    }



    /// <summary>
    /// Percents the is true.
    /// </summary>
    /// <returns><c>true</c>, if is true was percented, <c>false</c> otherwise.</returns>
    /// <param name="value">Value.</param>
    public bool PercentIsTrue(int value)
    {
        // Rolls 1 to 100, so value acts as a percentage: 30 is true on 30 of the 100 outcomes, 0
        // or less is never true and 100 or more is always true.
        int from = RandomRange(1, 101);
        if (from <= value)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Randoms the range.
    /// </summary>
    /// <returns>The range.</returns>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public int RandomRange(int min, int max)
    {
        // Unity's integer Range includes min and excludes max, so callers pass one past the
        // highest wanted value, as in (40, 81) for 40 to 80.
        return UnityEngine.Random.Range(min, max);
    }
}
