/*
 * Runs a dialogue scene shown at the start of a game: Awake fills a fixed table of NPC names,
 * portraits and lines, the Talk_ handlers show one NPC in a shared talk panel, and
 * Chuangdangjianghu closes the scene and starts play on the map. ShowTalk and GoBtn share talklist
 * and index to page through lines. One-time rewards are gated by private flags: ti counts
 * Talk_Shenmiren calls, ishave_shenmiren and ishave_jisi mark rewards already taken, and
 * ispassboss, read in ShowFirstXinShouPanel, picks which stone is offered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XinShouPanel : MonoBehaviour
{
    private static XinShouPanel instance;

    public GameObject XinShou_Panel;

    public JiYuan_JiangShangItem yincang;

    public GameObject jixubtn;

    public UISprite modelimage;
    public UILabel modelname;
    public UILabel modeltalk;

    public GameObject talkpanel;
    /// <summary>
    /// Nothing in this class resets it, so once it reaches 3 every later Talk_Shenmiren call takes
    /// the reward branch.
    /// </summary>
    private int ti = 0;  //第几次对话的神秘人
    private bool ishave_shenmiren;   //是否已经获得了神秘人的物品
    private bool ispassboss;   //是否打过祭司boss
    private bool ishave_jisi;   //是否已经获得过祭司的物品
    public UILabel shengji;  //祭司的升级奖励
    public UILabel yiwang;  //祭司的易忘奖励
    public UILabel shikongshi;  //祭司的时空石奖励
    private List<string> talklist;  //谈话内容
    private int index;   //当前对话序号

    /// <summary>
    /// GetTalk returns the first entry whose modelname equals the given name, so names here must
    /// match the ShowTalk calls exactly.
    /// </summary>
    private List<XinShouTalk> XinShouTalkList = new List<XinShouTalk>();
   

    public static XinShouPanel getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;

        //百事通
        XinShouTalk baishitong = new XinShouTalk();
        baishitong.modelname = "百事通";
        baishitong.heroimage = "herohead_aotiankuangzhan_84";
        string talkMiji = "天帝，寂灭大帝，神武大帝，分别创造了星痕，寂灭，神武三套秘籍，这三套秘籍单一招式颇为强大，若连接起来则足以傲视群雄。不少隐匿教派和散修也有强大的秘籍，不弱于大帝武学。小章，我相信你也可以创造出不弱于他们的秘籍，我看好你的天赋。";
        string talkShikongshi = "世间有一石名唤时空石，具体来历不可究，数量不多，但内部含有神秘物品，有人在里面获得绝世秘籍称霸江湖，有人获得神秘丹药成就道体成就非凡，据说有些时空石里面有不属于这个时空的物品，甚至传说有些石头里面沉睡着人等等。";
        baishitong.talk.Add(talkMiji);
        baishitong.talk.Add(talkShikongshi);
        XinShouTalkList.Add(baishitong);

        XinShouTalk cunzhang = new XinShouTalk();
        cunzhang.modelname = "老村长";
        cunzhang.heroimage = "herohead_leidianzhizhu_84";
        cunzhang.talk.Add("孩子保重身体，路途艰辛，但要记住，累了就回来，这永远是你的家。");
        XinShouTalkList.Add(cunzhang);

        XinShouTalk zhanghaotian = new XinShouTalk();
        zhanghaotian.modelname = "张浩天";
        zhanghaotian.heroimage = "herohead_jinglingwang_84";
        zhanghaotian.talk.Add("程哥，我会照顾好闫姐的。(奸笑)");
        XinShouTalkList.Add(zhanghaotian);

        XinShouTalk yanjie = new XinShouTalk();
        yanjie.modelname = "闫姐";
        yanjie.heroimage = "mercenaryhead_bingshuangnvhuang_84";
        yanjie.talk.Add("照顾好自己，记得回来。");
        XinShouTalkList.Add(yanjie);

        XinShouTalk jisi = new XinShouTalk();
        jisi.modelname = "祭司";
        jisi.heroimage = "herohead_fengbaozhiling_84";
        // This entry supplies only portrait and name; Talk_Litiejiang passes its own line to
        // ShowTalk each time.
        jisi.talk.Add(string.Empty);
        XinShouTalkList.Add(jisi);

        XinShouTalk wangcai = new XinShouTalk();
        wangcai.modelname = "旺财";
        wangcai.heroimage = "npchead_xieeyoulong_84";
        wangcai.talk.Add("别惦记我了，我不会跟你走的。");
        XinShouTalkList.Add(wangcai);

        XinShouTalk shenmiren = new XinShouTalk();
        shenmiren.modelname = "神秘人";
        shenmiren.heroimage = "herohead_jinglingwang_84";
        shenmiren.talk.Add("嘎嘎噶，广告位招商。");
        XinShouTalkList.Add(shenmiren);
    }

    public void ShowFirstXinShouPanel(int ChooseHero,int Difficulty)
    {
        MainEventPanel.getInstance().ToMain();
        ishave_jisi = false;
        try
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, which reads as false; a stored 1 is
            // reset to 0 at once, so it counts for one start only.
            int passBoss = PlayerPrefs.GetInt("PassBoss");
            if (passBoss == 1)
            {
                ispassboss = true;
                PlayerPrefs.SetInt("PassBoss",0);
            }
            else
            {
                ispassboss = false;
            }
        }
        catch (Exception) {

            ispassboss = false;
        }
       

        // Switched on for Init and off again, so the item is set up with card code 205 but stays
        // hidden until Talk_Shenmiren reveals it.
        yincang.gameObject.SetActive(true);
        BattelCard card = GlobalDic.getInstance().GetBattelCardByCode(205);
        yincang.Init(card, null, null, 0, 1);
        yincang.gameObject.SetActive(false);
        MainSceneManager.getInstance().GameStart(2, ChooseHero, Difficulty, null);
        XinShou_Panel.SetActive(true);
    }

    /// <summary>
    /// 创荡江湖 
    /// </summary>
    public void Chuangdangjianghu()
    {
        StartCoroutine(WaitPanelInit());
    }

    private IEnumerator WaitPanelInit()
    {
        // Both keys are stored first; the panel shown next covers the 0.2 second wait before this
        // panel is hidden.
        PlayerPrefs.SetInt("CaiDan_1",1);
        PlayerPrefs.SetInt("Difficulty", ChooseHeroPanel.getInstance().GetDifficulty());
        PanelManager.getInstance().ShowCengshuPanel(MainSceneManager.getInstance().GetCengshu());
        yield return new WaitForSeconds(0.2f);
        XinShou_Panel.SetActive(false);

        // Scene items and their events are created and saved before GameStart gets the save
        // manager's data; tips and movement return only after the further 0.5 second wait.
        ItemManager.getInstance().InitSceneItem();
        ItemManager.getInstance().InitSceneItemEvent();
        SaveManager.getInstance().SaveData(true);
        MainSceneManager.getInstance().GameStart(1, 0, 0, SaveManager.getInstance().GetSaveDate());
        yield return new WaitForSeconds(0.5f);
        PanelManager.getInstance().HiedCengshuPanel();
        SceenChangeManager.getInstance().FoodPanelTweenShow();
        SceenChangeManager.getInstance().GroundTipsShow();

        MoveManager.getInstance().ToMove();
    }

    public void Talk_Cunzhang()
    {
        StartCoroutine(ShowTalk("老村长", 0.1f));
    }

    public void Talk_Baishitong()
    {
        StartCoroutine(ShowTalk("百事通", 0.1f));
    }

    public void Talk_Zhanghaotian()
    {
        StartCoroutine(ShowTalk("张浩天", 0.1f));
    }
    public void Talk_Yanjie()
    {
        StartCoroutine(ShowTalk("闫姐", 0.1f));
    }
    public void Talk_Wangcai()
    {
        StartCoroutine(ShowTalk("旺财", 0.1f));
    }

    /// <summary>
    /// 已获得时空石
    /// </summary>
    public void GetIt()
    {
        //获得物品
       ishave_shenmiren = true;
     
        // With ishave_shenmiren set, later Talk_Shenmiren calls no longer reveal the item.
        yincang.gameObject.SetActive(false);
    }
    /// <summary>
    /// 神秘人
    /// </summary>
    public void Talk_Shenmiren()
    {
        // The first two calls show a line carrying the count, e.g. 2 on the second call; the third
        // and later show the closing line and reveal the item unless GetIt has run.
        ti++;
        if (ti>=3)
        {
           
            StartCoroutine(ShowTalk("神秘人", 0.1f, "很好，东西给你了，别再来了"));
            if (!ishave_shenmiren)
            {
                yincang.gameObject.SetActive(true); 
            }
          
        }
        else
        {
            StartCoroutine(ShowTalk("神秘人", 0.1f, "广告位招商,第" + ti + "次对话。"));
        }
     
    }

    public void Talk_Litiejiang()
    {
        string talkText = string.Empty;
        HideLabel();
        if (ishave_jisi)
        {
            talkText = "江湖险恶，万分小心。";
        }
        else
        {
            
            // Until OverBtn sets ishave_jisi, all three reward labels appear and the stone label
            // names the kind shikongshi_Btn gives, chosen by ispassboss.
            shikongshi.gameObject.SetActive(true);
            shengji.gameObject.SetActive(true);
            yiwang.gameObject.SetActive(true);
            if (ispassboss)
            {
                talkText = "小章，我看你轮回印已经激活，就将一块我收藏多年的时空石交给你吧。";
                shikongshi.text = "3.五彩时空石";
            }
            else
            {
                talkText = "小章要离开村子了，爷爷临别给你些东西。";
                shikongshi.text = "3.普通时空石";
            }
           
        }
      
       
        StartCoroutine(ShowTalk("祭司", 0.1f, talkText));
    }
    /// <summary>
    /// 五彩时空石或时空石
    /// </summary>
    public void shikongshi_Btn()
    {
        // The empty YuanShi is filled by GetYuanShiRandom from the pool ispassboss selects, then
        // shown in the prop panel.
        YuanShi yuanshi = new YuanShi();
        if (ispassboss)
        {
            CityEventPanel.getInstance().GetYuanShiRandom(yuanshi, "wucai");
        }
        else
        {
            CityEventPanel.getInstance().GetYuanShiRandom(yuanshi, "putong");
        }
        GetPropPanel.getInstance().ShowPanel(yuanshi, 1);
    }
    
    public void OverBtn()
    {
        HideLabel();
        // From here Talk_Litiejiang hides the rewards; ShowFirstXinShouPanel clears this again on
        // a new start.
        ishave_jisi = true;
        modeltalk.text = "江湖险恶，万分小心。";
    }
    /// <summary>
    /// 升级
    /// </summary>
    public void shengji_Btn()
    {
        // Differs from yiwang_Btn only in the first argument and in passing GetAllNoCard instead
        // of GetAllCard.
        CardEventPanel.getInstance().ShowCardEventPanel(1, CardManager.getInstance().GetAllNoCard(), 0, 1);
    }
    /// <summary>
    /// 易忘
    /// </summary>
    public void yiwang_Btn()
    {
        CardEventPanel.getInstance().ShowCardEventPanel(2, CardManager.getInstance().GetAllCard(), 0, 1);
    }

    private void HideLabel()
    {
        shengji.gameObject.SetActive(false);
        yiwang.gameObject.SetActive(false);
        shikongshi.gameObject.SetActive(false);
    }
    public void GoBtn()
    {
        // With two lines, index goes from 0 to 1, which equals Count - 1, so the continue button
        // is hidden and index cannot move past the end.
        index++;
        modeltalk.text = talklist[index];
        if (index == talklist.Count-1)
        {
            jixubtn.SetActive(false);
        }
    }
   
    
    /// <summary>
    /// Fills portrait, name and text at once and opens the panel only after time seconds. With no
    /// talk text it pages the NPC's own list, by reference, showing the continue button only when
    /// there is more than one line; with a text it shows that line alone. If no NPC matches, the
    /// panel opens with whatever it last held.
    /// </summary>
    private IEnumerator ShowTalk(string name, float time, string talk = "")
    {

        XinShouTalk item = GetTalk(name);
        if (item!=null)
        {
            modelimage.spriteName = item.heroimage;
            modelname.text = item.modelname;
            if (talk == string.Empty)
            {
                talklist =item.talk;
                modeltalk.text = talklist[0];
                index = 0;
                if (talklist.Count > 1)
                {
                    jixubtn.SetActive(true);
                }
                else
                {
                    jixubtn.SetActive(false);
                }
            }
            else
            {
                modeltalk.text = talk;
                jixubtn.SetActive(false);
            }
        }

        yield return new WaitForSeconds(time);
        talkpanel.SetActive(true);
    }

    public void HideTalk()
    {
        talkpanel.SetActive(false);
        // Also hides the item and reward labels so they do not carry over into the next talk.
        yincang.gameObject.SetActive(false);
        HideLabel();
    }

    private XinShouTalk GetTalk(string name)
    {
        for (int i = 0; i < XinShouTalkList.Count; i++)
        {
            if (name ==XinShouTalkList[i].modelname)
            {
                return XinShouTalkList[i];
            }
        }
        return null;
    }
}

public class XinShouTalk
{
    public string modelname;
    public string heroimage;
    /// <summary>
    /// Created with the object so Awake can add lines right after construction.
    /// </summary>
    public List<string> talk=new List<string>();
}
