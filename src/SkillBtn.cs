/*
 * One skill button: ChangeMask sets the cooldown mask's fill, and the click handlers open the
 * description of skill 1 or 2 through SkillManager.
 */
using UnityEngine;

public class SkillBtn : MonoBehaviour {
    public UISprite mask;
    public UISprite skillimage;

    void Start()
    {
    }

    public void ChangeMask(float value)
    {
        mask.fillAmount = value;
    }

    public void Skill_Btn1()
    {
        SkillManager.getInstance().ShowSkillIntroduce(1);
    }
    public void Skill_Btn2()
    {
        SkillManager.getInstance().ShowSkillIntroduce(2);
    }
}
