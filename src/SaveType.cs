using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏存档数据
/// </summary>
public class SaveType
{
    /// <summary>
    /// 存储每个节点的信息
    /// </summary>
    public List<ItemInformation> ItemInformationList { get; set; }

    /// <summary>
    /// 保存角色X
    /// </summary>
    public int hero_x { get; set; }
    /// <summary>
    /// 保存角色Y
    /// </summary>
    public int hero_y { get; set; }
    /// <summary>
    /// 保存角色
    /// </summary>
    public int herorotation { get; set; }
    /// <summary>
    /// 保存随机种子
    /// </summary>
    public int Seet { get; set; }

    /// <summary>
    /// 保存角色当前游戏进度
    /// </summary>
    public GameProgress Progress { get; set; }

    /// <summary>
    ///角色商店密籍
    /// </summary>
    public ShopCardALLItem ShopCardALLItem { get; set; }

    /// <summary>
    /// 角色商店道具
    /// </summary>
    public List<YuanShi> YuanShiLis { get; set; }

    /// <summary>
    /// BUFF商店
    /// </summary>
    public BuffProShopALLItem BuffProShopALLItem { get; set; }
}


/// <summary>
/// 商店总存储
/// </summary>
public class ShopCardALLItem
{
    public ShopCardALLItem Clone()
    {
        // Shallow copy: the clone shares ShopCardItemList with the source.
        return (ShopCardALLItem)this.MemberwiseClone();
    }

    /// <value>The shengji.</value>
    public int Shengji { get; set; }

    /// <value>The yiwang.</value>
    public int Yiwang { get; set; }

    public List<ShopCardItem> ShopCardItemList = new List<ShopCardItem>();
}


public class ShopCardItem
{
    /// <value>The card.</value>
    public BattelCard card { get; set; }

    /// <value>The mony.</value>
    public int mony { get; set; }

    /// <value><c>true</c> if issold; otherwise, <c>false</c>.</value>
    public bool issold { get; set; }
}



public class BuffProShopALLItem
{
    public List<int> moneylist = new List<int>();
    public List<SceneBuff> bufflist = new List<SceneBuff>();
    public List<PropItemData> proplist = new List<PropItemData>();

    /// <summary>
    /// 希鲁
    /// </summary>
    public int XiLi { get; set; }

    public BuffProShopALLItem Clone()
    {
        // Shallow copy: all three lists are shared with the source, so changing one changes both.
        return (BuffProShopALLItem)this.MemberwiseClone();
    }
}
