/*
 * Holds ItemInformation, a grid position, item type and battle model record, and HeroData, a
 * singleton set in Awake.
 */
using UnityEngine;

public class ItemInformation
{
   public int x { get; set; }//列数
   public int y { get; set; }//行数
   public ItemType ItemType {get; set;}
   public int BattelModelID { get; set; }//战斗模型
}

public class HeroData:MonoBehaviour
{
    private static HeroData instance;

    public static HeroData getInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }
}
