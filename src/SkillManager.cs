/*
 * Tracks the cooldowns of two hero skills and triggers them from the description panel. Each
 * counter is 0 when ready and 1 right after use; InitSkillNumber advances used counters and draws
 * the remaining share as the button mask. ShowSkillIntroduce must be called before AttackSkill,
 * since it sets which skill is shown and whether it is blocked. Counters are loaded from and
 * written back to GameProgress through InitSkill and GetCD.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    private static SkillManager instance = null;
    public static SkillManager getInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
    public UILabel attack;
    public KeyWordsItem SkillIntroduce;
    public UISprite btn;
    public UILabel label;
    private int skill_1_round;
    private int skill_1_cd = 4;
    private int skill_2_round;
    private int skill_2_cd = 2;
    private bool Skill2IsTrig;
    public SkillBtn btn1;
    public SkillBtn btn2;
    private int showskill;
    private bool isban;

    /// <summary>
    /// Passes isadd false so the masks match the stored counters without advancing them.
    /// </summary>
    public void InitSkill(GameProgress progress)
    {
        skill_1_round = progress.Skill_1_CD;
        skill_2_round = progress.Skill_2_CD;
        InitSkillNumber(false);
    }
    public GameProgress GetCD(GameProgress progress)
    {
        progress.Skill_1_CD = skill_1_round;
        progress.Skill_2_CD = skill_2_round;
        return progress;
    }
    /// <summary>
    /// Sets both skills to just used, with full masks.
    /// </summary>
    public void Test()
    {
        skill_1_round = 1;
        skill_2_round = 1;
        btn1.ChangeMask(1);
        btn2.ChangeMask(1);
    }


    /// <summary>
    /// With skill_1_cd 4, a counter of 1 becomes 2, 3, 4 on successive calls with masks 0.75, 0.5,
    /// 0.25, and at 5 it resets to 0 with an empty mask; skill 2 with cd 2 goes from 1 to 2 at mask
    /// 0.5, then resets.
    /// </summary>
    public void InitSkillNumber(bool isadd = true)
    {
        if (skill_1_round > 0)
        {
            if (isadd)
            {
                skill_1_round++;
            }
            if (skill_1_round >= skill_1_cd + 1)
            {
                skill_1_round = 0;
                btn1.ChangeMask(0);
            }
            else
            {
                float up = (float)skill_1_cd - skill_1_round + 1;
                float down = skill_1_cd;
                btn1.ChangeMask(up / down);
            }
        }
        else
        {
            btn1.ChangeMask(0);
        }

        if (skill_2_round > 0)
        {
            if (isadd)
            {
                skill_2_round++;
            }
            if (skill_2_round >= skill_2_cd + 1)
            {
                skill_2_round = 0;
                btn2.ChangeMask(0);
            }
            else
            {
                float up = (float)skill_2_cd - skill_2_round + 1;
                float down = skill_2_cd;
                btn2.ChangeMask(up / down);
            }
        }
        else
        {
            btn2.ChangeMask(0);
        }
    }

    /// <summary>
    /// Ends a pending skill 2 by calling CardManager.CardRestore; without a pending trigger it does
    /// nothing.
    /// </summary>
    public void EndTrigSkill2()
    {
        if (Skill2IsTrig)
        {
            Skill2IsTrig = false;
            CardManager.getInstance().CardRestore();
        }
    }

    /// <summary>
    /// Does nothing while isban is set or outside the chupai round; any showskill other than 1 is
    /// handled as skill 2.
    /// </summary>
    public void AttackSkill()
    {
        if (isban)
        {
        }
        else
        {
            if (BattelManager.getInstance().RoundIsTrue(BattelRound.chupai))
            {
                if (showskill == 1)
                {
                    if (skill_1_round == 0)
                    {
                        skill_1_round = 1;
                        CombatLogic.getInstance().Skill_1_Open();
                        HideSkillIntroduce();
                        btn1.ChangeMask(1);
                        Debug.Log("触发技能1");
                    }
                }
                else
                {
                    if (skill_2_round == 0)
                    {
                        // Skill2IsTrig stays set until EndTrigSkill2 runs, so the warning is
                        // reached only when the counter is back at 0 before that happens.
                        if (!Skill2IsTrig)
                        {
                            skill_2_round = 1;
                            Debug.Log("触发技能2");
                            //进行具体功能
                            CardManager.getInstance().CardToZero();
                            Skill2IsTrig = true;
                            btn2.ChangeMask(1);
                            HideSkillIntroduce();
                        }
                        else
                        {
                            HideSkillIntroduce();
                            StartCoroutine(PanelManager.getInstance().ShowWarning("已触发技能，无法连续触发，使用后再次触发", 0, 0));
                        }
                    }
                }
            }
        }
    }

    public void HideSkillIntroduce()
    {
        SkillIntroduce.gameObject.SetActive(false);
        MoveManager.getInstance().PanelHinderMove_Hide();
    }
    public void ShowSkillIntroduce(int skill)
    {
        MoveManager.getInstance().PanelHinderMove_Show();
        showskill = skill;
        string value = string.Empty;
        string name = string.Empty;
        if (showskill == 1)
        {
            name = "武道通神";
            value = "本回合内直接触发秘籍效果，一场战斗只能触发1次，释放后需要" + skill_1_cd + "次战斗进行冷却";
            if (skill_1_round == 0)
            {
                isban = false;
            }
            else
            {
                isban = true;
            }

        }
        if (showskill == 2)
        {
            name = "武魂";
            value = "下一张卡牌消耗0费，一场战斗只能触发1次，释放后需要" + skill_2_cd + "次战斗进行冷却";
            if (skill_2_round == 0)
            {
                isban = false;
            }
            else
            {
                isban = true;
            }
        }

        if (!isban)
        {
            attack.text = "触发";
            btn.color = Color.white;
            label.color = Color.white;
        }
        else
        {
            attack.text = "冷却";
            btn.color = Color.grey;
            label.color = Color.grey;
        }

        // Outside the chupai round the button is only greyed; isban keeps the cooldown result and
        // AttackSkill checks the round itself.
        if (!BattelManager.getInstance().RoundIsTrue(BattelRound.chupai))
        {
            btn.color = Color.grey;
            label.color = Color.grey;
        }

        SkillIntroduce.Show(name, value, string.Empty);
        SkillIntroduce.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills both masks without touching the counters.
    /// </summary>
    public void ChangeBtnMask()
    {
        btn1.ChangeMask(1);
        btn2.ChangeMask(1);
    }
}
