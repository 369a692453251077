/*
 * Drives the battle scene's shared UI popups through one instance that other code reaches with
 * getInstance. It fills and shows the buff list for a pressed fighter, and plays the victory,
 * defeat, warning and floating-text tweens. It toggles music and effect sound and opens the system
 * panel with or without the main-menu button. It also fills the scene-buff, card, prop and chapter
 * boxes from the data passed in. Every widget is an inspector-assigned field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PanelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so getInstance returns null until this component has woken.
    /// </summary>
    private static PanelManager instance;
    public GameObject buffgrid;
    public List<KeyWordsItem> KeyWordsItemlist;
    /// <summary>
    /// True while the buff list is open; Showbuffgrid does nothing until Hidebuffgrid clears it.
    /// </summary>
    private bool isshow = false;
    public GameObject highestpanel;
    public TweenScale overpanel;
    public UILabel ocertext;
    public GameObject gab;
    public TweenScale panel;
    public UILabel text;
    public TweenPosition move;
    public KeyWordsItem MonsterIntentionPanel;
    public MonsterIntention MonsterIntention;
    public UISprite beijingbtn;
    public UISprite yinxiaobtn;
    /// <summary>
    /// 返回主菜单的按钮
    /// </summary>
    public GameObject tomenubtn;
    /// <summary>
    /// 系统设置面板
    /// </summary>
    public GameObject SystemPanel;
    /// <summary>
    /// 场景符咒的图片
    /// </summary>
    public UISprite image;
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel name;
    /// <summary>
    /// 介绍
    /// </summary>
    public UILabel introduce;
    public UISprite kuang;
    /// <summary>
    /// 场景符咒提示
    /// </summary>
    public GameObject SceneBuffPromptBox;

    /// <summary>
    /// 卡片详情
    /// </summary>
    public CardPromptBox CardPromptBox;
    /// <summary>
    /// 道具详情
    /// </summary>
    public GameObject PropPromptBox;
    public UILabel Prop_name;
    public UILabel Prop_introduce;
    public UISprite Prop_image;

    /// <summary>
    /// 层数展示
    /// </summary>
    public GameObject CengshuPanel;
    public UILabel cengshu;
    /// <summary>
    /// Cleared while a warning is on screen; ShowWarning drops any message sent meanwhile rather
    /// than queuing it.
    /// </summary>
    private bool iscanshow = true;
    /// <summary>
    /// beijing and yinxiao start as on and flip with each press of their buttons.
    /// </summary>
    private bool beijing = true;
    private bool yinxiao = true;
    private void Awake()
    {
        instance = this;
    }
    public static PanelManager getInstance()
    {
        return instance;
    }
    /// <summary>
    /// 显示Buff
    /// </summary>
    /// <param name="x">moveX</param>
    /// <param name="buffs"></param>
    public void Showbuffgrid(float x, List<BattelBuffItem> buffs)
    {
        if (!isshow)
        {
            // An empty list opens nothing and leaves isshow false.
            if (0 < buffs.Count)
            {
                // The list is moved to x, which Hero passes as its life-bar x plus 200.
                buffgrid.transform.localPosition = new Vector3(x, 0, 0);
                isshow = true;
           
                // Every pooled row is hidden first, so rows left from an earlier, longer list stay
                // hidden. Only the first buffs.Count rows are reused, so KeyWordsItemlist
                // must hold at least as many items as the fighter can have buffs.
                for (int i = 0; i < KeyWordsItemlist.Count; i++)
                {
                    KeyWordsItemlist[i].gameObject.SetActive(false);
                }
                buffgrid.SetActive(true);
                for (int i = 0; i < buffs.Count; i++)
                {
                    string timestr = string.Empty;
                    // Whole-battle buffs show their value (Liliang at level 1 shows value times 3,
                    // so 2 becomes 6; a buff with TongJi text gets no suffix). HuoLi and JiZhi
                    // show time with 点, ShenSheng and BiXie show time with 次, and the rest show
                    // time as a duration in rounds.
                    if (buffs[i].GetItem().AllBatell)
                    {
                        if (buffs[i].GetItem().BuffCode == "Liliang" && buffs[i].GetItem().NowLevel == 1)
                        {
                            timestr = ",共" + buffs[i].GetItem().value * 3 + "点";
                        }
                        else
                        {
                            if (buffs[i].GetItem().TongJi == string.Empty)
                            {
                                timestr = ",共" + buffs[i].GetItem().value + "点";
                            }
                        }
                    }
                    else if (buffs[i].GetItem().BuffCode == "HuoLi" || buffs[i].GetItem().BuffCode=="JiZhi")
                    {
                        timestr = ",共" + buffs[i].GetItem().time + "点";
                    }
                    else if (buffs[i].GetItem().BuffCode == "ShenSheng" || buffs[i].GetItem().BuffCode == "BiXie")
                    {
                        timestr = ",共" + buffs[i].GetItem().time + "次";
                    }
                    else
                    {
                        timestr = ",持续" + buffs[i].GetItem().time + "回合";
                    }
                   
                    // Level 1 buffs show the upgraded name and introduction instead of the base
                    // ones.
                    if (buffs[i].GetItem().NowLevel == 1)
                    {
                        KeyWordsItemlist[i].Show(buffs[i].GetItem().UpgradeBuffName, buffs[i].GetItem().UpgradeIntroduce  + timestr, buffs[i].GetItem().ImageStr);
                    }
                    else
                    {
                        KeyWordsItemlist[i].Show(buffs[i].GetItem().BuffName, buffs[i].GetItem().Introduce + timestr, buffs[i].GetItem().ImageStr);
                    }
  
                    KeyWordsItemlist[i].gameObject.SetActive(true);

                }
                // The grid is laid out again after rows are turned on or off.
                buffgrid.GetComponent<UIGrid>().repositionNow = true;
            }
        }
    }
    /// <summary>
    /// 隐藏buff
    /// </summary>
    public void Hidebuffgrid()
    {
        if (isshow)
        {

            // Closes only when open, and clears isshow so the next press can show the list again.
            buffgrid.SetActive(false);
            isshow = false;
        }
    }
    /// <summary>
    /// 显示透明遮罩
    /// </summary>
    public void ShowMask()
    {
        highestpanel.SetActive(true);
    }
    /// <summary>
    /// 隐藏透明遮罩
    /// </summary>
    public void HideMask()
    {
        highestpanel.SetActive(false);
    }
    public IEnumerator Over_Victory()
    {

        overpanel.PlayForward();
        ocertext.text = "胜利";
        ocertext.color = Color.green;
        // Waits for the tween's duration, so a caller that yields on this coroutine resumes once
        // the panel has finished opening.
        yield return new WaitForSeconds(overpanel.duration);
    }

    public IEnumerator Over_Fial()
    {
        overpanel.PlayForward();
        ocertext.text = "游戏失败";
        ocertext.color = Color.red;
        yield return new WaitForSeconds(overpanel.duration);
    }
    public void HideFial()
    {
        // Reverses the shared overpanel tween, closing the victory and defeat panels alike.
        overpanel.PlayReverse();

    }
    public IEnumerator ShowWarning(string str,float x=0,float y=0)
    {
        if (iscanshow)
        {
            // A position is used only when both x and y are non-zero; (100, 0) shows the box at
            // the centre.
            if (x != 0 && y != 0)
            {
                gab.transform.localPosition = new Vector3(x, y, 0);
            }
            else
            {
                gab.transform.localPosition = new Vector3(0, 0, 0);
            }
            iscanshow = false;
            text.text = str;
            panel.PlayForward();
            // The message stays up for the tween time plus 0.8 seconds, then closes; the lock
            // lifts only after the closing tween has had its full duration.
            yield return new WaitForSeconds(panel.duration + 0.8f);
            panel.PlayReverse();
            yield return new WaitForSeconds(panel.duration);
            iscanshow = true;
        }
    }

    public void Show_MonsterIntentionPanel(string str,string type)
    {
        MonsterIntentionPanel.gameObject.SetActive(true);
        // type becomes the title and str the text, with no image.
        MonsterIntentionPanel.Show(type,str,string.Empty);
    }

    public void Hide_MonsterIntentionPanel()
    {
        MonsterIntentionPanel.gameObject.SetActive(false);

    }
    public void HideIcon()
    {
        MonsterIntention.gameObject.SetActive(false);
    }
    public void ShowIcon()
    {
        this.MonsterIntention.gameObject.SetActive(true);
        // Shows the first monster from BattelManager, so at least one monster must be listed.
        this.MonsterIntention.Init(BattelManager.getInstance().GetAllMonster()[0]);
    }


    public IEnumerator Play(string name)
    {
      
        // The label starts 50 above the intention icon and tweens to 100 above; after
        // move.duration it is hidden and the tween reversed.
        move.GetComponent<UILabel>().text = name;
        move.from.x = this.MonsterIntention.transform.localPosition.x;
        move.from.y = this.MonsterIntention.transform.localPosition.y + 50;
        move.from.z = this.MonsterIntention.transform.localPosition.z;
        move.transform.localPosition = move.from;
        move.GetComponent<UILabel>().enabled=true;
        move.to.x = this.MonsterIntention.transform.localPosition.x;
        move.to.y = this.MonsterIntention.transform.localPosition.y+100;
        move.to.z = this.MonsterIntention.transform.localPosition.z;
        move.PlayForward();
        // The intention icon's own Play animation runs alongside the rising text.
        StartCoroutine(this.MonsterIntention.Play());
        yield return new WaitForSeconds(move.duration);
        move.GetComponent<UILabel>().enabled = false;
        move.PlayReverse();
        
    }

    public void BeiJingBtn()
    {
        if (beijing)
        {
            AudioManager.GetInstance().ShopBg();
            beijing = false;
            beijingbtn.spriteName = "beijingyinyue-guan";
            // normalSprite changes with spriteName, so the button keeps the new image through its
            // hover and press states.
            beijingbtn.GetComponent<UIButton>().normalSprite = "beijingyinyue-guan";
        }
        else
        {
            AudioManager.GetInstance().GoBg();
            beijing = true;
            beijingbtn.spriteName = "beiijngyinyue-kai";
            beijingbtn.GetComponent<UIButton>().normalSprite = "beiijngyinyue-kai";
        }

    }

    public void YinXiaoBtn()
    {
        if (yinxiao)
        {
            AudioManager.GetInstance().ShopTx();
            yinxiao = false;
            yinxiaobtn.spriteName = "texiaoyinyue-guan";
            yinxiaobtn.GetComponent<UIButton>().normalSprite = "texiaoyinyue-guan";
        }
        else
        {
            AudioManager.GetInstance().GoTx();
            yinxiao = true;
            yinxiaobtn.spriteName = "texiaoyinyue-kai";
            yinxiaobtn.GetComponent<UIButton>().normalSprite = "texiaoyinyue-kai";
        }
    }

    public void MainMenu()
    {
        Debug.Log("跳转主界面");
        SystemPanelHide();
        // The system panel is hidden before the scene change coroutine starts.
        StartCoroutine(SceenChangeManager.getInstance().MainToMenu());
    }


    /// <summary>
    /// 隐藏系统设置面板
    /// </summary>
    public void SystemPanelHide()
    {
        // Pairs with PanelHinderMove_Show in ShowSystemPanel_Main.
        MoveManager.getInstance().PanelHinderMove_Hide();
        SystemPanel.SetActive(false);
    }

    /// <summary>
    /// 显示系统设置面板      主菜单界面使用
    /// </summary>
    public void ShowSystemPanel_Menu()
    {
        // Unlike ShowSystemPanel_Main, this does not call PanelHinderMove_Show and always hides
        // the menu button.
        SystemPanel.SetActive(true);
        HideToMenuBtn();
    }

    /// <summary>
    /// 显示系统设置面板      游戏界面使用
    /// </summary>
    public void ShowSystemPanel_Main()
    {
        MoveManager.getInstance().PanelHinderMove_Show();
        // The menu button is shown first, then hidden again in the city, during the monster round,
        // or outside the main scene once the battle is over.
        ShowToMenuBtn();
        if (MainEventPanel.getInstance().IsInCity()||BattelManager.getInstance().RoundIsTrue(BattelRound.guaiwu))
        {
            HideToMenuBtn();
        }
        if (!SceenChangeManager.getInstance().IsInMainScene())
        {
            if(BattelManager.getInstance().IsBattleOver())
            HideToMenuBtn();
        }
        SystemPanel.SetActive(true);
    }
    /// <summary>
    /// 显示返回主菜单按钮
    /// </summary>
    public void ShowToMenuBtn()
    {
        tomenubtn.SetActive(true);
    }
    /// <summary>
    /// 隐藏返回主菜单按钮
    /// </summary>
    public void HideToMenuBtn()
    {
        tomenubtn.SetActive(false);
    }

    public void ShowOperationPanel(SceneBuff data)
    {
        SceneBuffPromptBox.SetActive(true);
        image.spriteName = data.ImageStr;
        introduce.text = data.Introduce;
        // Each of the four grades sets its own suffix, colour and frame; any other grade keeps the
        // name, colours and frame from the previous call, while the image and introduction still
        // update.
        if (data.BuffGrade == "putong")
        {
            name.text = data.BuffName + "（黄）";
            introduce.color = HeadPanelManager.getInstance().putong.color;

            name.color = HeadPanelManager.getInstance().putong.color;
            kuang.spriteName = "daoju-lv-83";
        }
        if (data.BuffGrade == "youxiu")
        {
            name.text = data.BuffName + "（玄）";
            introduce.color = HeadPanelManager.getInstance().youxiu.color;

            name.color = HeadPanelManager.getInstance().youxiu.color ;
            kuang.spriteName = "daoju-lan-84";
        }
        if (data.BuffGrade == "shishi")
        {
            name.text = data.BuffName + "（地）";
            introduce.color = HeadPanelManager.getInstance().shishi.color;

            name.color = HeadPanelManager.getInstance().shishi.color;
            kuang.spriteName = "daoju-zi-83";
        }
        if (data.BuffGrade == "chuanshuo")
        {
            name.text = data.BuffName + "（天）";
            introduce.color = HeadPanelManager.getInstance().chuanshuo.color;

            name.color = HeadPanelManager.getInstance().chuanshuo.color;
            kuang.spriteName = "daoju-jin-84";
        }
       
    }

    public void HideOperationPanel()
    {
        SceneBuffPromptBox.SetActive(false);
    }

    public void ShowCardPromptBox(BattelCard card)
    {
        CardPromptBox.gameObject.SetActive(true);
        this.CardPromptBox.Init(card);
    }

    public void HideCardPromptBox()
    {
        CardPromptBox.gameObject.SetActive(false);
    }


    public void ShowPropPromptBox(PropItemData data)
    {
        PropPromptBox.SetActive(true);
        Prop_introduce.text = data.Introduce;
        Prop_image.spriteName = data.ImageStr;
        // HeadPanelManager sets the name text and its quality colour.
        HeadPanelManager.getInstance().ChangeColorName(data.Quality, data.Name, Prop_name, false, null);
    }
    public void HidePropPromptBox()
    {
        PropPromptBox.SetActive(false);
    }
    /// <summary>
    /// 显示层数
    /// </summary>
    /// <param name="nub"></param>
    public void ShowCengshuPanel(int nub)
    {

        // Values 1 to 3 give chapter titles and 4 a test-build notice; any other value keeps the
        // previous text but still shows the panel.
        if (nub == 1) { cengshu.text = "第一篇"; }
        if (nub == 2) { cengshu.text = "第二篇"; }
        if (nub == 3) { cengshu.text = "第三篇"; }
        if (nub == 4) { cengshu.text = "测试版本,不代表最终效果"; }
        CengshuPanel.SetActive(true);
    }

    public void HiedCengshuPanel()
    {
        CengshuPanel.SetActive(false);
    }
}
