/*
 * Hands the card data this item shows to the event panel when it is chosen.
 */
using UnityEngine;

public class CardEventItem : ShowCardItem {

	public void Choose()
	{
		CardEventPanel.getInstance().ChooseCard(information);
	}
}
