/*
 * Data record for a random event: model name and image, dialogue texts, two button labels, and
 * lists of scene buffs, cards, attributes and props, plus a NeedMoney flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RandomEvent
{
	public RandomEvent()
	{
	}

	public string EventCode { get; set; }

	public string ModelName { get; set; }

	public string ModelImage { get; set; }

	public string Talk_1 { get; set; }

	public string Talk_2 { get; set; }

	public string ReturnTalk { get; set; }

	public string Btn_1_Label { get; set; }

	public string Btn_2_Label { get; set; }

	public List<SceneBuff> SceneBuffList { get; set; }

	public List<BattelCard> CardList { get; set; }

	public List<Attribute> AttributeList = new List<Attribute>();

	public List<PropItemData> PropItemList { get; set; }

	public bool NeedMoney { get; set; }

	/// <summary>
	/// MemberwiseClone copies only the list references, so the clone shares SceneBuffList,
	/// CardList, AttributeList and PropItemList with the original.
	/// </summary>
	public RandomEvent Clone()
	{
		return (RandomEvent)MemberwiseClone();
	}
}
