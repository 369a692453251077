/*
 * Shows one prop's name, image and quality colour in the menu and opens its details panel.
 */
using UnityEngine;

public class MenuPropItemShow : MonoBehaviour {

	public UISprite kuang;
	public UISprite image;

	public UILabel name;

	private PropItemData information;

	public void Init(PropItemData prop)
	{
		information=prop;
		name.text = prop.Name;
		image.spriteName = prop.ImageStr;
		// Sprite names containing an underscore are sized 84 pixels, others 90.
		if(image.spriteName.Contains("_"))
		{
			image.width=84;
			image.height=84;
		}else
		{
			image.width=90;
			image.height=90;
		}
		HeadPanelManager.getInstance().ChangeColor(prop.Quality,name,kuang);
	}

	public void ShowItem()
	{
		MenuManager.GetInstance().ShowBuffIntroducePanel(null,information);
	}

}
