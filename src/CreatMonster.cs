/*
 * Lets the player cycle through preset Monster objects and read the rules behind each monster
 * stat. ShowCreatMonsterPanel resets the points to 1000 and shows the first monster. NextMonster
 * steps forward and wraps to 0, and GetMonster hides the previous monster, initializes the new
 * one, waits 0.05 seconds and shows it. Each ChangeBtn method opens ValuePanel with the
 * MonsterItem entry for its category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreatMonster : MonoBehaviour
{
    static CreatMonster instance;
    public GameObject CreatMonsterPanel;
    int index;

    public List<Monster> ChooseMonster;

    public UILabel hp;

    public UILabel skill_1;

    public UILabel skill_2;

    public UILabel skill_3;

    public UILabel skill_4;

    public UILabel tianfu;

    public UILabel shunxu;

    public UILabel jifen_label;

    int jifen;

    public GameObject ValuePanel;

    public UILabel typelebel;

    public UILabel rulebel;

    MonsterItem MonsterItem;

    public GameObject TishiPanel;

    /// <summary>
    /// Points given each time the panel opens.
    /// </summary>
    int alljifen = 1000;

    public static CreatMonster GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    //显示生成界面
    public void ShowCreatMonsterPanel()
    {
        jifen = alljifen;
        ChangeJifen();
        index = 0;
        StartCoroutine(GetMonster(index));
        CreatMonsterPanel.SetActive(true);
    }
    //隐藏生成界面
    public void HideCreatMonsterPanel()
    {
        // Assumes index still names the monster on screen, which NextMonster and GetMonster keep
        // true.
        ChooseMonster[index].StopAnimation();
        ChooseMonster[index].gameObject.SetActive(false);
        CreatMonsterPanel.SetActive(false);
    }

    /// <summary>
    /// canClick is false from a click until the coroutine finishes its 0.05s delay, so two monsters
    /// can't be switched at once.
    /// </summary>
    public void NextMonster()
    {
        if (canClick)
        {
            canClick = false;
            index++;
            if (index >= ChooseMonster.Count)
                index = 0;
            StartCoroutine(GetMonster(index));
        }

    }

    bool canClick = true;

    public IEnumerator GetMonster(int index)
    {
        // Index 0 hides the last monster, the one before it after a wrap, so this also runs on the
        // first show. ChooseMonster must not be empty.
        if (index == 0)
        {
            ChooseMonster[ChooseMonster.Count - 1].StopAnimation();
            ChooseMonster[ChooseMonster.Count - 1].gameObject.SetActive(false);
        }
        else
        {
            ChooseMonster[index - 1].StopAnimation();
            ChooseMonster[index - 1].gameObject.SetActive(false);
        }

        // Initialized before the delay, but shown only after it.
        ChooseMonster[index].Initialization(0);

        yield return new WaitForSeconds(0.05f);

        ChooseMonster[index].gameObject.SetActive(true);

        canClick = true;
    }

    public void ChangeJifen()
    {
        jifen_label.text = "积分：" + jifen.ToString();
    }

    public void ChangeBtn_Skill_1()
    {
        Debug.Log("ChangeBtn_Skill_1");
        this.ShowValuePanel("普攻", skill_1);

    }

    public void ChangeBtn_Skill_2()
    {
        Debug.Log("ChangeBtn_Skill_2");
        this.ShowValuePanel("强化", skill_2);
    }

    public void ChangeBtn_Skill_3()
    {
        Debug.Log("ChangeBtn_Skill_3");
        this.ShowValuePanel("法术", skill_3);

    }

    public void ChangeBtn_Skill_4()
    {
        Debug.Log("ChangeBtn_Skill_4");
        this.ShowValuePanel("重击", skill_4);

    }

    public void ChangeBtn_tianfu()
    {
        Debug.Log("ChangeBtn_tianfu");
        this.ShowValuePanel("天赋", tianfu);

    }

    public void ChangeBtn_hp()
    {
        Debug.Log("ChangeBtn_hp");
        this.ShowValuePanel("生命值", hp);

    }

    public void ChangeBtn_shunxu()
    {
        Debug.Log("ChangeBtn_shunxu");
        this.ShowValuePanel("攻击顺序", shunxu);

    }

    public void ShowValuePanel(string type, UILabel label)
    {
        MonsterItem = GlobalDic.getInstance().MonsterItemDicByName(type);
        this.ValuePanel.SetActive(true);
        // An unknown category clears both labels but still shows the panel.
        if (MonsterItem != null)
        {
            typelebel.text = "种类：" + MonsterItem.Name;
            rulebel.text = "规则：" + MonsterItem.Rule;
        }
        else
        {
             typelebel.text = string.Empty;
            rulebel.text = string.Empty;
        }

    }

    public void HideValuePanel()
    {
        this.ValuePanel.SetActive(false);
    }

    public void ShowTishiPanel()
    {
        TishiPanel.SetActive(true);
    }

    public void HideTishiPanel()
    {
        TishiPanel.SetActive(false);

    }
}
