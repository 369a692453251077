/*
 * Data record for one monster: maximum health, type, and up to four attacks, each with name, type,
 * introduction and value strings. It also holds round, starting-buff and difficulty settings.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterInformation
{
	public MonsterInformation()
	{
	}

	public int ID { get; set; }

	public int MaxHP { get; set; }

	public ItemType Type { get; set; }

	public string MonsterCode { get; set; }

	public string AttackName_1 { get; set; }

	public string AttackType_1 { get; set; }

	public string AttackIntroduce_1 { get; set; }

	public string AttackValue_1 { get; set; }

	public string AttackName_2 { get; set; }

	public string AttackType_2 { get; set; }

	public string AttackIntroduce_2 { get; set; }

	public string AttackValue_2 { get; set; }

	public string AttackName_3 { get; set; }

	public string AttackType_3 { get; set; }

	public string AttackIntroduce_3 { get; set; }

	public string AttackValue_3 { get; set; }

	public string AttackName_4 { get; set; }

	public string AttackType_4 { get; set; }

	public string AttackIntroduce_4 { get; set; }

	public string AttackValue_4 { get; set; }

	public string Round { get; set; }

	public string StartBuff { get; set; }

	public int Difficulty_HP { get; set; }

	public int Difficulty_Attack { get; set; }

	public string Difficulty_Buff { get; set; }

	/// <summary>
	/// MemberwiseClone makes a shallow copy. Every field here is a number, an enum or an immutable
	/// string, so changing the copy leaves the original untouched.
	/// </summary>
	public MonsterInformation Clone()
	{
		return (MonsterInformation)MemberwiseClone();
	}
}
