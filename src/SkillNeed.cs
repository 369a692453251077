/*
 * Sets its label text on request and, while pressed, shows a fixed note saying that skills cost
 * soul stones gained from kills and encounters.
 */
using UnityEngine;

public class SkillNeed : MonoBehaviour {
    public UILabel label;

    public void ChangeLabel(string str) {
        label.text = str;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {

            PanelManager.getInstance().Show_MonsterIntentionPanel("使用技能消耗魂石,通过杀敌和机缘获得", "魂石");
        }
        else
        {
            PanelManager.getInstance().Hide_MonsterIntentionPanel();
        }

	}
}
