/*
 * Name and Code pair that carries a list of float arrays.
 */
using System.Collections.Generic;

public class ItemValue
{
	public string Name
	{
		get;
		set;
	}

	public string Code
	{
		get;
		set;
	}

	public List<float[]> value
	{
		get;
		set;
	}
}
