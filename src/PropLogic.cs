/*
 * Applies a used prop by matching its Code against fixed strings and handing the effect to the
 * battle, head panel, combat or event panel singletons. The checks are separate ifs, so every
 * branch whose test matches runs, and the Contains test matches any code holding that substring.
 * The instance is registered in Awake, so getInstance returns null before then.
 */
using UnityEngine;

public class PropLogic : MonoBehaviour {

    private  static PropLogic instance;
    private PropItemData nowuser;

    public static PropLogic getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void AnalysisOfProps(PropItemData item)
    {
        
        nowuser = item;
        //如果是恢复道具
        if(item.Code=="sanmangdan"||item.Code=="liumangdan"||item.Code=="jiumangdan" )
        {
            //恢复血条
            if (BattelManager.getInstance().GetRound() == BattelRound.NotBattel)
            {
                // Outside battle the amount goes to the head panel's HP, in battle to the hero
                // through BattelManager; int.Parse throws if TypeValue is not a whole number.
                HeadPanelManager.getInstance().AddNowHP(int.Parse(item.TypeValue));
            }
            else
            {
                BattelManager.getInstance().AddBlood_One(BattelManager.getInstance().GetHero(), int.Parse(item.TypeValue));
            }
         
        }

        //虎魄丹
        if (item.Code == "humaidan" || item.Code == "huangjidan" || item.Code == "qishendan" || item.Code == "heqidan" ||item.Code=="rongxuedan"||item.Code=="bixieshuijing")
        {
            // TypeValue holds comma-separated buff codes, e.g. "a,b" gives two entries, and all
            // are applied to the hero.
            string[] buffs = item.TypeValue.Split(',');
            CombatLogic.getInstance().AddBuff_1(buffs, BattelManager.getInstance().GetHero(), true, true);
        }

        //据灵丹 
        if (item.Code == "julingdan" )
        {
            CombatLogic.getInstance().Skill_1_Open();
        }
        //蛟龙丹
        //蛟龙丹，真龙丹是增加血量上限的
        if (item.Code == "jiaolongdan" || item.Code == "zhenlongdan" || item.Code=="zulongjiejiing")
        {
            HeadPanelManager.getInstance().ChangeMaxHP(int.Parse(item.TypeValue));
        }
        //气灵丹
        if (item.Code.Contains("qilingdan"))
        {
            MainEventPanel.getInstance().gongfapanelShow(item.Quality);
        }

        if (item.Code == "fengyin")
        {
            BattelManager.getInstance().GetLastMonster().Dafanzhou();
        }
        if (item.Code == "hunluanjingti")
        {
            //电眩
            CombatLogic.getInstance().IsDaed(20);
            // The damage coroutine runs on this component, so it stops if this object is disabled
            // or destroyed first.
            StartCoroutine(BattelManager.getInstance().ReduceBlood_One(BattelManager.getInstance().GetLastMonster(),20,null));
        }
    }
}
