/*
 * Holds plain data rows: character attributes, keyword texts, buffs in scene and battle kinds,
 * battle cards and their QuanFa data. Each row is a set of auto-properties with a Clone method
 * built on MemberwiseClone, so a copy gets its own value fields while reference fields still point
 * at the same objects. SceneBuff and BattelBuff extend BaseBuff, and BattelBuff also carries a
 * delegate that Trig fires with an integer.
 */
using UnityEngine;
using System;

#region Attribute表
public class Attribute
{
    public int ID { get; set; }

    public string Code { get; set; }

    public string Name { get; set; } //名字

    public int Max_hp { get; set; }

    public string shengpin { get; set; }

    public string jineng { get; set; }

    public int InitMoney { get; set; }//初始金钱

    public string Image { get; set; }//头像



    /// <summary>
    /// Shallow copy; every field here is an int or an immutable string, so the copy can be edited
    /// without touching the source row.
    /// </summary>
    public Attribute Clone()
    {
        return (Attribute)this.MemberwiseClone();
    }
}
#endregion


#region WordKey表
public class WordKey
{
    public string KeyName { get; set; }

    public string Introduce { get; set; }

    public WordKey Clone()
    {
        return (WordKey)this.MemberwiseClone();
    }
}
#endregion

#region 底栏BUFF表
public class BaseBuff
{
    public string BuffCode { get; set; }

    public string BuffName { get; set; } //名字

    public string UpgradeBuffName { get; set; } //名字

    public string Introduce { get; set; }  //介绍

    public string UpgradeIntroduce { get; set; }  //介绍

    public string ImageStr { get; set; } //图片名



    /// <summary>
    /// MemberwiseClone copies the runtime type, so calling this through a BaseBuff reference on a
    /// SceneBuff or BattelBuff still gives a full derived copy, only typed as BaseBuff.
    /// </summary>
    public BaseBuff Clone()
    {
        return (BaseBuff)this.MemberwiseClone();
    }
}

#region 场景装备BUFF
public class SceneBuff : BaseBuff
{
    public int BuffNumber { get; set; } //编号

    public string BuffGrade { get; set; } //品阶

    public string BattelEvent { get; set; } //事件

    public int Value { get; set; }

    public string CombatTrigger { get; set; } //战斗触发

    public string Type { get; set; }  //道具类型

    public int Money { get; set; }  //价格

    public string OrdinaryBuff{get; set;} //非战斗效果

    /// <summary>
    /// Hides rather than overrides the base Clone, so this typed version is picked only when the
    /// variable's static type is SceneBuff.
    /// </summary>
    public new SceneBuff Clone()
    {
        return (SceneBuff)this.MemberwiseClone();
    }
}
#endregion

#region 战斗中BUFF
public class BattelBuff : BaseBuff
{
    public float OrdinaryValue { get; set; }  //原始效果

    public float UpgradeValue { get; set; }   //升级效果

    public int NowLevel { get; set; } //目前等级

    public int time { get; set; }   //持续时间

    public bool AllBatell { get; set; }  //是否是群体效果

    public int value { set; get; }

    public string RoundUnit { get; set; } //回合单元

    public string TongJi { get; set; } //统计器类型


    public BattelBuff_Enum BattelBuff_Enum { get; set; }



    public new BattelBuff Clone()
    {
        return (BattelBuff)this.MemberwiseClone();
    }

    public delegate void BuffEvent(int nub);

    /// <summary>
    /// Copied by reference in Clone, so a cloned buff starts with the same handlers; a later += on
    /// one copy builds a new delegate and leaves the other copy's handlers unchanged.
    /// </summary>
    public BuffEvent tickEvent;

    /// <summary>
    /// Hands its argument, not the value property, to the handlers; the null check lets a buff with
    /// no subscriber be ticked without throwing.
    /// </summary>
    public void Trig(int value)
    {
        if (tickEvent != null)
        {
            tickEvent(value);
        }
    }
}
#endregion


#endregion

#region 战斗卡牌表
[Serializable]
public class BattelCard
{
    public int BattelCardID { get; set; }

    public int CardID { get; set; }

    public string Pinzhi { get; set; }  //品质

    public string CardCode { get; set; }

    public string CardName { get; set; }

    public string Introduce { get; set; }

    public string UpgradeIntroduce { get; set; }

    public string ImageStr { get; set; }

    public int GradeLimit { get; set; }

    public int NowLimit { get; set; }

    public int Energy { get; set; }

    public string Hero { get; set; }

    public string CardType { get; set; }  //combat 战斗牌   defend 防御

    public CardTarget CardTarget { get; set; }

    public int OrdinaryValue { get; set; }

    public int UpgradeValue { get; set; }

    public string OrdinaryBuff { get; set; }

    public string UpgradeBuff { get; set; }

    public int UpgradeEnergy { get; set; }

    public bool IsAttack { get; set; } //是否是 攻击卡牌

    public string Keyword { get; set; }  //关键词

    public int CardMoney { get; set; }  //价格


    public QuanFa QuanFa { get; set; }

    /// <summary>
    /// Shallow copy: the clone shares the same QuanFa object, so setting QuanFa properties through
    /// one card changes them for the other.
    /// </summary>
    public BattelCard Clone()
    {
        return (BattelCard)this.MemberwiseClone();
    }

    /// <summary>
    /// Sets NowLimit to 1 on this same instance and returns it, so it can be chained after Clone to
    /// get an altered copy.
    /// </summary>
    public BattelCard AddNowLevel()
    {
        this.NowLimit = 1;
        return this;
    }
}
#endregion

#region 拳法
[Serializable]
public class QuanFa
{
    public string Zhuti { get; set; }  //主题

    public string QuanFaType { get; set; }  //拳法总类

    public int QuanFaOrdinaryValue { get; set; }  //原始效果

    public int QuanFaUpgradeValue { get; set; }   //升级效果

    public string QuanFaOrdinaryBuff { get; set; }  //原始附属buffCode  全是加法

    public string QuanFaUpgradeBuff { get; set; }  //升级附属buffCode  全是加法
}
#endregion
