/*
 * Shows a turn banner that alternates on each Play between the player's turn in green and the
 * enemy's in red; Init resets it so the next Play shows the player's turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowRound : MonoBehaviour
{
    public TweenPosition position;
    public TweenAlpha alpha;
    public UILabel label;
    private int side;

    public void PlayForward()
    {
        StartCoroutine(Play());
    }

    public void Init()
    {
        side = 0;
    }

    public IEnumerator Play()
    {
        GetComponent<UISprite>().enabled = true;
        label.GetComponent<UILabel>().enabled = true;
        if (side == 0)
        {
            label.text = "我方回合";
            label.color = Color.green;
            side++;
        }else{
            side = 0;
            label.text = "敌方回合";
            label.color = Color.red;
        }
        // Holds the banner for twice the fade duration, tweens it out, then after one more
        // duration hides the sprite and reverses the tweens ready for the next Play.
        yield return new WaitForSeconds(2 * alpha.duration);
        position.PlayForward();
        alpha.PlayForward();

        yield return new WaitForSeconds(alpha.duration);
        GetComponent<UISprite>().enabled = false;
        position.PlayReverse();
        alpha.PlayReverse();
    }
}
