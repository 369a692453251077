/*
 * Fills a keyword tip's title and text; the sprite changes only when a name is given and an image
 * is assigned.
 */
using UnityEngine;

public class KeyWordsItem : MonoBehaviour {
	public UILabel head;
	public UILabel content;	
	public UISprite image;
	
	public void Show(string hea,string conten,string ima = ""){
		content.text = conten;
		head.text = hea;
		if(ima != string.Empty && image != null)
		{
			image.spriteName = ima;	
		}
	}
}
