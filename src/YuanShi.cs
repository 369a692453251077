/*
 * Data record with a code, name, visible and hidden descriptions, image, quality, a Goods amount
 * and its type, a price and a sold-out flag.
 */
using System;
using UnityEngine;

[Serializable]
public class YuanShi
{
	public YuanShi()
	{
	}

	public int YuanShiCode { get; set; }

	public string Name { get; set; }

	public string BaseIntroduce { get; set; }

	public string HidedIntroduce { get; set; }

	public string image { get; set; }

	public string Quality { get; set; }

	public int Goods { get; set; }

	public string GoodsType { get; set; }

	public int Money { get; set; }

	public bool IsSellOut { get; set; }

	/// <summary>
	/// Shallow copy. Every field is a number, string or bool, so the copy is independent of the
	/// original.
	/// </summary>
	public YuanShi Clone()
	{
		return (YuanShi)MemberwiseClone();
	}
}
