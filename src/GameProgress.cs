/*
 * Holds the state of a game in progress: the chosen hero, health, skill cooldowns, money and
 * difficulty-related numbers. The deck, props and scene buffs are kept as strings, alongside a
 * separate list of BattelCard objects.
 */
using System.Collections.Generic;


public class GameProgress
{
	public GameProgress()
	{
	}

	public List<BattelCard> ZiChuangList { get; set; }

	public int ChooseHero { get; set; }

	public int MaxHp { get; set; }

	public int NowHp { get; set; }

	public string CardList { get; set; }

	public int Skill_1_CD { get; set; }

	public int Skill_2_CD { get; set; }

	public string PropList { get; set; }

	public string SceneBuff { get; set; }

	public int Money { get; set; }

	public int CengShu { get; set; }

	public int NanDu { get; set; }
}
