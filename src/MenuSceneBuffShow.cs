/*
 * Shows one scene buff's name, image and grade colour in the menu and opens its details panel.
 */
using UnityEngine;

public class MenuSceneBuffShow : MonoBehaviour {

	public UISprite kuang;
	public UISprite image;

	public UILabel name;

	private SceneBuff information;

	public void Init(SceneBuff buff)
	{
		information=buff;
		name.text = buff.BuffName;
		image.spriteName = buff.ImageStr;
		// Sprite names containing an underscore are sized 84 pixels, others 92.
		if(image.spriteName.Contains("_"))
		{
			image.width=84;
			image.height=84;
		}else
		{
			image.width=92;
			image.height=92;
		}
		HeadPanelManager.getInstance().ChangeColor(buff.BuffGrade,name,kuang);
	}

	public void ShowItem()
	{
		MenuManager.GetInstance().ShowBuffIntroducePanel(information,null);
	}
}
