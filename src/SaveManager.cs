/*
 * Takes a snapshot of the current run. SaveData pulls shop contents, map nodes, hero position and
 * rotation, the random seed and the player's progress from the other managers into a new SaveType,
 * then passes it to DateManager.SaveData. ClearSaveData writes an empty SaveType the same way, and
 * reading goes back through DateManager rather than the cached SaveItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    private static SaveManager instance;

    /// <summary>
    /// Instance.
    /// </summary>
    public static SaveManager getInstance()
    {
        return instance;
    }
    private bool first;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        instance = this;
        first = true;
    }

    private SaveType SaveItem;

    /// <summary>
    /// Gets the date of the save.
    /// </summary>
    /// <returns>The save date.</returns>
    public SaveType GetSaveDate()
    {
        // Returns whatever DateManager currently holds, not the SaveItem cached by this class.
        return DateManager.getInstance().GetData();
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    public void SaveData(bool needinitseet = true)
    {
        Debug.Log("保存游戏进度");
        first = false;
        SaveType save = new SaveType();

        //保存角色商店密籍
        save.ShopCardALLItem = CityEventPanel.getInstance().GetShopCardALLItem();

        //保存角色商店道具
        save.YuanShiLis = CityEventPanel.getInstance().GetYuanShiList();
        //保存角色BUFF商店
        save.BuffProShopALLItem = BuffProShop.getInstance().GetBuffProShopALLItemList();

        //保存角色节点
        save.ItemInformationList = MoveManager.getInstance().GetSaveList();

        //保存角色位置x
        save.hero_x = MoveManager.getInstance().Gethero_X();

        //保存角色位置y
        save.hero_y = MoveManager.getInstance().Gethero_Y();


        // By default a fresh time-based seed is set before storing, so the saved seed is the one
        // every later draw uses; with needinitseet false the seed already in use is stored.
        if (needinitseet)
        {
            //随机数种子。
            RandomManager.getInstance().InitSeet(0);
        }
        //随机数种子。
        save.Seet = RandomManager.getInstance().GetSeet();

        float heroset = 0;
        // If no battle hero can be read, the exception is swallowed and 0 is stored.
        // Convert.ToInt32 rounds to the nearest integer, so a Y angle of 89.6 is saved as 90.
        try
        {
            heroset = BattelManager.getInstance().GetHero().transform.localEulerAngles.y;
        }
        catch (System.Exception)
        {

        }
        save.herorotation = 0;
        try
        {
            save.herorotation = System.Convert.ToInt32(heroset);
        }
        catch (System.Exception)
        {


        }

        // 游戏进度
        GameProgress p = new GameProgress();
        p.Money = HeadPanelManager.getInstance().GetMoney();
        p.MaxHp = HeadPanelManager.getInstance().GetMaxHP();
        p.NowHp = HeadPanelManager.getInstance().GetNowHP();
        p.NanDu = MainSceneManager.getInstance().GetNandu();
        p.CengShu = MainSceneManager.getInstance().GetCengshu();
        p.ChooseHero = MainSceneManager.getInstance().GetHeroId();
        p.PropList = PropPanelManager.getInstance().GetPropList();
        List<BattelCard> ziChuangCards = new List<BattelCard>();
        for (int i = 0; i < CardManager.getInstance().GetAllCard().Count; i++)
        {
            if (CardManager.getInstance().GetAllCard()[i].CardCode.Contains("zichuang") || CardManager.getInstance().GetAllCard()[i].CardCode.Contains("zhuxianyin"))
            {
                //直接保存到自创卡牌不然再次加载卡牌默认为之前的值
                ziChuangCards.Add(CardManager.getInstance().GetAllCard()[i].Clone());
            }
            else
            {
                // Other cards are saved only by ID and NowLimit, appended as ID*1*NowLimit_; for
                // example CardID 12 with NowLimit 1 adds 12*1*1_.
                p.CardList += (CardManager.getInstance().GetAllCard()[i].CardID + "*1*" + CardManager.getInstance().GetAllCard()[i].NowLimit + "_");
            }
        }
        p.ZiChuangList = ziChuangCards;
        p.SceneBuff = HeadPanelManager.getInstance().GetSceneBuffSaveList();
        // GetCD receives the filled progress, and its return value replaces p before it is stored.
        p = SkillManager.getInstance().GetCD(p);

        save.Progress = p;
        
        SaveItem = save;
        DateManager.getInstance().SaveData(SaveItem);
    }


    /// <summary>
    /// 清空存档
    /// </summary>
    public void ClearSaveData()
    {
        SaveItem = null;
        SaveItem = new SaveType();
        // The empty SaveType overwrites whatever DateManager held.
        DateManager.getInstance().SaveData(SaveItem);
    }

}
