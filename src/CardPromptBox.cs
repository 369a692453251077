/*
 * Fills a card detail box from a BattelCard. Init sets the name, image, description, energy, type
 * and frame colour. It then calls ChangeXing, which overwrites the star sprite, the description
 * and possibly the energy, depending on whether NowLimit is 1.
 */
using System;
using UnityEngine;

public class CardPromptBox : MonoBehaviour
{
	public void Init(BattelCard card)
	{
		this.name.text = card.CardName;
		this.skillimage.spriteName = card.ImageStr;
		this.introduce.text = card.Introduce;
		// An Energy of exactly 250 is shown as the text X instead of a number.
		if (card.Energy != 250)
		{
			this.energy.text = card.Energy.ToString();
		}
		else
		{
			this.energy.text = "X";
		}
		this.ChangeXing(card);
		this.type.text = card.CardType;
		HeadPanelManager.getInstance().ChangeColor(card.Pinzhi, this.name, this.kuang);
	}

	public void ChangeXing(BattelCard card)
	{
		// A '*' in Introduce is a value placeholder, as written by GetQuanFa.Change. Only the text
		// on each side of the first star is kept. For example, "a * b" with OrdinaryValue 6
		// becomes "a 6 b".
		int markerIndex = card.Introduce.IndexOf("*");
		if (card.NowLimit == 1)
		{
			this.xing.spriteName = "xing";
			this.introduce.text = card.UpgradeIntroduce;
			// With UpgradeEnergy 1, an Energy of 2 is displayed as 1.
			if (card.UpgradeEnergy == 1)
			{
				this.energy.text = (card.Energy - card.UpgradeEnergy).ToString();
			}
			if (markerIndex > -1)
			{
				string[] parts = card.Introduce.Split('*');
				this.introduce.text = parts[0] + card.UpgradeValue + parts[1];
			}
		}
		else
		{
			this.xing.spriteName = "xing-di";
			this.introduce.text = card.Introduce;
			if (markerIndex > -1)
			{
				string[] parts = card.Introduce.Split('*');
				this.introduce.text = parts[0] + card.OrdinaryValue + parts[1];
			}
		}
	}

	public UILabel name;

	public UISprite skillimage;

	public UILabel introduce;

	public UILabel energy;

	public UISprite xing;

	public UILabel type;

	public UISprite kuang;
}
