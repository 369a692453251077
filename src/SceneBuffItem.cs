/*
 * An icon for an active scene buff. Init sets the sprite and, for buffs whose BattelEvent is "1",
 * shows a counter. Pressing the icon shows the buff's operation panel until release.
 */
using UnityEngine;
using System.Collections;

public class SceneBuffItem : MonoBehaviour {
	public UILabel time;
	public TweenScale scale;
	public UISprite image;

	SceneBuff data;


	public SceneBuff GetData() {
		return data;
	}
	
	void Start () {
	
	}
	public void Init(SceneBuff buff) {
		data = buff;
		image.spriteName = data.ImageStr;
        // The sizes run opposite to PropItem: a name with no underscore gives 50 by 50, and a name
        // with an underscore gives 45 by 45.
        if (!image.spriteName.Contains("_"))
        {
            image.width = 50;
            image.height = 50;
        }
        else
        {
            image.width = 45;
            image.height = 45;
        }


        if (data.BattelEvent == "1")
        {
            time.gameObject.SetActive(true);
            SetTime(data.Value);
        }
        else
        {
            time.gameObject.SetActive(false);
        }
		
		
		
		
	}
	/// <summary>
	/// Writes the value back into the buff, so the count is kept on the SceneBuff object itself and
	/// not only in the label.
	/// </summary>
	public void SetTime(int value) {
        data.Value = value;
		time.text = value.ToString();
		
	
	}
    public void InitTime() {
        SetTime(0);
    }
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {

            PanelManager.getInstance().ShowOperationPanel(data);

        }
        else {
            PanelManager.getInstance().HideOperationPanel();
        }
        
    }
	/// <summary>
	/// Waits 1.5 times the tween's duration after starting it forward, then plays it back. For
	/// example, a 0.2 second tween stays fully scaled for about 0.1 seconds before reversing.
	/// </summary>
	public IEnumerator PlayAnima() {
		scale.PlayForward();
		yield return new WaitForSeconds(1.5f * scale.duration);
		scale.PlayReverse();

	
	}
}
