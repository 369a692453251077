/*
 * Data holders for attack, block and numbered card types, each with a GetMessage method that
 * copies values out through ref parameters. Class-typed values such as Del are handed over as the
 * same object. Two classes implement empty marker interfaces and act on game state through
 * singleton managers: one removes shield through the head panel manager, and the other puts a card
 * back into the hand through the card manager.
 */
using UnityEngine;

/// <summary>
/// Auto-properties start at zero or null until the code that builds the item sets them. The two
/// GetMessage overloads differ in what they copy.
/// </summary>
public class AttackItemController
{
    public string Name { get; set; }
    public int Att { get; set; }
    public string Target { get; set; }
    public int Times { get; set; }
    public string boom { get; set; }
    public string Buff { get; set; }
    public int BuffValue { get; set; }
    public int harm { get; set; }
    public int multi { get; set; }
    public int DoubleAttack { get; set; }
    public int Energy { get; set; }
    public int Draw { get; set; }
    public int block { get; set; }
    public int UseNum { get; set; }

    public int shuxingbuff_str { get; set; }
    public int shuxingbuff_dex { get; set; }
    public int shuxingbuff_con { get; set; }
    public int shuxingbuff_spi { get; set; }
    public int shuxingbuff_per { get; set; }


    public DelSkillItem Del;

    /// <summary>
    /// Copies the fourteen values from Name to UseNum, plus the Del reference, so the caller and
    /// this object share one DelSkillItem.
    /// </summary>
    public void GetMessage(ref string Name, ref int Att, ref string Target, ref int Times, ref string boom, ref string Buff, ref int BuffValue, ref int harm, ref int multi, ref int DoubleAttack, ref int Energy, ref int Draw, ref int block, ref int UseNum, ref DelSkillItem Del)
    {
        Name = this.Name;
        Att = this.Att;
        Target = this.Target;
        Times = this.Times;
        boom = this.boom;
        Buff = this.Buff;
        BuffValue = this.BuffValue;
        harm = this.harm;
        multi = this.multi;
        DoubleAttack = this.DoubleAttack;
        Energy = this.Energy;
        Draw = this.Draw;
        block = this.block;
        UseNum = this.UseNum;
        Del = this.Del;


    }
    /// <summary>
    /// Copies the same fourteen values as the shorter overload, but not Del.
    /// </summary>
    public void GetMessage(ref string Name, ref int Att, ref string Target, ref int Times, ref string boom, ref string Buff, ref int BuffValue,
                            ref int harm, ref int multi, ref int DoubleAttack, ref int Energy, ref int Draw, ref int block, ref int UseNum,
                            ref int shuxingbuff_str, ref int shuxingbuff_dex, ref int shuxingbuff_con, ref int shuxingbuff_spi, ref int shuxingbuff_per)
    {

        Name = this.Name;
        Att = this.Att;
        Target = this.Target;
        Times = this.Times;
        boom = this.boom;
        Buff = this.Buff;
        BuffValue = this.BuffValue;
        harm = this.harm;
        multi = this.multi;
        DoubleAttack = this.DoubleAttack;
        Energy = this.Energy;
        Draw = this.Draw;
        block = this.block;
        UseNum = this.UseNum;

        this.shuxingbuff_str = shuxingbuff_str;
        this.shuxingbuff_dex = shuxingbuff_dex;
        this.shuxingbuff_con = shuxingbuff_con;
        this.shuxingbuff_spi = shuxingbuff_spi;
        this.shuxingbuff_per = shuxingbuff_per;
    }

}
/// <summary>
/// Block counterpart of AttackItemController. DelAbsorb is its only bool, and it follows the same
/// pattern of two overloads.
/// </summary>
public class BlockItemController
{
    public string Name { get; set; }
    public int block { get; set; }
    public int harm { get; set; }
    public string Target { get; set; }
    public string buff { get; set; }
    public int BuffValue { get; set; }
    public int multi { get; set; }
    public int Energy { get; set; }
    public bool DelAbsorb { get; set; }
    public int Draw { get; set; }
    public int Absorbentpower { get; set; }
    public int DoubleBlock { get; set; }
    public int UseNum { get; set; }

    public int shuxingbuff_str { get; set; }
    public int shuxingbuff_dex { get; set; }
    public int shuxingbuff_con { get; set; }
    public int shuxingbuff_spi { get; set; }
    public int shuxingbuff_per { get; set; }
    public DelSkillItem Del;

    /// <summary>
    /// Copies the thirteen values from Name to UseNum and the shared Del reference.
    /// </summary>
    public void GetMessage(ref string Name, ref int block, ref int harm, ref string Target, ref string buff, ref int BuffValue, ref int multi, ref int Energy, ref bool DelAbsorb, ref int Draw, ref int Absorbentpower, ref int DoubleBlock, ref int UseNum, ref DelSkillItem Del)
    {
        Name = this.Name;
        block = this.block;
        harm = this.harm;
        Target = this.Target;
        buff = this.buff;
        BuffValue = this.BuffValue;
        multi = this.multi;
        Energy = this.Energy;
        DelAbsorb = this.DelAbsorb;
        Draw = this.Draw;
        Absorbentpower = this.Absorbentpower;
        DoubleBlock = this.DoubleBlock;
        UseNum = this.UseNum;

        Del = this.Del;

    }
    /// <summary>
    /// Copies the same thirteen values as the overload above, without Del.
    /// </summary>
    public void GetMessage(ref string Name, ref int block, ref int harm, ref string Target, ref string buff, ref int BuffValue, ref int multi, ref int Energy, ref bool DelAbsorb, ref int Draw, ref int Absorbentpower, ref int DoubleBlock, ref int UseNum,
                            ref int shuxingbuff_str, ref int shuxingbuff_dex, ref int shuxingbuff_con, ref int shuxingbuff_spi, ref int shuxingbuff_per)
    {
        Name = this.Name;
        block = this.block;
        harm = this.harm;
        Target = this.Target;
        buff = this.buff;
        BuffValue = this.BuffValue;
        multi = this.multi;
        Energy = this.Energy;
        DelAbsorb = this.DelAbsorb;
        Draw = this.Draw;
        Absorbentpower = this.Absorbentpower;
        DoubleBlock = this.DoubleBlock;
        UseNum = this.UseNum;

        this.shuxingbuff_str = shuxingbuff_str;
        this.shuxingbuff_dex = shuxingbuff_dex;
        this.shuxingbuff_con = shuxingbuff_con;
        this.shuxingbuff_spi = shuxingbuff_spi;
        this.shuxingbuff_per = shuxingbuff_per;
    }
}


/// <summary>
/// Plain public fields. GetMessage copies all eight out, and Del goes out as the same instance.
/// </summary>
public class Type_2_Card_DelSkillController
{
    public string Title;
    public int Multiple;
    public int Attach;
    public int HarmNum;

    public int Energy;
    public int DrawCardNum;
    public DelSkillItem Del;
    public string Target;
    public void GetMessage(ref string Title, ref int Multiple, ref int Attach, ref int HarmNum, ref int Energy, ref int DrawCardNum, ref DelSkillItem Del, ref string Target)
    {
        Title = this.Title;
        Multiple = this.Multiple;
        Attach = this.Attach;
        HarmNum = this.HarmNum;
        Energy = this.Energy;
        DrawCardNum = this.DrawCardNum;
        Del = this.Del;
        Target = this.Target;
    }

}

/// <summary>
/// Buff here is a long, unlike the string buff fields of the item controllers, so the two forms
/// cannot be assigned to each other without conversion. GetMessage copies all eight fields.
/// </summary>
public class Type_3_Card_Dispose
{
    public string Title;
    public int Block;
    public string YinYang;
    public int Mul;
    public string Key;
    public long Buff;
    public int Value;
    public int VF;
    public void GetMessage(ref string Title, ref int Block, ref string YinYang, ref int Mul, ref string Key, ref long Buff, ref int Value, ref int VF)
    {
        Title = this.Title;
        Block = this.Block;
        YinYang = this.YinYang;
        Mul = this.Mul;
        Key = this.Key;
        Buff = this.Buff;
        Value = this.Value;
        VF = this.VF;
    }
}
/// <summary>
/// Extends the Type_3 field set with Block_Mul, Draw and Energy. GetMessage copies all eleven
/// fields in declaration order.
/// </summary>
public class Type_4_Card_Dispose
{
    public string Title;
    public int Block;
    public int Block_Mul;
    public string YinYang;
    public int Mul;
    public string Key;
    public long Buff;
    public int Value;
    public int VF;
    public int Draw;
    public int Energy;


    public void GetMessage(ref string Title, ref int Block, ref int Block_Mul, ref string YinYang, ref int Mul, ref string Key,
                            ref long Buff, ref int Value, ref int VF, ref int Draw, ref int Energy)
    {
        Title = this.Title;
        Block = this.Block;
        Block_Mul = this.Block_Mul;
        YinYang = this.YinYang;
        Mul = this.Mul;
        Key = this.Key;
        Buff = this.Buff;
        Value = this.Value;
        VF = this.VF;
        Draw = this.Draw;
        Energy = this.Energy;
    }
}
/// <summary>
/// Holds only the key, long buff and value of the Type_3 layout, and GetMessage copies all three
/// out.
/// </summary>
public class Type_5_Card_Dispose
{
    public string Key;
    public long Buff;
    public int Value;
    public void GetMessage(ref string Key, ref long Buff, ref int Value)
    {
        Key = this.Key;
        Buff = this.Buff;
        Value = this.Value;
    }
}

/// <summary>
/// Adds InfuseHit and four column and row pairs to the Type_3 style fields.
/// </summary>
public class Type_7_Card_Dispose
{
    public string Title;
    public int Block;
    public int Multiple;
    public int Energy;
    public string Key;
    public int Value;
    /// <summary>
    /// 灌注有效值
    /// </summary>
    public int InfuseHit;
    public int col1;
    public int row1;
    public int col2;
    public int row2;
    public int col3;
    public int row3;
    public int col4;
    public int row4;
    /// <summary>
    /// The first seven values, up to and including InfuseHit, are copied out to the caller.
    /// </summary>
    public void GetMessage(ref string Title, ref int Block, ref int Multiple, ref int Energy,
                            ref string Key, ref int Value, ref int InfuseHit, ref int col1, ref int row1, ref int col2, ref int row2, ref int col3, ref int row3, ref int col4, ref int row4)
    {
        Title = this.Title;
        Block = this.Block;
        Multiple = this.Multiple;
        Energy = this.Energy;
        Key = this.Key;
        Value = this.Value;

        InfuseHit = this.InfuseHit;

        this.col1 = col1;
        this.row1 = row1;
        this.col2 = col2;
        this.row2 = row2;
        this.col3 = col3;
        this.row3 = row3;
        this.col4 = col4;
        this.row4 = row4;
    }
}


public class Type_8_Card_Dispose
{
    public string Title;
    public int Block;
    public int Multiple;
    public int Energy;
    public string Key;
    public int Value;
    public int col1;
    public int row1;
    public int HitBuff_col1;
    public int HitBuff_row1;
    public int HitBuff_col2;
    public int HitBuff_row2;
    public int HitBuff_Energy;
    public void GetMessage(ref string Title, ref int Block, ref int Multiple, ref int Energy, ref string Key, ref int Value,
                            ref int col1, ref int row1, ref int HitBuff_col1, ref int HitBuff_row1, ref int HitBuff_col2, ref int HitBuff_row2, ref int HitBuff_Energy)
    {
        this.Title = Title;
        this.Block = Block;
        this.Multiple = Multiple;
        this.Energy = Energy;
        this.Key = Key;
        this.Value = Value;

        this.col1 = col1;
        this.row1 = row1;
        this.HitBuff_col1 = HitBuff_col1;
        this.HitBuff_row1 = HitBuff_row1;
        this.HitBuff_col2 = HitBuff_col2;
        this.HitBuff_row2 = HitBuff_row2;
        this.HitBuff_Energy = HitBuff_Energy;
    }


}

/// <summary>
/// Empty class; the item controllers carry it in their Del fields and hand the same instance out.
/// </summary>
public class DelSkillItem { }

/// <summary>
/// Empty marker interfaces. The methods live on the implementing classes, so calling them needs the
/// concrete type, not an interface reference.
/// </summary>
public interface RemoveCardShield { }

public interface BackCard { }

public class RemoveCardShield_imblament : RemoveCardShield {
    public RemoveCardShield remove;
    /// <summary>
    /// Forwards ownerIndex and value to RemoveShield on the head panel manager's shared instance.
    /// </summary>
    public void SetRemove(int ownerIndex, int guestIndex, int value) {
        HeadPanelManager.getInstance().RemoveShield(ownerIndex,value);
    }
}

public class BackCard_imblament : BackCard {
    public BackCard back;
    /// <summary>
    /// Looks the card up by the code in value, then sets NowLimit to the level the card manager
    /// reports for that card ID. NowLimit has to be set first because AddShouPai receives it as the
    /// level of the single copy it adds to the hand.
    /// </summary>
    public void BackCard(int ownerindex,int guestindex,int value) {
        BattelCard c = GlobalDic.getInstance().GetBattelCardByCode(value);
        c.NowLimit = CardManager.getInstance().FindMyCodeMaxLeve(c.CardID);
        CardManager.getInstance().AddShouPai(c.CardID,1,c.NowLimit);
        Debug.Log("getin");
    }


}
