/*
 * Minimal data record pairing a prop code with a name, with a shallow Clone.
 */
using System;

[Serializable]
public class YuanShiProp
{
	public YuanShiProp()
	{
	}

	public int PropCode { get; set; }

	public string PropName { get; set; }

	public YuanShiProp Clone()
	{
		return (YuanShiProp)MemberwiseClone();
	}
}
