/*
 * Builds a 16 by 8 grid of tile objects and registers each tile with MoveManager. SetType colours
 * tiles by ItemType by swapping the tile's material, and for Monster, Elite and BOSS tiles it can
 * draw a monster ID by tier. A fresh run calls InitSceneItem, then InitSceneItemEvent, which
 * places the hero start, a BOSS, a town and random monster, elite and trap tiles. A loaded run
 * calls InitSceneItem, then InitSceneItemEvent_BySave, which restores tile types and spawns models
 * from the save. KuaJie resets the existing grid in place and repeats placement and model
 * spawning. SetRewardCardList builds post-battle rewards from duplicate-free card and buff draws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so getInstance returns null until this component has woken.
    /// </summary>
    private static ItemManager instance;

    //移动鼠标后的提示
    public UILabel GroundTipsLabel;

    //方格原型
    public GameObject reference;

    //方块离开时 临时存储用的材质
    public Material qianlan, shenlan, hong, huang, bai, fen, lv;

    //方格父类
    public GameObject parent;


    //地图布局，X -Y
    private int Map_x = 16;
    /// <summary>
    /// Grid size in tiles is Map_x columns (16) by Map_y rows (8). The outer ring becomes Wall,
    /// which leaves 14 by 6 = 84 interior Route tiles for placement.
    /// </summary>
    private int Map_y = 8;


    //层数
    private int LayerNumber = 1;
    void Awake() {
        instance = this;
    }
    public static ItemManager getInstance() {
        return instance;
    }
    /// <summary>   
    /// 改变鼠标移动的时候的提示
    /// </summary>
    /// <param name="str"></param>
    public void ChangeTips(string str) {

        GroundTipsLabel.text = str;
    }

    /// <summary>
    /// 增加层数
    /// </summary>
    public void AddLayer() {

        // Nothing in this class resets LayerNumber; AddLayer is the only place it changes.
        LayerNumber++;
    }
    public int GetLayer() {
        return LayerNumber;
    }
    /// <summary>
    /// 初始化场景的地面格子
    /// </summary>
    public void InitSceneItem() {
        // MoveManager's tile table is cleared and then sized to mapX by mapY before the SetObjs
        // calls below register each tile into it.
        MoveManager.getInstance().ClearObjs();
        int mapX = Map_x;
        int mapY = Map_y;

        MoveManager.getInstance().InitObjs(mapX, mapY);



        for (int i = 0; i < mapX; i++) {
            for (int j = 0; j < mapY; j++) {
                // Tiles are spaced 1.4 units apart on the X/Z plane, so tile (3, 2) sits at (4.2,
                // 0, 2.8). The grid indices are written into the tile's Informtion so the tile
                // knows its own cell.
                GameObject da = Instantiate(reference, new Vector3(i * 1.4f, 0.0f, j * 1.4f), Quaternion.identity);
                da.transform.GetComponent<Item>().Informtion.x = i;
                da.transform.GetComponent<Item>().Informtion.y = j;
                MoveManager.getInstance().SetObjs(i, j, da.GetComponent<Item>());
                da.transform.parent = parent.transform;

                //初始化边界的类型和路线
                if (j == 0 || j == Map_y - 1 || i == 0 || i == Map_x - 1) {

                    // This is the border test. Column 0 or 15, or row 0 or 7, becomes Wall: (0, 4)
                    // and (5, 7) are Wall, while (5, 4) is Route.
                    SetType(da.transform.GetComponent<Item>(), ItemType.Wall);

                } else {
                    SetType(da.transform.GetComponent<Item>(), ItemType.Route);
                }
            }
        }

    }
    /// <summary>
    /// 初始化地图怪物
    /// </summary>
    private void InitMonster() {

        // The drawn count goes to SetTypePosition, which may place fewer tiles if it runs out of
        // attempts.
        int acoinnub = RandomManager.getInstance().RandomRange(6, 8);

        SetTypePosition(ItemType.Monster, acoinnub);
    }
    /// <summary>
    /// 初始化精英
    /// </summary>
    private void InitElite() {
        int acoinnub = RandomManager.getInstance().RandomRange(3, 5);

        SetTypePosition(ItemType.Elite, acoinnub);
    }
    /// <summary>
    /// 初始化陷阱
    /// </summary>
    private void InitTrap() {

        int acoinnub = RandomManager.getInstance().RandomRange(6, 8);

        SetTypePosition(ItemType.Trap, acoinnub);
    }

    /// <summary>
    /// 根据读档读取 生成物品上的东西
    /// </summary>
    /// <param name="SaveType"></param>
    public void InitSceneItemEvent_BySave(SaveType SaveType) {
        //先把主角摆放

        MoveManager.getInstance().SetPosition(SaveType.hero_x, SaveType.hero_y);

        // The hero prefab path comes from MainSceneManager. The hero is put on the saved tile, and
        // the saved Y rotation is applied after the tile rotation that was copied just before it.
        GameObject refe = ((GameObject)Resources.Load(MainSceneManager.getInstance().GetHeroModel(), typeof(GameObject)));
        GameObject heroObject = Instantiate(refe);
        heroObject.name = "zhujue";
        heroObject.transform.position = MoveManager.getInstance().GetObjs(SaveType.hero_x, SaveType.hero_y).transform.position;
        heroObject.transform.rotation = MoveManager.getInstance().GetObjs(SaveType.hero_x, SaveType.hero_y).transform.rotation;
        heroObject.transform.localEulerAngles = new Vector3(0, SaveType.herorotation, 0);

        // BattelManager keeps this Hero, and KuaJie later uses it to send the hero back to tile
        // (1, 1).
        BattelManager.getInstance().SetHero(heroObject.GetComponent<Hero>());



        //摆放每个方块上的怪物那些东西
        for (int i = 0; i < SaveType.ItemInformationList.Count; i++) {

            Item scene = MoveManager.getInstance().GetObjs(SaveType.ItemInformationList[i].x, SaveType.ItemInformationList[i].y);

            // Passing false keeps the saved BattelModelID instead of drawing a new random monster.
            SetType(scene, SaveType.ItemInformationList[i].ItemType, false);

            // A model is spawned only for combat types with a nonzero saved BattelModelID. The
            // saved value is the lookup key for MonsterInformationByCode, and InitItemModel then
            // stores the found monster's ID. All other entries only get their type set.
            if (SaveType.ItemInformationList[i].BattelModelID != 0 &&
                (SaveType.ItemInformationList[i].ItemType == ItemType.Monster ||
                SaveType.ItemInformationList[i].ItemType == ItemType.Elite ||
                SaveType.ItemInformationList[i].ItemType == ItemType.BOSS)) {

                MonsterInformation monster = GlobalDic.getInstance().MonsterInformationByCode(SaveType.ItemInformationList[i].BattelModelID);
                InitItemModel(scene, monster.ID, monster.MonsterCode, SaveType.ItemInformationList[i].ItemType);
            } else {
                scene.ChangeType(SaveType.ItemInformationList[i].ItemType);
            }
            // Trap and Building tiles get their prop model here; InitJiYuanHezi does nothing for
            // other types.
            InitJiYuanHezi(scene);
        }


        CityEventPanel.getInstance().InitSaveCityEventPanel(SaveType);
    }


    /// <summary>
    /// 设置方块的类型和战斗模型ID，并生成方块上的模型
    /// </summary>
    public void InitItemModel(Item tile, int model, string showmodel, ItemType type) {
        tile.ChangeType(type);
        tile.Informtion.BattelModelID = model;

        // BOSS tiles use one fixed effect prefab and skip Monster initialisation. Other combat
        // tiles load "Prefabs/MonsterModel/" followed by showmodel, and InitModel runs
        // Initialization(0) on their Monster component.
        if (type == ItemType.BOSS) {
            tile.SetModel(InitModel("Prefabs/HeroModel/texiao3", tile, false));

        } else {
            tile.SetModel(InitModel("Prefabs/MonsterModel/" + showmodel, tile));

        }
    }
    /// <summary>
    /// 初始化陷阱和建造
    /// </summary>
    public void InitJiYuanHezi(Item tile) {
        // Only Trap and Building tiles get a model here. The Building flag is created at scale
        // 1.4.
        if (tile.Informtion.ItemType == ItemType.Trap) {
            tile.SetModel(InitModel("Prefabs/HeroModel/ChestOpen", tile, false));
        }

        if (tile.Informtion.ItemType == ItemType.Building) {

            tile.SetModel(InitModel("Prefabs/HeroModel/Flag", tile, false, 1.4f));
        }
    }




    /// <summary>
    /// 初始化场景的事件系统
    /// </summary>
    public void InitSceneItemEvent() {


        //初始化主角位置

        MoveManager.getInstance().SetPosition(1, 1);

        //初始化各种：boss ， 城镇， 怪物，精英和陷阱的位置
        //BOSS 
        int att_x = RandomManager.getInstance().RandomRange(2, 5);
        int att_y = RandomManager.getInstance().RandomRange(2, 7);

        // The BOSS is placed by counting back from the far corner: att_x = 3 and att_y = 4 pick
        // tile (16 - 3, 8 - 4) = (13, 4). Passing true draws a tier-3 monster ID for it.
        SetType(MoveManager.getInstance().GetObjs(Map_x - att_x, Map_y - att_y), ItemType.BOSS, true);

        //城镇
        int att_City_x = RandomManager.getInstance().RandomRange(1, 5);
        int att_City_y = RandomManager.getInstance().RandomRange(3, 6);

        // The town tile uses the random values directly as coordinates, counted from the low-x
        // side, and the town panel is initialised right after it.
        SetType(MoveManager.getInstance().GetObjs(att_City_x, att_City_y), ItemType.Building, true);
        // Monsters, elites and traps come after the BOSS and town. SetTypePosition only picks
        // Route tiles, so these later placements never land on the BOSS, the town or each other.
        CityEventPanel.getInstance().InitCityEventPanel();
        //怪物
        InitMonster();

        //精英
        InitElite();

        //陷阱
        InitTrap();

    }


    /// <summary>
    /// 场景刷新： 将场景初始化到怪物那一步
    /// </summary>
    public void KuaJie() {
        //初始化主角位置
        MoveManager.getInstance().SetPosition(1, 1);

        // The hero cell is reset to (1, 1) before any tile is rebuilt, and the same cell is
        // excluded from random placement in SetTypePosition.
        MoveManager.getInstance().ItemModel(true);



        //循环去设置之前的类型
        //初始化场景的地面格子
        int mapX = Map_x;
        int mapY = Map_y;


        for (int i = 0; i < mapX; i++) {
            for (int j = 0; j < mapY; j++) {

                // Interior tiles drop their monster model before they become Route again; border
                // tiles are simply re-marked as Wall.
                Item tile = MoveManager.getInstance().GetObjs(i, j);
                //初始化边界的类型和路线
                if (j == 0 || j == Map_y - 1 || i == 0 || i == Map_x - 1) {

                    SetType(tile, ItemType.Wall);

                } else {
                    //先清空
                    tile.ClearMonster();

                    SetType(tile, ItemType.Route);
                }
            }
        }

        //重新选点 
        //BOSS 
        int att_x = RandomManager.getInstance().RandomRange(2, 5);
        int att_y = RandomManager.getInstance().RandomRange(2, 7);

        // Placement is rolled again exactly as in InitSceneItemEvent. SetType draws fresh monster
        // IDs for the new combat tiles.
        SetType(MoveManager.getInstance().GetObjs(Map_x - att_x, Map_y - att_y), ItemType.BOSS, true);

        //城镇
        int att_City_x = RandomManager.getInstance().RandomRange(1, 5);
        int att_City_y = RandomManager.getInstance().RandomRange(3, 6);

        SetType(MoveManager.getInstance().GetObjs(att_City_x, att_City_y), ItemType.Building, true);
        CityEventPanel.getInstance().InitCityEventPanel();
        //怪物
        InitMonster();

        //精英
        InitElite();

        //陷阱
        InitTrap();


        //重新初始化图片
        //初始化场景的地面格子
        for (int i = 0; i < mapX; i++) {
            for (int j = 0; j < mapY; j++) {

                Item tile = MoveManager.getInstance().GetObjs(i, j);

                //初始化怪物
                if (tile.Informtion.ItemType == ItemType.Monster
                    || tile.Informtion.ItemType == ItemType.Elite
                    || tile.Informtion.ItemType == ItemType.BOSS) {
                    // This second pass spawns a model for every combat tile. The BattelModelID
                    // that SetType just drew is used as the key for MonsterInformationByCode.
                    MonsterInformation monster = GlobalDic.getInstance().MonsterInformationByCode(tile.Informtion.BattelModelID);
                    InitItemModel(tile, monster.ID, monster.MonsterCode, tile.Informtion.ItemType);
                }

                //初始化陷阱和建造
                InitJiYuanHezi(tile);


            }
        }

        // After ToMain, the hero is moved onto start tile (1, 1), matching the MoveManager
        // position set at the top.
        BattelManager.getInstance().GetHero().ToMain();
        BattelManager.getInstance().GetHero().transform.position = MoveManager.getInstance().GetObjs(1, 1).transform.position;
    }


    /// <summary>
    ///  初始化模组
    /// </summary>
    /// <returns></returns>
    GameObject InitModel(string modename, Item moveitem, bool animation = true, float scale = 1.0f) {
        // Loads the prefab from Resources, parents it under the tile parent, and places it on the
        // tile. It ends with a fixed 180 degree Y rotation and a uniform scale. Any exception,
        // such as one from a missing prefab or a missing Monster component, is logged with the
        // path and returns null, and the caller hands that null to SetModel.
        try {

            GameObject refe = ((GameObject)Resources.Load(modename, typeof(GameObject)));
            GameObject model = Instantiate(refe);
            model.transform.parent = parent.transform;
            model.transform.position = moveitem.transform.position;
            model.transform.rotation = moveitem.transform.rotation;
            model.transform.rotation = Quaternion.Euler(0, 180, 0);
            model.transform.localScale = new Vector3(scale, scale, scale);
            if (animation) {
                model.GetComponent<Monster>().Initialization(0);
            }
            return model;
        } catch (System.Exception e) {
            Debug.Log("初始化场景怪物失败！！" + modename);
            return null;
        }
    }


    /// <summary>
    /// 根据枚举类和数量摆放方块 
    /// 
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="nub">数量</param>
    void SetTypePosition(ItemType type, int nub) {
        // Makes up to 100 random draws, and a draw counts only if the tile is Route and is not the
        // hero start (1, 1). Random.Range with ints excludes its maximum, so row j runs from 0 to
        // Map_y - 2 and column k from 0 to Map_x - 1. Wall draws are wasted tries, so fewer than
        // nub tiles may be placed. With nub 0, the loop ends after one draw.
        int index = 0;
        for (int i = 0; i < 100; i++) {
            int j = Random.Range(0, Map_y - 1);
            int k = Random.Range(0, Map_x);

            if (MoveManager.getInstance().GetObjs(k, j).Informtion.ItemType == ItemType.Route) {
                if (k == 1 && j == 1) {

                } else {
                    if (nub != 0) {
                        index++;
                        SetType(MoveManager.getInstance().GetObjs(k, j), type);
                    }
                }

            }

            if (index == nub) {
                break;
            }
        }

    }

    /// <summary>
    /// 英雄走过后变成独立材质
    /// </summary>
    /// <param name="tile"></param>
    /// <returns></returns>
    public IEnumerator ItemGoToRount(Item tile) {
        // Meant to be started as a coroutine. After a 0.1 second wait, the tile is hidden and
        // reset to Route, which also restores the green Route material.
        yield return new WaitForSeconds(0.1f);
        tile.Hide();
        SetType(tile, ItemType.Route);
        yield break;
    }

    /// <summary>
    /// Each branch swaps the tile's Renderer material, records the type through ChangeType, and for
    /// Route and Building also tints the material. Monster, Elite and BOSS draw a monster of tier
    /// 1, 2 or 3 when initmonster is true and store its ID as BattelModelID. With false, the
    /// existing ID is kept. Any type without a branch leaves the tile unchanged.
    /// </summary>
    private void SetType(Item tile, ItemType type, bool initmonster = true) {


        if (type == ItemType.Wall) {
            tile.GetComponent<Renderer>().material = bai;
            tile.ChangeType(ItemType.Wall);


        }

        if (type == ItemType.Route) {
            tile.GetComponent<Renderer>().material = lv;
            tile.GetComponent<Renderer>().material.color = Color.green;
            tile.ChangeType(ItemType.Route);

        }

        if (type == ItemType.Building) {
            tile.GetComponent<Renderer>().material = qianlan;
            tile.GetComponent<Renderer>().material.color = Color.cyan;
            tile.ChangeType(ItemType.Building);
        }
        if (type == ItemType.Trap) {
            tile.GetComponent<Renderer>().material = huang;
            tile.ChangeType(ItemType.Trap);

        }

        if (type == ItemType.Monster) {

            tile.GetComponent<Renderer>().material = fen;
            tile.ChangeType(type);
            if (initmonster) {

                MonsterInformation monster = RandomManager.getInstance().GetMonsterIn(1);
                tile.Informtion.BattelModelID = monster.ID;
            }

        }

        if (type == ItemType.Elite) {

            tile.GetComponent<Renderer>().material = hong;
            tile.ChangeType(type);
            if (initmonster) {

                MonsterInformation monster = RandomManager.getInstance().GetMonsterIn(2);
                tile.Informtion.BattelModelID = monster.ID;
            }

        }
        if (type == ItemType.BOSS) {
            tile.GetComponent<Renderer>().material = shenlan;
            tile.ChangeType(type);
            if (initmonster) {
                MonsterInformation monster = RandomManager.getInstance().GetMonsterIn(3);
                tile.Informtion.BattelModelID = monster.ID;
            }

        }

    }


    /// <summary>
    /// 设置战斗之后的奖励数量
    /// </summary>
    public RewardCardList SetRewardCardList(ItemType type) {
        RewardCardList rewards = new RewardCardList();


        int ValueCountNub = 0;
        int BuffCountNub = 0;
        int baolvtype = 0;
        // Tier 1 (Monster), 2 (Elite) or 3 (BOSS) selects the drop table and the money amount.
        // Monster gives one three-card choice, while Elite and BOSS also give one three-buff
        // choice. Any other type returns a RewardCardList with no lists or money set.
        if (type == ItemType.Monster) {
            baolvtype = 1;
            ValueCountNub = 1;
            rewards.RewardMoney = RandomManager.getInstance().GetMoney(1);
        }
        if (type == ItemType.Elite) {
            baolvtype = 2;
            ValueCountNub = 1;
            BuffCountNub = 1;
            rewards.RewardMoney = RandomManager.getInstance().GetMoney(2);
        }

        if (type == ItemType.BOSS) {
            baolvtype = 3;
            ValueCountNub = 1;
            BuffCountNub = 1;
            rewards.RewardMoney = RandomManager.getInstance().GetMoney(3);
        }


        for (int i = 0; i < ValueCountNub; i++) {
            rewards.BattelCardList = CheckBattelCard(baolvtype);
        }
        for (int i = 0; i < BuffCountNub; i++) {
            rewards.SceneBuffList = CheckSceneBuff(baolvtype);
        }
        return rewards;

    }

    /**
        *选择战斗后奖励的场景buff
        */
    List<SceneBuff> CheckSceneBuff(int baolvtype) {
        List<SceneBuff> SceneBuffList = new List<SceneBuff>();

        // One buff is drawn here and two more through DiGui_Scenebuff, which avoids repeats, so
        // the list ends with three distinct buffs.
        SceneBuffList.Add(GlobalDic.getInstance().GetSceneBuffDicByCode(RandomManager.getInstance().GetScenebuff(0, baolvtype)));
        for (int i = 0; i < 2; i++) {
            SceneBuffList.Add(DiGui_Scenebuff(SceneBuffList, baolvtype));
        }

        return SceneBuffList;
    }

    List<BattelCard> CheckBattelCard(int baolvtype) {

        List<BattelCard> BattelCardList = new List<BattelCard>();

        // One card is drawn here and two more through DiGui_BattelCard, so the list ends with
        // three cards with distinct CardCodes.
        BattelCardList.Add(GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, baolvtype)));
        for (int i = 0; i < 2; i++) {
            BattelCardList.Add(DiGui_BattelCard(BattelCardList, baolvtype));
        }

        return BattelCardList;
    }


    BattelCard DiGui_BattelCard(List<BattelCard> BattelCardList, int baolvtype) {
        // Recursively redraws until the drawn card's CardCode is not already in the list. The
        // caller then adds the result, so each call grows the list by one new card.
        BattelCard obj = GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, baolvtype));

        bool if_choufu = false;
        for (int i = 0; i < BattelCardList.Count; i++) {
            if (BattelCardList[i].CardCode == obj.CardCode) {
                if_choufu = true;
            }
        }


        if (if_choufu) {
            obj = null;
            return DiGui_BattelCard(BattelCardList, baolvtype);
        } else {
            return obj;
        }


    }
    SceneBuff DiGui_Scenebuff(List<SceneBuff> SceneBuffList, int baolvtype) {

        // Works like DiGui_BattelCard, comparing BuffCode to redraw until the buff is not already
        // in the list.
        SceneBuff obj = GlobalDic.getInstance().GetSceneBuffDicByCode(RandomManager.getInstance().GetScenebuff(0, baolvtype));

        bool if_choufu = false;
        for (int i = 0; i < SceneBuffList.Count; i++) {
            if (SceneBuffList[i].BuffCode == obj.BuffCode) {
                if_choufu = true;
            }
        }


        if (if_choufu) {

            return DiGui_Scenebuff(SceneBuffList, baolvtype);
        } else {
            return obj;
        }
    }



}
