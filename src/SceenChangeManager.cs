/*
 * Moves the game between the main map, a battle and the menu by playing panel tweens forward or
 * back, switching the battle camera on or off and calling the move, battle, panel and save
 * managers in a fixed order. The ismain flag is the shared state: each transition checks it first,
 * and ChangeScene_ToBattle and ChangeScene_ToMain flip it before their first wait. The transitions
 * are IEnumerators and only run when passed to StartCoroutine. GetLocPosition maps a battle
 * model's world position into UI camera space.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceenChangeManager : MonoBehaviour {
    private Camera UICame;
    public Camera MainCame;
    public Camera BattleCamera;
    private static SceenChangeManager instance;
    public  TweenPosition  BattlePanelTween;
    public  TweenPosition  FoodPanelTween;
    public  TweenPosition  HeadPanelTween;
    public GameObject MenuPanel;
    public GameObject GroundTips;

    /// <summary>
    /// Set from the item that started the battle and reported later by GetRewardList.
    /// </summary>
    private ItemType battleItemType;

    private bool ismain = true;  //表示当前视角是否在大地图

    //获取模型相对UI屏幕的转换坐标
    public Vector3 GetLocPosition(Vector3 v3)
    {
        // Projects through the battle camera to screen pixels, then back out with the UI camera; z
        // is zeroed so the point sits at the UI camera's own depth instead of the model's distance
        // from the battle camera.
        Vector3 screenPos = GetBattleCamera().WorldToScreenPoint(v3);
        screenPos.z = 0;
        return GetUICame().ScreenToWorldPoint(screenPos);
    }

    public Camera GetUICame()
    {
        // Looked up by tag on the first call and cached after, so the tagged object has to exist
        // by then.
        if (UICame == null)
        {
            UICame = GameObject.FindGameObjectWithTag("UICame").GetComponent<Camera>();
        }
        return UICame;
    }

    public Camera GetMainCame()
    {
        return MainCame;
    }
    public Camera GetBattleCamera()
    {
        return BattleCamera;
    }
    void Awake()
    {
        instance = this;
    }

    public static SceenChangeManager getInstance()
    {
        return instance;
    }

    /// <summary>
    /// 隐藏战斗摄像机
    /// </summary>
    public void HideBattleCamera()
    {
        BattleCamera.transform.gameObject.SetActive(false);
    }


    public void ShowBattleCamera()
    {
        BattleCamera.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// 战斗底下出现
    /// </summary>
    public void BattlePanelTweenShow()
    {
        BattlePanelTween.PlayForward();
    }

    /// <summary>
    /// 底下消失
    /// </summary>
    public void BattlePanelTweenHide()
    {
        BattlePanelTween.PlayReverse();
    }

    public void FoodPanelTweenShow()
    {
        FoodPanelTween.PlayForward();
    }

    public void FoodPanelTweenHide()
    {
        FoodPanelTween.PlayReverse();
    }

    public void HeadPanelTweenShow()
    {
        HeadPanelTween.PlayForward();
    }

    public void HeadPanelTweenHide()
    {
        HeadPanelTween.PlayReverse();
    }

    public void MenuPanelShow()
    {
        MenuPanel.SetActive(true);
    }

    public void MenuPanelHide()
    {
        MenuPanel.SetActive(false);
    }

    public void GroundTipsShow()
    {

        ItemManager.getInstance().ChangeTips("点击地面移动并提示信息");
        GroundTips.SetActive(true);
    }

    public void GroundTipsHide()
    {
        GroundTips.SetActive(false);
    }

    //判断当前是否在主界面
    public bool IsInMainScene()
    {
        return ismain;
    }

    public ItemType GetRewardList()
    {
        return battleItemType;
    }

    #region 当主角进入传送门战斗后
    /// <summary>
    /// 当主角进入传送门战斗后
    /// </summary>
    public IEnumerator ChangeScene_ToBattle(ItemInformation infr)
    {
        if (ismain)
        {
            MoveManager.getInstance().BanMove();
            battleItemType = infr.ItemType;
            BattelManager.getInstance().InitMonsterPosition(infr.BattelModelID);
            BattelManager.getInstance().StartBattle();
            PanelManager.getInstance().ShowMask();
            MoveManager.getInstance().ItemModel(false);//物体消失
            getInstance().GroundTipsHide();
            BattelManager.getInstance().SetRound(BattelRound.chupai);
            // Cleared before the 0.3 second wait, so a second call during the delay finds ismain
            // false and does nothing.
            ismain = false;
            //当进入战斗界面之后
            //背景canvas消失
            FoodPanelTweenHide();
            yield return new WaitForSeconds(0.3f);
            //敌方血条出现
            BattelManager.getInstance().ShowModelXuetiao();
            // The hero is moved to the battle slot and its bar is filled from the head panel's
            // current and maximum HP.
            Hero hero = BattelManager.getInstance().GetHero();
            //我方
            hero.gameObject.transform.position = BattelManager.getInstance().HeroPosition.transform.position;
            hero.ToBattel();
            hero.GoToBattel(HeadPanelManager.getInstance().GetNowHP(), HeadPanelManager.getInstance().GetMaxHP());
            hero.ShowXuetiao();

            ShowBattleCamera();

            //背景panel显示

            BattlePanelTweenShow();

            // BattleStart runs as its own coroutine; this one ends without waiting for it.
            StartCoroutine(BattelManager.getInstance().BattleStart());
        }
    }
    #endregion

    #region 进入菜单界面
    public IEnumerator MainToMenu()
    {
        // Runs before the branch, so movement is blocked whether the menu is opened from the map
        // or from battle.
        MoveManager.getInstance().BanMove();
        if (ismain)
        {
            XinShouPanel.getInstance().XinShou_Panel.SetActive(false);
            getInstance().HeadPanelTweenHide();
            getInstance().FoodPanelTweenHide();
            MenuManager.GetInstance().ShowMenuPanel();
            yield return new WaitForSeconds(0f);
        }
        else
        {
            // The monster's model is hidden only when GetLastMonster returns one.
            if (BattelManager.getInstance().GetLastMonster() != null)
            {
                BattelManager.getInstance().GetLastMonster().HideModel();
            }
            BattlePanelTweenHide();
            getInstance().HeadPanelTweenHide();
            BattelManager.getInstance().GetHero().DestoryXuetiao();
            BattelManager.getInstance().GetHero().ClearBattelBuffItemList();
            PanelManager.getInstance().HideMask();
            BattelManager.getInstance().DestoryMonster();
            BattelManager.getInstance().BattleEnd();
            getInstance().GroundTipsHide();
            ismain = true;

            // Waits out the battle panel's hide tween before hiding the camera and showing the
            // menu.
            yield return new WaitForSeconds(BattlePanelTween.duration);
            HideBattleCamera();
            MenuManager.GetInstance().ShowMenuPanel();
        }
    }
    #endregion

    #region 当主角战斗输赢后回到大地图
    /// <summary>
    /// 当主角战斗输赢后回到大地图
    /// </summary>
    public IEnumerator ChangeScene_ToMain()
    {
        if (!ismain)
        {
            //移动解禁
            MoveManager.getInstance().ToMove();
            //目标英雄
            Hero hero = BattelManager.getInstance().GetHero();
            // Set before the tween wait, so a repeat call during the wait is ignored.
            ismain = true;
            //背景panel消失
            BattlePanelTweenHide();
            //我方英雄走路
            hero.ToMain();
            // Map items reappear, the hero is placed back on the map and the battle is torn down
            // only after the panel has slid away; the save comes last.
            yield return new WaitForSeconds(BattlePanelTween.duration);

            //物体出现
            MoveManager.getInstance().ItemModel(true);
            hero.DestoryXuetiao();
            //传送位置
            hero.transform.position = MoveManager.getInstance().GetHeroPosition().position;
            BattelManager.getInstance().DestoryMonster();
            BattelManager.getInstance().BattleEnd();

            getInstance().GroundTipsShow();

            //摄像机收回
            HideBattleCamera();
            FoodPanelTweenShow();
            //保存数据

            SaveManager.getInstance().SaveData(true);
        }
    }
    #endregion

    #region 碎片战斗成功或失败
    public IEnumerator ChangeScene_Kuangjie()
    {
        if (!ismain)
        {
            //移动解禁
            MoveManager.getInstance().ToMove();
            // The panel shown with the current GetCengshu value stays up across the 0.2 and 1
            // second waits and is hidden just before the save.
            PanelManager.getInstance().ShowCengshuPanel(MainSceneManager.getInstance().GetCengshu());
            yield return new WaitForSeconds(0.2f);
            BattelManager.getInstance().GetHero().DestoryXuetiao();
            ismain = true;
            //背景panel消失
            BattlePanelTweenHide();

            ItemManager.getInstance().KuaJie();
            BattelManager.getInstance().DestoryMonster();
            BattelManager.getInstance().BattleEnd();
            getInstance().GroundTipsShow();

            //摄像机收回

           
            HideBattleCamera();
            FoodPanelTweenShow();
            
            yield return new WaitForSeconds(1f);
            PanelManager.getInstance().HiedCengshuPanel();
            //保存数据
            SaveManager.getInstance().SaveData(true);
        }
    }
    #endregion
}
