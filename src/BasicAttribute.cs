/*
 * Holds one fighter's battle state: its model animation, life bar, armor and buff icons.
 * Initialization binds the Animation and mode, and XuetiaoInit builds the life bar. BuffGridInit
 * must follow XuetiaoInit, because it places the buff grid beside that bar. ReduceHP spends Armor
 * before HP and forwards each change to the life bar. Buffs live in BattelBuffItemList as icon
 * components; AddBattelBuff adds or refreshes them, and the round methods count them down, trigger
 * them and remove them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BasicAttribute : MonoBehaviour {
    /// <summary>
    /// Built by BuffGridInit; every buff icon is parented under it, and it is told to reposition
    /// after each add or removal.
    /// </summary>
    private UIGrid BuffGrid;

    /// <summary>
    /// Absorbs damage before HP in ReduceHP; AddArmor clamps it at zero and EndArmor resets it.
    /// </summary>
    private int Armor=0;


    private LifeBar xuetiao;

    /// <summary>
    /// AddBattelBuff keeps at most one entry per BuffCode, refreshing an existing entry instead of
    /// adding a second.
    /// </summary>
    private List<BattelBuffItem> BattelBuffItemList = new List<BattelBuffItem>();

    protected Animation m_anim;

    /// <summary>
    /// False while an attack clip runs; PlayOneAttack will not restart the attack until GotoWait
    /// sets it back.
    /// </summary>
    private bool attackReady = true;

    /// <summary>
    /// Cleared by GoDie and MonsterTodeal; while false, AddBattelBuff ignores new buffs.
    /// </summary>
    private bool islive = true;

    /// <summary>
    /// 0 builds clip names from the object's name; any other value uses the fixed set in
    /// GetAnimName, and 1 also shortens attack timing.
    /// </summary>
    private int modeltype;



    public List<BattelBuffItem> GetBuffList()
    {
        return this.BattelBuffItemList;
    }



    /// <summary>
    /// Scans the whole list without stopping early; the answer matches GetBuff(code) != null.
    /// </summary>
    private bool IsHaveSame(string code)
    {
        bool found = false;
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            if (BattelBuffItemList[i].GetItem().BuffCode == code)
            {
                found = true;
            }
        }
        return found;
    }


    public BattelBuffItem GetBuff(string code)
    {
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            if (BattelBuffItemList[i].GetItem().BuffCode==code)
            {
                return BattelBuffItemList[i];
            }
        }
        return null;
     }


    /// <summary>
    /// 增加或刷新Buff
    /// </summary>
    /// <param name="buff"></param>
    /// <param name="vlaue"></param>
    public void AddBattelBuff(BattelBuff buff, int vlaue)
    {

        // A dead fighter or a null buff is ignored. A new code first adds vlaue to the buff data,
        // then creates its icon; an existing code passes vlaue to that icon's ChangeValue instead,
        // and the passed buff is not used.
        if (islive && buff!=null)
        {
            if (!IsHaveSame(buff.BuffCode))
            {
                ChangeBuff(buff, vlaue);
                AddBuffIcon(buff);
            }
            else
            {
                BattelBuffItem item = GetBuff(buff.BuffCode);
                item.ChangeValue(vlaue);              
            }
        }
    }

    /// <summary>
    /// Whole-battle buffs (AllBatell) accumulate in value, others in time: a buff with time 2 given
    /// vlaue 3 ends with time 5.
    /// </summary>
    void ChangeBuff(BattelBuff buff, int vlaue)
    {
        if (buff.AllBatell)
        {
            buff.value += vlaue;
        }
        else
        {         
            buff.time += vlaue;
        }
       
        
    }

    



    /// <summary>
    ///增加Buff图标
    /// </summary>
    /// <param name="buff"></param>
    public void AddBuffIcon(BattelBuff buff)
    {

        // The icon is parented first, then moved onto the grid and its scale reset to 1, because
        // changing a parent keeps world scale.
        GameObject go = GameObject.Instantiate(BuffManager.getInstance().GetBuffIcon());
        go.transform.parent = BuffGrid.transform;
        go.transform.position = BuffGrid.transform.position;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<BattelBuffItem>().Init(buff);
        BattelBuffItemList.Add(go.GetComponent<BattelBuffItem>());
        BuffGrid.repositionNow = true;
    }

    /// <summary>
    /// 清除所有BuffIcon
    /// </summary>
    public void ClearBattelBuffItemList()
    {
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            Destroy(BattelBuffItemList[i].gameObject);
        }
        BattelBuffItemList.Clear();
    }

    /// <summary>
    /// Runs the icon's own animation, waits 0.5 seconds, then destroys and drops it; the item stays
    /// in the list during that wait.
    /// </summary>
    public IEnumerator ClearItem(BattelBuffItem item)
    {
        StartCoroutine(item.PlayAnimation());
        yield return new WaitForSeconds(0.5f);
        Destroy(item.gameObject);     
        BattelBuffItemList.Remove(item);
        BuffGrid.repositionNow = true;
    }

    public void CheckDebuff()
    {
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            // Counts down only these two codes, which ChangeBuffByRound skips; when an item is
            // removed, i steps back so the item that slid into its slot is not skipped.
            if (BattelBuffItemList[i].GetItem().BuffCode == "ReduceHarm_Attacker"||BattelBuffItemList[i].GetItem().BuffCode== "AddHarm_Defender")
            {
                if (ClearBattelBuffItem(BattelBuffItemList[i]))
                {

                    i--;
                }
            }
           
        }
        BuffGrid.repositionNow = true;

    }
    /// <summary>
    /// 回合结束时 刷新BUff
    /// </summary> 
    public void ChangeBuffByRound()
    {
        // Called at round end. Timed buffs with RoundUnit All fire once with their time and are
        // animated out; other timed buffs lose one step through ClearBattelBuffItem, except the
        // four listed codes, which this method leaves alone. Whole-battle buffs stay, and only the
        // three named codes fire here.
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {

            
            if (!BattelBuffItemList[i].GetItem().AllBatell)
            {
                if (BattelBuffItemList[i].GetItem().RoundUnit == "All")
                {                   
                    BattelBuffItemList[i].GetItem().Trig(BattelBuffItemList[i].GetItem().time);
                    BattelBuffItemList[i].ToClear();
                    // Removal is deferred by ClearItem, so i is not stepped back; the item remains
                    // in the list while its animation plays.
                    StartCoroutine(ClearItem(BattelBuffItemList[i]));
                }
                else if (BattelBuffItemList[i].GetItem().BuffCode != "ShenSheng" && BattelBuffItemList[i].GetItem().BuffCode != "BiXie"&&BattelBuffItemList[i].GetItem().BuffCode!="ReduceHarm_Attacker" && BattelBuffItemList[i].GetItem().BuffCode != "AddHarm_Defender")
                {
                    if (ClearBattelBuffItem(BattelBuffItemList[i]))
                    {
                        // The next item has shifted into slot i, so the index is stepped back.
                        i--;
                    }
                }
            }
            else
            {
                if(BattelBuffItemList[i].GetItem().BuffCode == "eyunzuzhou" || BattelBuffItemList[i].GetItem().BuffCode == "HuiFu")
                {
                    BattelBuffItemList[i].GetItem().Trig(BattelBuffItemList[i].GetItem().value);
                }
                if (BattelBuffItemList[i].GetItem().BuffCode == "zulongxuemai")
                {
                    BattelBuffItemList[i].GetItem().Trig(0);
                }
            }

        }
        BuffGrid.repositionNow = true;
    }


    /// <summary>
    /// 让Buff每回合消失
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool ClearBattelBuffItem(BattelBuffItem item)
    {
        // Only when ChangeValue(-1) returns true is the item removed; false leaves the list as it
        // is. wudaotongshen fires one last time before its icon goes.
        if (item.ChangeValue(-1))
        {
            if (item.GetItem().BuffCode == "wudaotongshen")
            {
                
                item.GetItem().Trig(0);
            }
            Destroy(item.gameObject);
            BattelBuffItemList.Remove(item);
            BuffGrid.repositionNow = true;
            // GetItem still works here because Unity defers Destroy to the end of the frame; the
            // attack cards are refreshed after the item has left the list.
            if (item.GetItem().BuffCode == "AddHarm_Attacker")
            {
                CardManager.getInstance().ChangeALLAttackCard();
            }
            return true;
        }
        return false;
    }
   


    /// <summary>
    /// 初始化BuffGrid==>Buff显示
    /// </summary>
    /// <param name="isleft"></param>
    public void BuffGridInit(bool isleft)
    {
        // Placed relative to the life bar's local position, which is zero when no bar exists. Left
        // fighters get an offset of (-140, 15), right ones (140, 42).
        BuffGrid = (GameObject.Instantiate(Resources.Load("Prefabs/UI/BattelBuffGrid", typeof(GameObject))) as GameObject).GetComponent<UIGrid>();
        BuffGrid.transform.parent = GameObject.FindGameObjectWithTag("BuffLayout").transform;
         if (isleft)
        {
            BuffGrid.transform.localPosition = GetXueTiaoLocation() + new Vector3(-140, 15, 0);
        }
        else
        {
            BuffGrid.transform.localPosition = GetXueTiaoLocation() + new Vector3(140, 42, 0);
        }
        BuffGrid.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// 解除嘲讽  
    /// </summary>
    public void Dafanzhou()
    {
        xuetiao.Dafanzhou();
    }

    /// <summary>
    /// 获取HP值
    /// </summary>
    /// <returns></returns>
    public int GetHP()
    {
        return xuetiao.GetNowHP();
    }

    /// <summary>
    /// 获取护甲
    /// </summary>
    /// <returns></returns>
    public int GetArmor()
    {
        return Armor;
    }

    /// <summary>
    /// 增加护甲
    /// </summary>
    /// <param name="value"></param>
    public void AddArmor(int value)
    {
        // A QiangJian buff adds its value to each armor gain: value 5 with QiangJian value 2 adds
        // 7. A total below zero is clamped to 0, and the bar receives the new total, not the
        // change.
        BattelBuffItem buff = GetBuff("QiangJian");
        if (buff!=null)
        {
             value += buff.GetItem().value;
        }
        
        Armor += value;
        if (Armor < 0)
        {
            Armor = 0;
        }
        xuetiao.AddArmor(Armor);
    }

    /// <summary>
    /// 结算回合 结束时 取消护甲
    /// </summary>
    public void EndArmor()
    {
        Armor = 0;
        // ReduceHP also calls this when damage breaks through armor.
        xuetiao.EndArmor();
    }
    /// <summary>
    /// 重伤
    /// </summary>
    /// <param name="value"></param>
    public void ReduceHP_zhenshi(int value)
    {
        // Takes HP straight from the life bar, with no armor absorption.
        xuetiao.ChangeHP(-value);
    }
    /// <summary>
    /// 实际上就是受到攻击的角色执行此方法
    /// </summary>
    /// <param name="value"></param>
    public void ReduceHP(int value)
    {
        // With Armor 5: damage 8 ends the armor and deals 3 through SpecialReduceHP, damage 5 ends
        // it and deals 0, and damage 3 leaves Armor 2 with no HP loss. With Armor 0, damage 4 goes
        // to ChangeHP(-4).
        if (value >= Armor)
        {
            int nub = value - Armor;
            if (nub>0)
            {
                // Runs only for a non-zero modeltype, and only when some damage passes the armor.
                if (modeltype != 0)
                {
                    CombatLogic.getInstance().Get_qinglianqi();
                }
             
            }
            if (Armor > 0)
            {

                EndArmor();
                StartCoroutine(xuetiao.SpecialReduceHP(-nub));
            }
            else
            {
                xuetiao.ChangeHP(-nub);
            }
        }
        else
        {
            Armor -= value;
            xuetiao.AddArmor(Armor);
        }
    }

    /// <summary>
    /// 加实际的血量
    /// </summary>
    /// <param name="value"></param>
    public void AddHP(int value)
    {
        xuetiao.ChangeHP(value);
     
    }
   
    /// <summary>
    /// 获取该模型血条的距离坐标点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetXueTiaoLocation()
    {
        // Returns the zero vector when the bar is missing, such as before XuetiaoInit or after
        // DestoryXuetiao, because the access throws and is caught.
        try
        {
            return xuetiao.transform.localPosition;
        }
        catch (Exception)
        {

            return new Vector3(0, 0, 0);
        }
        
    }
    /// <summary>
    /// 初始化血条
    /// </summary>
    /// <param name="nowhp"></param>
    /// <param name="maxhp"></param>
    /// <param name="ishero"></param>
    public void XuetiaoInit( int nowhp, int maxhp, bool ishero = false)
    {
        
            //实例化血条
            xuetiao = (GameObject.Instantiate(
                Resources.Load("Prefabs/UI/LifeBar", typeof(GameObject)) as GameObject,
                this.transform.position, this.transform.rotation)).GetComponent<LifeBar>();
            // The bar is parented under LifeBarControl, placed by xiaozheng and initialized, then
            // stays hidden until ShowXuetiao.
            xuetiao.transform.parent = GameObject.FindGameObjectWithTag("LifeBarControl").transform;
            xiaozheng();
            xuetiao.Init(nowhp, maxhp, ishero);
            xuetiao.gameObject.SetActive(false);
    }

    /// <summary>
    /// 血条的坐标修正
    /// </summary>
    public void xiaozheng()
    {
        // SceenChangeManager converts the model's world position into the bar's position; rotation
        // and scale are reset, and the 35-unit downward shift is applied last, in local space.
        xuetiao.transform.position = SceenChangeManager.getInstance().GetLocPosition(this.transform.position);
        xuetiao.transform.rotation = Quaternion.Euler(0, 0, 0);
        xuetiao.transform.localScale = new Vector3(1, 1, 1);
        xuetiao.transform.localPosition += new Vector3(0, -35, 0);
    }

    /// <summary>
    /// 销毁血条
    /// </summary>
    public void DestoryXuetiao()
    {
        if (xuetiao != null)
        {
            Destroy(xuetiao.gameObject);
        }
    }
    /// <summary>
    /// 显示血条
    /// </summary>
    public void ShowXuetiao()
    {
        xuetiao.gameObject.SetActive(true);
    }
  
    /// <summary>
    /// 停止动画
    /// </summary>
    public void StopAnimation()
    {
        if (m_anim != null)
        {
            m_anim.Stop();
        }
    }
    /// <summary>
    /// 初始化动作的必备方法
    /// </summary>
    public void Initialization(int type)
    {
        modeltype = type; 
        // Must run before any animation call, since every play and timing method reads m_anim. The
        // looping idle clip starts only if nothing is playing yet.
        m_anim = GetComponent<Animation>();
        islive = true;
        if (!m_anim.isPlaying)
        {
            PlayAnim(Anim_type.daiji, true);
        }
    }

    /// <summary>
    /// 判断是否可以播放动画
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlay()
    {
        if (attackReady)
        {         
            return true;
        }
        else
        {         
            return true;
        }
    }
    /// <summary>
    /// 动作动画 首先播放 移动动画
    /// </summary>
    public void GoMove()
    {      
            PlayAnim(Anim_type.paobu,true);
    }
    /// <summary>
    /// 判断是否存活
    /// </summary>
    /// <returns></returns>
    public bool IsLive()
    {
        return islive;
    }
    /// <summary>
    /// 怪物藏尸
    /// </summary>
    public void MonsterTodeal()
    {
        islive = false;
        return;
    }
    /// <summary>
    /// 战斗结束的时候隐藏模型
    /// </summary>
    public void HideModel()
    {
        // Hides the intention icon for any modeltype, unlike GoDie.
        PanelManager.getInstance().HideIcon();
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            BattelBuffItemList[i].transform.gameObject.SetActive(false);
        }
        xuetiao.transform.gameObject.SetActive(false);
        this.transform.gameObject.SetActive(false);
    }
    /// <summary>
    /// 执行模型死亡动作完毕之后隐藏
    /// </summary>
    public IEnumerator GoDie()
    {
        // islive is cleared before the clip plays, so buffs sent during the death animation are
        // ignored. The wait equals the death clip's length, or zero if that clip is missing.
        islive = false;
        PlayAnim(Anim_type.siwang);
        yield return new WaitForSeconds(GetDuringTime(getAnimname(Anim_type.siwang)));
        if (modeltype == 0)
        {
            PanelManager.getInstance().HideIcon();
        }
       
        for (int i = 0; i < BattelBuffItemList.Count; i++)
        {
            BattelBuffItemList[i].transform.gameObject.SetActive(false);
        }
        xuetiao.transform.gameObject.SetActive(false);
        this.transform.gameObject.SetActive(false);

    }
    /// <summary>
    /// 移动结束
    /// </summary>
    public void EndMove()
    {
        PlayAnim(Anim_type.daiji, true);
    }


    /// <summary>
    /// 播放一次攻击动作
    /// </summary>
    public float PlayOneAttack()
    {
        // A call while an attack is still running replays nothing but still returns the hit time:
        // for a 1.2 second clip, 0.4 when modeltype is 1 and 0.6 otherwise.
        if (attackReady)
        {
            attackReady = false;
            PlayAnim(Anim_type.nattack);
            StartCoroutine(GotoWait(GetDuringTime(getAnimname(Anim_type.nattack))));
        }
        //返回受击时间  攻击时间*0.5
        if (modeltype == 1)
        {
            return GetDuringTime(getAnimname(Anim_type.nattack)) / 3f;
        }
            return GetDuringTime(getAnimname(Anim_type.nattack))*0.5f;
       
    }

    /// <summary>
    /// 规定时间等待之后，如果受击方是怪物怪物继续播放动作
    /// </summary>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    public IEnumerator GotoWait(float waitTime)
    {

        // modeltype 1 plays its attack at double speed in PlayAnim1, so only half the clip length
        // is waited before idle resumes and attacks are allowed again.
        if (modeltype == 1)
        {
            waitTime *= 0.5f;
        }
        yield return new WaitForSeconds(waitTime);
        attackReady = true;
        EndMove();

    }



    /// <summary>
    /// 获取动作时间
    /// </summary>
    /// <param name="animName"></param>
    /// <returns></returns>
    public float GetDuringTime(string animName)
    {
        // The length is the clip's length at normal speed, ignoring any speed set on it; 0 means
        // m_anim has no clip of that name.
        AnimationState state = m_anim[animName];
        if (state == null)
        {

            return 0;
        }
        return state.length;
    }
    public string getAnimname(Anim_type animType)
    {
        if (modeltype == 0)
        {
           return "action_" + getname() + "_" + animType.ToString();
        }
        else
        {
           return GetAnimName(animType);
        }

    }
    /// <summary>
    /// 怪物特有，截取Hero_xxx（男）中的xxX
    /// </summary>
   public string getname()
    {
        // Takes the text between the first '_' and the following '(': Hero_abc(Clone) gives abc. A
        // name without '_' throws, since index 1 does not exist.
        string name = gameObject.name;
        string[] nameParts = name.Split('_');
        string[] suffixParts = nameParts[1].Split('(');
        return suffixParts[0];

    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="animType"></param>
    /// <param name="isLoop"></param>
    /// <param name="speedRate"></param>
   public void PlayAnim(Anim_type animType,bool isLoop=false,float speedRate=1,float modelspeed=0)
    {
        if (modeltype == 0)
        {
            // The clip must exist on m_anim, as its state is used unchecked. Speed is speedRate
            // times (1 + modelspeed), so 1 and 0.5 give 1.5; CrossFade blends over 0.1 seconds.
            AnimationState state = m_anim[getAnimname(animType)];
            state.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
            state.speed = speedRate*(1+ modelspeed);
            m_anim.CrossFade(getAnimname(animType), 0.1f);
        }
        else
        {
            PlayAnim1(animType, isLoop, speedRate, modelspeed);
        }
        
    }

    public void PlayAnim1(Anim_type animType, bool isLoop = false, float speedRate = 1, float modelspeed = 0)
    {
        AnimationState state = m_anim[GetAnimName(animType)];
        state.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
        // The attack clip plays at twice speedRate and ignores modelspeed; other clips use the
        // PlayAnim formula.
        if (animType == Anim_type.nattack)
        {
            state.speed = speedRate * 2;
        }
        else
        {
            state.speed = speedRate * (1 + modelspeed);
        }
        
        m_anim.CrossFade(GetAnimName(animType), 0.1f);
    }

    private string GetAnimName(Anim_type animType)
    {
        switch (animType)
        {
            case Anim_type.daiji:
                //待机
                return "Idle_nan";
            case Anim_type.paobu:
                //移动
                return "Run_nan";
            case Anim_type.nattack:
                //普通攻击
                return "Act3_nan";
            case Anim_type.siwang:
                //死亡
                return "Die_nan";
            case Anim_type.shouji:
                //受击
                return "GetHit_nan";
            case Anim_type.passive:
                //很藏
                return "Act2_nan";
            default:

                // An unknown type gives an empty name, for which GetDuringTime returns 0.
                return string.Empty;

        }
    }
}
