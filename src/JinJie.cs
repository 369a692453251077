/// <summary>
/// One ascension tier: its 1-based number, its text and whether it is active.
/// </summary>
public class JinJie
{
	public int index;

	public string introduce;

	public bool isactive;
}
