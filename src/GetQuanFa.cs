using System;


/// <summary>
/// Turns technique (QuanFa) data into a card's normal and upgraded description text and keyword
/// list.
/// </summary>
public static class GetQuanFa
{
	/// <summary>
	/// Keeps Keyword a comma-separated list with no repeats. Adding "活力" then "机智" gives "活力,机智",
	/// and adding "活力" again leaves it unchanged.
	/// </summary>
	private static void AddKeyWord(BattelCard A, string keyword)
	{
		bool flag = false;
		if (A.Keyword == null)
		{
			A.Keyword = keyword;
		}
		else
		{
			string[] array = A.Keyword.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == keyword)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				A.Keyword = A.Keyword + "," + keyword;
			}
		}
	}
	/// <summary>
	/// OrdinaryBuff and UpgradeBuff are read as "name,count". Only the first name picks the text
	/// and only the second entry supplies the number, so any later pairs are ignored.
	/// </summary>
	private static void AddBattelCardBuff(BattelCard A, QuanFa B)
	{
		// A missing count, non-numeric text or a null UpgradeBuff is swallowed here. If the
		// upgrade parse throws, Introduce already holds its appended text while UpgradeIntroduce
		// does not.
		try
		{
			string[] array = A.OrdinaryBuff.Split(new char[]
			{
				','
			});
			string[] array2 = A.UpgradeBuff.Split(new char[]
			{
				','
			});
			if (array.Length > 0)
			{
				if (array[0] == "AddHarm_Attacker")
				{
					A.Introduce = A.Introduce + ",[ff0000]攻击强化[-],持续" + int.Parse(array[1]) + "回合";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",[ff0000]攻击强化[-],持续" + int.Parse(array2[1]) + "回合";
					GetQuanFa.AddKeyWord(A, "攻击强化");
				}
				if (array[0] == "ReduceHarm_Defender")
				{
					A.Introduce = A.Introduce + ",[ff0000]防御强化[-],持续" + int.Parse(array[1]) + "回合";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",[ff0000]防御强化[-],持续" + int.Parse(array2[1]) + "回合";
					GetQuanFa.AddKeyWord(A, "防御强化");
				}
				if (array[0] == "AddHarm_Defender")
				{
					A.Introduce = A.Introduce + ",附加[ff0000]破绽[-],持续" + int.Parse(array[1]) + "回合";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",附加[ff0000]破绽[-],持续" + int.Parse(array2[1]) + "回合";
					GetQuanFa.AddKeyWord(A, "破绽");
				}
				if (array[0] == "ReduceHarm_Attacker")
				{
					A.Introduce = A.Introduce + ",附加[ff0000]虚弱[-],持续" + int.Parse(array[1]) + "回合";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",附加[ff0000]虚弱[-],持续" + int.Parse(array2[1]) + "回合";
					GetQuanFa.AddKeyWord(A, "虚弱");
				}
				// With "JingJi,3" and upgrade "JingJi,5" this appends ",附加[ff0000]荆棘[-]3层" and the
				// same text with 5.
				if (array[0] == "JingJi")
				{
					A.Introduce = A.Introduce + ",附加[ff0000]荆棘[-]" + int.Parse(array[1]) + "层";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",附加[ff0000]荆棘[-]" + int.Parse(array2[1]) + "层";
					GetQuanFa.AddKeyWord(A, "荆棘");
				}
				if (array[0] == "Liliang")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点[ff0000]真气[-]";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点[ff0000]真气[-]";
					GetQuanFa.AddKeyWord(A, "真气");
				}
				// The life, energy, draw and 踏虚 effects add no keyword.
				if (array[0] == "JianXue")
				{
					A.Introduce = A.Introduce + ",失去" + int.Parse(array[1]) + "点生命";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",失去" + int.Parse(array2[1]) + "点生命";
				}
				if (array[0] == "JiaXue")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点生命";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点生命";
				}
				if (array[0] == "JiaNeng")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点能量";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点能量";
				}
				if (array[0] == "HuoLi")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点[ff0000]活力[-]";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点[ff0000]活力[-]";
					GetQuanFa.AddKeyWord(A, "活力");
				}
				if (array[0] == "JiZhi")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点[ff0000]机智[-]";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点[ff0000]机智[-]";
					GetQuanFa.AddKeyWord(A, "机智");
				}
				if (array[0] == "QiangJian")
				{
					A.Introduce = A.Introduce + ",增加" + int.Parse(array[1]) + "点[ff0000]强健[-]";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + int.Parse(array2[1]) + "点[ff0000]强健[-]";
					GetQuanFa.AddKeyWord(A, "强健");
				}
				if (array[0] == "ChouPai")
				{
					A.Introduce = A.Introduce + ",抽取" + int.Parse(array[1]) + "张卡牌";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",抽取" + int.Parse(array2[1]) + "张卡牌";
				}
				if (array[0] == "TaXu")
				{
					A.Introduce = A.Introduce + ",获得" + int.Parse(array[1]) + "层[ff0000]踏虚[-]";
					A.UpgradeIntroduce = A.UpgradeIntroduce + ",获得" + int.Parse(array2[1]) + "层[ff0000]踏虚[-]";
				}
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// Mutates and returns the same card. The QuanFaType block replaces the description text, and
	/// everything after it appends to that text. If no type matches, the card's previous text is
	/// kept and extended.
	/// </summary>
	public static BattelCard Change(BattelCard A, QuanFa B)
	{
		if (B.QuanFaType == "JiaShang")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "伤害[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "伤害[-]";
		}
		if (B.QuanFaType == "JiaNeng")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "能量[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "能量[-]";
		}
		if (B.QuanFaType == "ChouPai")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "抽牌[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "抽牌[-]";
		}
		if (B.QuanFaType == "Liliang")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "真气[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "真气[-]";
		}
		if (B.QuanFaType == "HuoLi")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "活力[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "活力[-]";
			GetQuanFa.AddKeyWord(A, "活力");
		}
		if (B.QuanFaType == "JiZhi")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "机智[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "机智[-]";
			GetQuanFa.AddKeyWord(A, "机智");
		}
		if (B.QuanFaType == "QiangJian")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "强健[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "强健[-]";
			GetQuanFa.AddKeyWord(A, "强健");
		}
		if (B.QuanFaType == "HuJia")
		{
			A.Introduce = "[ff0000]秘籍:+" + B.QuanFaOrdinaryValue + "护甲[-]";
			A.UpgradeIntroduce = "[ff0000]秘籍:+" + B.QuanFaUpgradeValue + "护甲[-]";
		}
		// Reset before the Zhuti checks so that only the damage kinds mark the card as an attack.
		A.IsAttack = false;
		if (B.Zhuti == "HuJia")
		{
			A.Introduce = A.Introduce + ",增加" + A.OrdinaryValue + "点护甲";
			A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + A.UpgradeValue + "点护甲";
		}
		if (B.Zhuti == "JiaNeng")
		{
			A.Introduce = A.Introduce + ",增加" + A.OrdinaryValue + "点能量";
			A.UpgradeIntroduce = A.UpgradeIntroduce + ",增加" + A.UpgradeValue + "点能量";
		}
		if (B.Zhuti == "ChouPai")
		{
			A.Introduce = A.Introduce + ",抽取" + A.OrdinaryValue + "张卡牌";
			A.UpgradeIntroduce = A.UpgradeIntroduce + ",抽取" + A.UpgradeValue + "张卡牌";
		}
		// "*" is a placeholder that CardPromptBox.ChangeXing replaces with OrdinaryValue or
		// UpgradeValue.
		if (B.Zhuti == "DanShang")
		{
			A.Introduce += ",造成*点伤害";
			A.UpgradeIntroduce += ",造成*点伤害";
			A.IsAttack = true;
		}
		if (B.Zhuti == "QunShang")
		{
			A.Introduce += ",对全部敌人造成*点伤害";
			A.UpgradeIntroduce += ",对全部敌人造成*点伤害";
			A.IsAttack = true;
		}
		// The upgraded text promises one more hit than the normal text.
		if (B.Zhuti == "DanShang_QuanNeng")
		{
			A.Introduce += ",消耗全部能量，造成*点伤害X次";
			A.UpgradeIntroduce += ",消耗全部能量，造成*点伤害(X+1)次";
			A.IsAttack = true;
		}
		if (B.Zhuti == "QunShang_QuanNeng")
		{
			A.Introduce += ",消耗全部能量，对全体造成*点伤害X次";
			A.UpgradeIntroduce += ",消耗全部能量，对全体造成*点伤害(X+1)次";
			A.IsAttack = true;
		}
		// Buff text is appended last, after the main effect. Cards without an OrdinaryBuff get
		// none.
		if (A.OrdinaryBuff != null)
		{
			GetQuanFa.AddBattelCardBuff(A, B);
		}
		return A;
	}
}
