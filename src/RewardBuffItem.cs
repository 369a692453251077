/*
 * One choosable reward buff. Init shows its sprite, text and a name tagged with its grade, and
 * ChooseBuff adds the buff and closes the choice panel.
 */
using UnityEngine;

public class RewardBuffItem : MonoBehaviour {

	public UILabel name;
	public UISprite image;
    public UISprite kuang;

	public UILabel introduce;

    SceneBuff data;

    public SceneBuff GetData() {
        return data;
    
    }

    public void Init(SceneBuff buff) {
        data = buff;
        image.spriteName = data.ImageStr;
        introduce.text = data.Introduce;

        // Each grade string maps to a bracketed suffix; for example, putong gives （黄）. An unknown
        // grade leaves name.text unchanged.
        if (data.BuffGrade == "putong") {
            name.text = data.BuffName + "（黄）";
        }
        if (data.BuffGrade == "youxiu")
        {
            name.text = data.BuffName + "（玄）";
        }
        if (data.BuffGrade == "shishi")
        {
            name.text = data.BuffName + "（地）";
        }
        if (data.BuffGrade == "chuanshuo")
        {
            name.text = data.BuffName + "（天）";
        }
        HeadPanelManager.getInstance().ChangeColor(data.BuffGrade,name,kuang);


    }
    public void ChooseBuff() {
        HeadPanelManager.getInstance().AddSceneBuff(data);
        Debug.Log("获取buff" + data.BuffName);
        RewardPanel.getInstance().HideGetCardPanel();
    }
}
