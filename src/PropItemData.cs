/*
 * Data record for one prop: id, code, name, image, description, quality, string settings for
 * battle and main-scene use, and a price.
 */
using System;
using UnityEngine;

[Serializable]
public class PropItemData
{
	public PropItemData()
	{
	}

	public int PropID { get; set; }

	public string Code { get; set; }

	public string Name { get; set; }

	public string ImageStr { get; set; }

	public string Introduce { get; set; }

	public string Quality { get; set; }

	public string UserByBattel { get; set; }

	public string TypeValue { get; set; }

	public string UserByMain { get; set; }

	public int PropMoney { get; set; }

	/// <summary>
	/// Shallow copy. All fields are numbers or strings, so the copy is independent of the original.
	/// </summary>
	public PropItemData Clone()
	{
		return (PropItemData)MemberwiseClone();
	}
}
