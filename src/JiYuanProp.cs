/*
 * Groups candidate rewards as separate lists of buffs, cards and items, plus an isneedmoney flag.
 */
using System.Collections.Generic;
public class JiYuanProp
{
    public List<SceneBuff> buff
    {
        get;
        set;
    }
    public List<BattelCard> card
    {
        get;
        set;
    }
    public List<PropItemData> PropItem
    {
        get;
        set;
    }
    public bool isneedmoney
    {
        get;
        set;
    }
}
