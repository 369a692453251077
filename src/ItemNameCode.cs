/// <summary>
/// Plain pair of a Name string and a Code string.
/// </summary>
public class ItemNameCode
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
}
