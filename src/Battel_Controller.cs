/*
 * Declares the enums for battle, cards, buffs and map items, and a set of plain data holders. It
 * also declares a MonoBehaviour that animates a health slider and a progress slider. Each holder
 * keeps its values in public fields or properties and hands them back through a GetMessage method
 * with ref parameters. Value types arrive as copies, while lists and class objects arrive as the
 * very same instance. Battel_Controller's two entry points store a start value, a rate and a
 * direction in fields, then start a coroutine that moves both sliders one step per frame until it
 * passes the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 卡牌上限
/// </summary>
public enum CardTarget
{
    Need,
    Not

}
/// <summary>
/// BUFF作用对象
/// </summary>
public enum BattelBuff_Enum{
    TemporaryPower,  
    AddStrength,  
    PromoteArmor,  
    ReduceHarm_Attacker, 
    AddHarm_Attacker, 
    ReduceHarm_Defender, 
    AddHarm_Defender, 
    AddEnergy,
    AddCard
}
public class Orning { }

/// <summary>
/// 战斗回合
/// </summary>
public enum BattelRound
{
    NotBattel,
    chupai,
    guaiwu
}

public enum ItemType
{
    BOSS,
    Wall,
    Route,
    Building,
    Trap,
    Monster,
    Elite,
    Ruins
}

public enum Anim_type
{
    siwang,
    daiji,
    paobu,
    nattack,
    passive,
    shouji
}

public enum AttckType
{
    ShortRange,
    LongRange
}


/// <summary>
/// 秘籍效果
/// </summary>
public enum MijiXiaoguo
{
    JiaShang,//buf
    JiaNeng,//能量
    ChouPai,//抽牌
    Liliang,//力量
    HuoLi,//伤害加强
    JiZhi,//减少受到伤害
    JingJi,//警戒
    HuJia,//护甲
}
public enum AllBuff
{ 
AddHarm_Attacker,
ReduceHarm_Defender,
AddHarm_Defender,
ReduceHarm_Attacker,
JingJi,
Liliang,
HuoLi,
JiZhi,
JiaXue,
JianXue,
JiaNeng,
ChouPai
}
public enum AllZhuti {
    DanShang,
    HuJia,
    JiaNeng,
    ChouPai,
    QunShang,
    DanShang_QuanNeng,
    QunShang_QuanNeng
}
/// <param name="fanwei">1自身,2敌方,3所有</param>
public delegate float CallAllBuff(int fanwei,string Buffcode,float bate,float value);
/// <summary>
/// The constructor sets target, buff kind and amount, and nothing changes them later; GetMessage
/// copies the three out. Its nested TreatTarget is a separate type from the same-named enums in the
/// other controllers, so a value needs a cast to move between them.
/// </summary>
public class AddBattelBuff_Controller
{
    public enum TreatTarget
    {
        Self,
        Heroine,
        Enemy
    }
    TreatTarget target;
    BattelBuff_Enum buff;
    int numerical;
    public AddBattelBuff_Controller(TreatTarget target, BattelBuff_Enum buff, int numerical)
    {
        this.buff = buff;
        this.target = target;
        this.numerical = numerical;
    }
    public void GetMessage(ref TreatTarget target, ref BattelBuff_Enum buff, ref int numerical)
    {
        target = this.target;
        buff = this.buff;
        numerical = this.numerical;
    }
}
/// <summary>
/// Same shape and members as AddBattelBuff_Controller; the two are told apart only by their type.
/// </summary>
public class RemoveBattelBuff_Controller
{
    public enum TreatTarget
    {
        Self,
        Heroine,
        Enemy
    }
    TreatTarget target;
    BattelBuff_Enum buff;
    int numerical;
    public RemoveBattelBuff_Controller(TreatTarget target, BattelBuff_Enum buff, int numerical)
    {
        this.buff = buff;
        this.target = target;
        this.numerical = numerical;
    }
    public void GetMessage(ref TreatTarget target, ref BattelBuff_Enum buff, ref int numerical)
    {
        target = this.target;
        buff = this.buff;
        numerical = this.numerical;
    }
}
public class TurnStart_Controller
{
    public enum TreatTarget
    {
        Self,
        Heroine,
        Enemy
    }
    public class BaseValue
    {
        public int block;
        public int buff;
        public int att;

        public string Buff;
        public int buff_value;
        public int buff_round;
        public string Target;


    }
    TreatTarget target;
    public TurnStart_Controller(TreatTarget target)
    {
        this.target = target;
    }
    public void GetMessage(ref TreatTarget target, ref List<BaseValue> baseValue)
    {
        target = this.target;
    }
}
public class Attack_Controller
{
    public string Target;
    public int YuanShiDebuff;
    public int DoubleAtt;
    public bool IsDoubleAtt;
    /// <summary>
    /// Starts with two zero entries, so indexes 0 and 1 can be read before anything is written.
    /// </summary>
    public List<int> att = new List<int> { 0, 0 };
    public bool YiJi;
    public bool WuShi;
    public bool FanShang;
    public bool BlockSkill;

    /// <summary>
    /// att is a list, so the caller receives this same object; changes made through the ref
    /// variable show up in the controller as well.
    /// </summary>
    public void GetMessage(ref string Target, ref int YuanShiDebuff, ref int DoubleAtt, ref bool IsDoubleAtt, ref List<int> att, ref bool YiJi, ref bool WuShi, ref bool FanShang, ref bool BlockSkill)
    {
        Target = this.Target;
        YuanShiDebuff = this.YuanShiDebuff;
        DoubleAtt = this.DoubleAtt;
        IsDoubleAtt = this.IsDoubleAtt;
        att = this.att;
        YiJi = this.YiJi;
        WuShi = this.WuShi;
        FanShang = this.FanShang;
        BlockSkill = this.BlockSkill;

    }

}

public class Skill_Controller
{

    public string Title { get; set; }
    public int block { get; set; }
    public string buff { get; set; }
    public string BuffTarget { get; set; }

    public int draw { get; set; }
    public int energy { get; set; }
    public bool YuanShi { get; set; }
    public bool isSkill { get; set; }
    public bool Wushuang { get; set; }

    public int shuxingbuff_str { get; set; }
    public int shuxingbuff_dex { get; set; }
    public int shuxingbuff_con { get; set; }
    public int shuxingbuff_spi { get; set; }
    public int shuxingbuff_per { get; set; }
    public bool YinYang { get; set; }

    public int shoupaichangduxian { get; set; }
    public int chupaichangduxian { get; set; }


    /// <summary>
    /// Copies fifteen values out; shoupaichangduxian and chupaichangduxian are not included and can
    /// only be read through their properties.
    /// </summary>
    public void GetMessage(ref string Title, ref int block, ref string buff, ref string BuffTarget, ref int draw, ref int energy, ref bool YuanShi, ref bool isSkill, ref bool Wushuang,
                            ref int shuxingbuff_str, ref int shuxingbuff_dex, ref int shuxingbuff_con, ref int shuxingbuff_spi, ref int shuxingbuff_per, ref bool YinYang)
    {
        Title = this.Title;
        block = this.block;
        buff = this.buff;
        BuffTarget = this.BuffTarget;
        draw = this.draw;
        energy = this.energy;
        YuanShi = this.YuanShi;
        isSkill = this.isSkill;
        Wushuang = this.Wushuang;

        shuxingbuff_str = this.shuxingbuff_str;
        shuxingbuff_dex = this.shuxingbuff_dex;
        shuxingbuff_con = this.shuxingbuff_con;
        shuxingbuff_spi = this.shuxingbuff_spi;
        shuxingbuff_per = this.shuxingbuff_per;
        YinYang = this.YinYang;
    }


}
public class AoeSkill_Controller
{
    public string Title;
    public int block;
    public string buff;
    public int att;
    public void GetMessage(ref string Title, ref int block, ref string buff, ref int att)
    {
        Title = this.Title;
        block = this.block;
        buff = this.buff;
        att = this.att;
    }
}
public class TwoAreaReward_Controller
{
    public int shang;
    public int jiaqiang;
    public int gedang;
    public int rantiao;
    public int faxu;
    public int shouhu;
    public int taofan;
    public int yunqi;

    public void GetMessage(ref int shang, ref int jiaqiang, ref int gedang, ref int rantiao, ref int faxu, ref int shouhu, ref int taofan, ref int yunqi)
    {
        shang = this.shang;
        jiaqiang = this.jiaqiang;
        gedang = this.gedang;
        rantiao = this.rantiao;
        faxu = this.faxu;
        shouhu = this.shouhu;
        taofan = this.taofan;
        yunqi = this.yunqi;

    }
}
public class TurnEnd_Controller
{
    public int block;
    public int att;
    public int debuff;
    public void GetMessage(ref int block, ref int att, ref int debuff)
    {
        block = this.block;
        att = this.att;
        debuff = this.debuff;
    }
}
public class SkillSelect_Controller
{
    public List<string> title = new List<string>();
    public List<string> results = new List<string>();
    public string SelectResult = "";
    public void GetMessage(ref List<string> title, ref List<string> results, ref string SelectResult)
    {
        title = this.title;
        results = this.results;
        SelectResult = this.SelectResult;
    }
    /// <summary>
    /// Replaces the lists with new empty ones instead of clearing them. Lists already handed out by
    /// GetMessage keep their old contents and no longer follow this object.
    /// </summary>
    public void Init()
    {
        title = new List<string>();
        results = new List<string>();
        SelectResult = "";
    }
}
public class MyEnemyCardList {
    public List<BattelCard> MyCardList = new List<BattelCard>();
    public List<BattelCard> EnemyCardList = new List<BattelCard>();
    public int addStrong = 0;
    public int addDodge = 0;
    public int addSpirit = 0;
    public int addSkillLimit = -1;
    public int addEnergy = 0;
    public string ChangeCardID = "0";
    /// <summary>
    /// Both card lists go out as the same objects, so the caller and this holder edit one pair of
    /// lists.
    /// </summary>
    public void GetMessage(ref List<BattelCard> MyCardList, ref List<BattelCard> EnemyCardList,
                            ref int addStrong, ref int addDodge, ref int addSpirit, ref int addSkillLimit, ref int addEnergy,ref string ChangeCardID) {
        MyCardList = this.MyCardList;
        EnemyCardList = this.EnemyCardList;
        addEnergy=this.addEnergy;
        addDodge=this.addDodge;
        addSkillLimit=this. addSkillLimit;
        addSpirit=this.addSpirit;
        addStrong = this.addStrong;
        ChangeCardID = this.ChangeCardID;
    
    }


}
public class Attr {
    public int Strength = 0;
    public int Dodge = 0;
    public int Spirit = 0;
    public void GetMessage(ref int Strength, ref int Dodge, ref int Spirit) {
        Strength = this.Strength;
        Dodge = this.Dodge;
        Spirit = this.Spirit;
    
    }
    /// <summary>
    /// Resets in place, unlike the list holders' Init methods, so references to this Attr stay
    /// valid and only its three numbers return to zero.
    /// </summary>
    public void Init() {
        Strength = 0;
        Dodge = 0;
        Spirit = 0;
    
    }
}

public class NeedEquipment
{
    public List<string> title = new List<string>();
    public List<Orning> OrningReward = new List<Orning>();
    public void GetMessage(ref List<string> title, ref List<Orning> OrningReward)
    {
        title = this.title;
        OrningReward = this.OrningReward;
    }
    /// <summary>
    /// Like SkillSelect_Controller.Init, this swaps in fresh lists rather than emptying the old
    /// ones.
    /// </summary>
    public void Init()
    {
        title = new List<string>();
        OrningReward = new List<Orning>();

    }
}




/// <summary>
/// 战斗Controller
/// </summary>
public class Battel_Controller : MonoBehaviour {
    public UILabel BarName;
    public UISlider BarProgress;

    public UILabel num;
    public UISlider Progress;
    public SkinnedMeshRenderer mesh;
    /// <summary>
    /// These fields are shared between the entry points and the coroutines. startValue and speed
    /// are copied into locals when a coroutine starts. right is read on every step, so a later call
    /// can flip the direction of a coroutine that is still running.
    /// </summary>
    float startValue;
    float speed = 2;
    bool right;
    /// <summary>
    /// 播放血量
    /// </summary>
    public void Change_blood(float target,float value,bool speed) {
        startValue = value;
        if (speed)
        {
            this.speed = 3;
            right = true;
        }
        else { 
            this.speed = 2;
            right = false;
        }
        StartCoroutine(Blood_Change(target));
    }
    /// <summary>
    /// Same setup as Change_blood, but Bar_Change moves the other way: true falls at 3 per second
    /// and false rises at 2. For example, going from 1.0 to 0.4 with true covers 0.6 at 3 per
    /// second, so the bar reaches the target after about 0.2 seconds.
    /// </summary>
    public void Change_Bar(float target, float value, bool speed)
    {
        startValue = value;
        if (speed)
        {
            this.speed = 3;
            right = true;
        }
        else
        {
            this.speed = 2;
            right = false;
        }
        StartCoroutine(Bar_Change(target));
    }

    /// <summary>
    /// Moves the bar toward target one frame at a time and snaps to target once it passes. Note the
    /// direction is the reverse of Blood_Change: right here means decreasing.
    /// </summary>
    public IEnumerator Bar_Change(float target)
    {

        float current = startValue;
        float speed = this.speed;
        // Exact float equality seldom holds. The loop really ends on the overshoot checks, so if
        // the direction points away from target it never ends.
        while (current != target)
        {
            // Multiplying by the frame time makes speed a rate per second rather than a rate per
            // frame.
            float step = Time.deltaTime * speed;
            if (right)
            {
                current -= step;

            }
            else
            {
                current += step;
            }
            // Both sliders get the in-between value so they move together.
            Progress.value = current;

            BarProgress.value = current;

            if (right)
            {
                // Passing the target is the usual exit: the overshoot is clamped back to target on
                // both sliders before the loop is left.
                if (current < target)
                {
                    BarProgress.value = target;
                    Progress.value = target;
                    current = target;
                    break;
                }
            }
            else
            {
                if (current > target)
                {
                    BarProgress.value = target;
                    Progress.value = target;
                    current = target;

                    break;
                }
            }

            // WaitForSeconds(0) resumes on the next frame, so the loop takes one step per frame.
            yield return new WaitForSeconds(0);
        }

        



        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Mirror of Bar_Change in which right means increasing, plus a one-time rate change after the
    /// first step.
    /// </summary>
    public IEnumerator Blood_Change(float target) {
        float speed = this.speed;
        float current = startValue;
        while (current != target) {
            float step=Time.deltaTime*speed;
            if (right)
            {
                current +=step;

            }
            else {
                current -= step;
            }
            Progress.value = current;
            
            // The switch changes the local speed only after the first step. It starts at the
            // caller's 2 (3 when fast), so later steps run at 5 (10) per second. For example, a
            // change from 1.0 to 0.5 takes about 0.1 seconds after the first frame.
            switch (speed) { 
                case 1:
                    speed = 5;
                    break;
               case 2:
                    speed = 5;
                    break;
                 case 3:
                    speed = 10;
                    break;
            }
            BarProgress.value = current;
            
            if (right)
            {
                // Same clamp as Bar_Change, with the overshoot test turned around to match the
                // reversed direction.
                if (current > target)
                {
                    BarProgress.value = target;
                    Progress.value = target;
                    current = target;
                
                    break;
                }
            }
            else {
                if (current < target)
                {
                    BarProgress.value = target;
                    Progress.value = target;
                    current = target;
                    
                    break;
                }
            }

            yield return new WaitForSeconds(0);
        }
        if (current > target) {
            BarProgress.value = target;
            Progress.value = target;
        }
        if (current < target)
        {
            BarProgress.value = target;
            Progress.value = target;
        }


        yield return new WaitForSeconds(0);
    }
}
