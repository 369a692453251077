/*
 * While pressed, shows the monster intention panel with this object's Title and content, and hides
 * it on release.
 */
using UnityEngine;

public class ShowPromptBox : MonoBehaviour {
    public string Title;
    public string content;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            PanelManager.getInstance().Show_MonsterIntentionPanel(content, Title);
        }
        else
        {
            PanelManager.getInstance().Hide_MonsterIntentionPanel();
        }

	}
}
