/*
 * Holds the run's hero ID, floor count and difficulty, and drives game start. GameStart resets
 * combat, cards, scene buffs and props first. Type 1 then restores a save: it seeds RandomManager
 * and runs the SaveInit coroutine, which rebuilds the grid through ItemManager. Type 2 starts
 * fresh by building a default GameProgress and reading it. ReadGameProgress is the shared path
 * that pushes HP, money, skills, cards, buffs and props into their managers, and it stores the
 * three run values last.
 */
using UnityEngine;
using System.Collections;

public class MainSceneManager : MonoBehaviour
{

    private static MainSceneManager instance;

    /// <summary>
    /// These are set only from the progress in ReadGameProgress; cengshu can also rise through
    /// AddCengshu.
    /// </summary>
    int heroid;            // 英雄ID
    int cengshu;        // 楼层数
    int nandu;        // 难度


    void Awake()
    {
        instance = this;
    }
    public static MainSceneManager getInstance()
    {
        return instance;
    }




    public string GetHeroModel()
    {
        // This is a fixed Resources path, and ItemManager loads the hero prefab from it whatever
        // heroid holds.
        return "Prefabs/HeroModel/herobust_zhangliang";
    }
    /// <summary>
    /// 获取楼层数
    /// </summary>
    public int GetCengshu()
    {
        return this.cengshu;
    }
    /// <summary>
    /// 获取英雄ID
    /// </summary>
    public int GetHeroId()
    {
        return this.heroid;
    }
    /// <summary>
    /// 获取难度
    /// </summary>
    public int GetNandu()
    {
        return this.nandu;
    }
    /// <summary>
    /// 增加楼层
    /// </summary>
    public void AddCengshu()
    {
        cengshu++;
    }






    //开始游戏  读取选人界面的信息 和读取存档
    public void GameStart(int type, int ChooseHero, int Difficulty, SaveType save)
    {
        CombatLogic.getInstance().AllClearData();
        CardManager.getInstance().InitHaveALLCard();
        /*
         * 清空场景buff 初始化道具
         */
        HeadPanelManager.getInstance().ClearSceneBuff();
        PropPanelManager.getInstance().InitPropItem();

        // For any type other than 1 or 2, only the resets above are performed.
        if (type == 1)
        {
            //载入变量
            RandomManager.getInstance().InitSeet(save.Seet);
            StartCoroutine(SaveInit(save, type));
        }
        if (type == 2)
        {
            GameProgress Pro = InitProgress(ChooseHero, Difficulty);
            ReadGameProgress(Pro, type);

        }
    }


    IEnumerator SaveInit(SaveType save, int type)
    {
        // Shows the floor panel, waits 0.2 seconds, then reads progress. InitSceneItem must run
        // before InitSceneItemEvent_BySave, because the latter looks tiles up in MoveManager.
        // Movement is enabled only after another 0.5 seconds, and then the panels switch.
        PanelManager.getInstance().ShowCengshuPanel(save.Progress.CengShu);
        yield return new WaitForSeconds(0.2f);
        ReadGameProgress(save.Progress, type);
        ItemManager.getInstance().InitSceneItem();
        ItemManager.getInstance().InitSceneItemEvent_BySave(save);
        yield return new WaitForSeconds(0.5f);
        MoveManager.getInstance().ToMove();
        PanelManager.getInstance().HiedCengshuPanel();
        SceenChangeManager.getInstance().FoodPanelTweenShow();
        SceenChangeManager.getInstance().GroundTipsShow();
        yield break;
    }

    /// <summary>
    /// 读取游戏进度
    /// </summary>
    void ReadGameProgress(GameProgress Pro, int type)
    {
        /// <summary>
        /// 初始化人物形象
        /// </summary>
        Attribute heroAttribute = GlobalDic.getInstance().GetHeroAttributeByID(Pro.ChooseHero);
        HeadPanelManager.getInstance().ChangeIamge(heroAttribute.Image);



        if (type == 2)
        {
            // On a new game the hero starts at full HP, or at 75% of Max_hp when
            // ChooseHeroPanel.IsActive(5) is true; Max_hp 80 gives 60/60. A loaded game takes
            // current HP, max HP and money from the save.
            if (ChooseHeroPanel.getInstance().IsActive(5))
            {
                HeadPanelManager.getInstance().InitLabel(ToolClass.getInstance().GetInt(heroAttribute.Max_hp * 0.75), ToolClass.getInstance().GetInt(heroAttribute.Max_hp * 0.75));

            }
            else
            {
                HeadPanelManager.getInstance().InitLabel(heroAttribute.Max_hp, heroAttribute.Max_hp);
            }
            HeadPanelManager.getInstance().InitMoney(heroAttribute.InitMoney);
        }
        else
        {
            HeadPanelManager.getInstance().InitLabel(Pro.NowHp, Pro.MaxHp);
            HeadPanelManager.getInstance().InitMoney(Pro.Money);
        }


        SkillManager.getInstance().InitSkill(Pro);

        /// <summary>
        /// 初始化卡牌
        /// </summary>

        CardManager.getInstance().InitMaxEnergy(4);

        if (Pro.CardList != null)
        {
            // CardList holds entries separated by '_', each written as code*a*b, so "1*4*0"
            // becomes AddShouPai(1, 4, 0). An entry with only two parts passes 0 as the third.
            // Empty entries are skipped, and an entry that fails to parse is logged and dropped.
            string[] TempArray = Pro.CardList.Split('_');

            for (int i = 0; i < TempArray.Length; i++)
            {

                if (TempArray[i] != string.Empty)
                {
                    string[] value = TempArray[i].Split('*');
                    try
                    {
                        int CardCode = int.Parse(value[0]);


                        if (value.Length > 2)
                        {
                            CardManager.getInstance().AddShouPai(CardCode, int.Parse(value[1]), int.Parse(value[2]));

                        }
                        else
                        {
                            CardManager.getInstance().AddShouPai(CardCode, int.Parse(value[1]), 0);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("读取卡牌报错：" + value[0]);
                    }
                }

            }
        }
        if (Pro.ZiChuangList != null && Pro.ZiChuangList.Count > 0)
        {
            for (int i = 0; i < Pro.ZiChuangList.Count; i++)
            {
                CardManager.getInstance().AddZiChuang(Pro.ZiChuangList[i]);
            }
        }
        /// <summary>
        /// 初始化场景buff
        /// </summary>
        string[] TempArray1 = Pro.SceneBuff.Split('_');

        // Scene buffs are codes separated by '_', and one that fails to parse is logged and
        // skipped. A new game's "0" looks up buff code 0.
        for (int i = 0; i < TempArray1.Length; i++)
        {
            try
            {

                if (TempArray1[i] != string.Empty)
                {
                    SceneBuff Buff = GlobalDic.getInstance().GetSceneBuffDicByCode(int.Parse(TempArray1[i]));
                    HeadPanelManager.getInstance().InitSceneBuff(Buff);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("初始化buff异常" + TempArray1[i]);
            }

        }


        /// <summary>
        /// 初始化道具列表
        /// </summary>
        string[] TempArray2 = Pro.PropList.Split('_');

        // Prop codes use the same format. An empty PropList splits into one empty entry, which is
        // skipped.
        for (int i = 0; i < TempArray2.Length; i++)
        {
            try
            {
                if (TempArray2[i] != string.Empty)
                {
                    PropItemData Prop = GlobalDic.getInstance().PropItemDataDicByCode(int.Parse(TempArray2[i]));
                    PropPanelManager.getInstance().AddPropItem(Prop);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("初始化道具异常" + TempArray2[i]);
            }

        }

        /// <summary>
        /// 初始化难度/层数/heroid
        /// </summary>
        this.nandu = Pro.NanDu;
        // Difficulty, floor and hero ID are stored only after everything else has been read from
        // Pro, and the difficulty is also passed to ChooseHeroPanel.
        ChooseHeroPanel.getInstance().InitJinJieItem(nandu);

        this.cengshu = Pro.CengShu;
        this.heroid = Pro.ChooseHero;

        SceenChangeManager.getInstance().HeadPanelTweenShow();

    }


    /// <summary>
    /// 通过传过来的参数初始化进度表
    /// </summary>
    public GameProgress InitProgress(int choose, int Difficulty)
    {
        // This is the starting deck in CardList format: codes 1, 2, 3 and 9 with second fields 4,
        // 4, 1 and 1. HP and money stay unset, because ReadGameProgress takes them from the hero
        // attribute when type is 2.
        string CardList = "1*4*0_2*4*0_3*1*0_9*1*0";

        return new GameProgress()
        {
            ChooseHero = choose,
            CardList = CardList,
            SceneBuff = "0",
            PropList = string.Empty,
            CengShu = 1,
            NanDu = Difficulty,
            Skill_1_CD = 0,
            Skill_2_CD = 0
        };
    }










}
