/// <summary>
/// Plain holder of four text fields describing a hero.
/// </summary>
public class HeroIntroduce
{
	public string heroname;

	public string shengpin;

	public string shengming;

	public string jineng;
}
