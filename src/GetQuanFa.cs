/*
 * Builds the description texts and keyword list of a card from a QuanFa, changing the card in
 * place and returning it. Change first sets Introduce and UpgradeIntroduce from QuanFaType. It
 * then appends the main effect chosen by Zhuti and flags damage themes as attacks. Finally,
 * AddBattelCardBuff appends the extra buff described by the card's OrdinaryBuff and UpgradeBuff
 * strings. AddKeyWord keeps Keyword as a comma-separated list with no repeats.
 */
using System;


public static class GetQuanFa
{
	/// <summary>
	/// Appends keyword unless it is already a whole entry in the list. For example, "A" plus "B"
	/// gives "A,B", and adding "A" again leaves it unchanged. A null Keyword becomes just the new
	/// keyword.
	/// </summary>
	private static void AddKeyWord(BattelCard card, string keyword)
	{
		bool alreadyHas = false;
		if (card.Keyword == null)
		{
			card.Keyword = keyword;
		}
		else
		{
			string[] keywords = card.Keyword.Split(',');
			for (int i = 0; i < keywords.Length; i++)
			{
				if (keywords[i] == keyword)
				{
					alreadyHas = true;
				}
			}
			if (!alreadyHas)
			{
				card.Keyword = card.Keyword + "," + keyword;
			}
		}
	}
	/// <summary>
	/// Both buff strings are read as "Code,amount". Only the code in OrdinaryBuff is matched, and
	/// each text takes its amount from index 1 of its own string. For example, OrdinaryBuff
	/// "JingJi,3" with UpgradeBuff "JingJi,5" adds a phrase with 3 to Introduce and one with 5 to
	/// UpgradeIntroduce. The codes are compared for equality, so at most one phrase is added.
	/// </summary>
	private static void AddBattelCardBuff(BattelCard card, QuanFa quanFa)
	{
		// Exceptions are swallowed. A null UpgradeBuff or a bad ordinary amount appends nothing. A
		// bad upgrade amount leaves the ordinary phrase appended but adds neither the upgraded
		// phrase nor the keyword.
		try
		{
			string[] ordinaryBuff = card.OrdinaryBuff.Split(',');
			string[] upgradeBuff = card.UpgradeBuff.Split(',');
			if (ordinaryBuff.Length > 0)
			{
				if (ordinaryBuff[0] == "AddHarm_Attacker")
				{
					// The [ff0000]...[-] tags colour the buff name red in the label.
					card.Introduce = card.Introduce + ",[ff0000]攻击强化[-],持续" + int.Parse(ordinaryBuff[1]) + "回合";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",[ff0000]攻击强化[-],持续" + int.Parse(upgradeBuff[1]) + "回合";
					GetQuanFa.AddKeyWord(card, "攻击强化");
				}
				if (ordinaryBuff[0] == "ReduceHarm_Defender")
				{
					card.Introduce = card.Introduce + ",[ff0000]防御强化[-],持续" + int.Parse(ordinaryBuff[1]) + "回合";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",[ff0000]防御强化[-],持续" + int.Parse(upgradeBuff[1]) + "回合";
					GetQuanFa.AddKeyWord(card, "防御强化");
				}
				if (ordinaryBuff[0] == "AddHarm_Defender")
				{
					card.Introduce = card.Introduce + ",附加[ff0000]破绽[-],持续" + int.Parse(ordinaryBuff[1]) + "回合";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",附加[ff0000]破绽[-],持续" + int.Parse(upgradeBuff[1]) + "回合";
					GetQuanFa.AddKeyWord(card, "破绽");
				}
				if (ordinaryBuff[0] == "ReduceHarm_Attacker")
				{
					card.Introduce = card.Introduce + ",附加[ff0000]虚弱[-],持续" + int.Parse(ordinaryBuff[1]) + "回合";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",附加[ff0000]虚弱[-],持续" + int.Parse(upgradeBuff[1]) + "回合";
					GetQuanFa.AddKeyWord(card, "虚弱");
				}
				if (ordinaryBuff[0] == "JingJi")
				{
					card.Introduce = card.Introduce + ",附加[ff0000]荆棘[-]" + int.Parse(ordinaryBuff[1]) + "层";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",附加[ff0000]荆棘[-]" + int.Parse(upgradeBuff[1]) + "层";
					GetQuanFa.AddKeyWord(card, "荆棘");
				}
				if (ordinaryBuff[0] == "Liliang")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点[ff0000]真气[-]";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点[ff0000]真气[-]";
					GetQuanFa.AddKeyWord(card, "真气");
				}
				// JianXue, JiaXue, JiaNeng, ChouPai and TaXu only add text and register no
				// keyword.
				if (ordinaryBuff[0] == "JianXue")
				{
					card.Introduce = card.Introduce + ",失去" + int.Parse(ordinaryBuff[1]) + "点生命";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",失去" + int.Parse(upgradeBuff[1]) + "点生命";
				}
				if (ordinaryBuff[0] == "JiaXue")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点生命";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点生命";
				}
				if (ordinaryBuff[0] == "JiaNeng")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点能量";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点能量";
				}
				if (ordinaryBuff[0] == "HuoLi")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点[ff0000]活力[-]";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点[ff0000]活力[-]";
					GetQuanFa.AddKeyWord(card, "活力");
				}
				if (ordinaryBuff[0] == "JiZhi")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点[ff0000]机智[-]";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点[ff0000]机智[-]";
					GetQuanFa.AddKeyWord(card, "机智");
				}
				if (ordinaryBuff[0] == "QiangJian")
				{
					card.Introduce = card.Introduce + ",增加" + int.Parse(ordinaryBuff[1]) + "点[ff0000]强健[-]";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + int.Parse(upgradeBuff[1]) + "点[ff0000]强健[-]";
					GetQuanFa.AddKeyWord(card, "强健");
				}
				if (ordinaryBuff[0] == "ChouPai")
				{
					card.Introduce = card.Introduce + ",抽取" + int.Parse(ordinaryBuff[1]) + "张卡牌";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",抽取" + int.Parse(upgradeBuff[1]) + "张卡牌";
				}
				if (ordinaryBuff[0] == "TaXu")
				{
					card.Introduce = card.Introduce + ",获得" + int.Parse(ordinaryBuff[1]) + "层[ff0000]踏虚[-]";
					card.UpgradeIntroduce = card.UpgradeIntroduce + ",获得" + int.Parse(upgradeBuff[1]) + "层[ff0000]踏虚[-]";
				}
			}
		}
		catch (Exception)
		{
		}
	}
	public static BattelCard Change(BattelCard card, QuanFa quanFa)
	{
		// Each QuanFaType branch replaces both texts rather than appending, so any earlier
		// description is discarded. If no type matches, the existing texts stay and the phrases
		// below are appended to them. Only HuoLi, JiZhi and QiangJian also add a keyword.
		if (quanFa.QuanFaType == "JiaShang")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "伤害[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "伤害[-]";
		}
		if (quanFa.QuanFaType == "JiaNeng")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "能量[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "能量[-]";
		}
		if (quanFa.QuanFaType == "ChouPai")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "抽牌[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "抽牌[-]";
		}
		if (quanFa.QuanFaType == "Liliang")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "真气[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "真气[-]";
		}
		if (quanFa.QuanFaType == "HuoLi")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "活力[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "活力[-]";
			GetQuanFa.AddKeyWord(card, "活力");
		}
		if (quanFa.QuanFaType == "JiZhi")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "机智[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "机智[-]";
			GetQuanFa.AddKeyWord(card, "机智");
		}
		if (quanFa.QuanFaType == "QiangJian")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "强健[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "强健[-]";
			GetQuanFa.AddKeyWord(card, "强健");
		}
		if (quanFa.QuanFaType == "HuJia")
		{
			card.Introduce = "[ff0000]秘籍:+" + quanFa.QuanFaOrdinaryValue + "护甲[-]";
			card.UpgradeIntroduce = "[ff0000]秘籍:+" + quanFa.QuanFaUpgradeValue + "护甲[-]";
		}
		// IsAttack is reset here and set back to true only by the four damage themes below. Any
		// other Zhuti leaves the card as a non-attack.
		card.IsAttack = false;
		if (quanFa.Zhuti == "HuJia")
		{
			// The HuJia, JiaNeng and ChouPai themes embed the card's OrdinaryValue and
			// UpgradeValue directly in the text.
			card.Introduce = card.Introduce + ",增加" + card.OrdinaryValue + "点护甲";
			card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + card.UpgradeValue + "点护甲";
		}
		if (quanFa.Zhuti == "JiaNeng")
		{
			card.Introduce = card.Introduce + ",增加" + card.OrdinaryValue + "点能量";
			card.UpgradeIntroduce = card.UpgradeIntroduce + ",增加" + card.UpgradeValue + "点能量";
		}
		if (quanFa.Zhuti == "ChouPai")
		{
			card.Introduce = card.Introduce + ",抽取" + card.OrdinaryValue + "张卡牌";
			card.UpgradeIntroduce = card.UpgradeIntroduce + ",抽取" + card.UpgradeValue + "张卡牌";
		}
		if (quanFa.Zhuti == "DanShang")
		{
			// Damage themes write a '*' placeholder instead of a number, and
			// CardPromptBox.ChangeXing later fills it in. The _QuanNeng themes use X in the normal
			// text and X+1 in the upgraded text.
			card.Introduce += ",造成*点伤害";
			card.UpgradeIntroduce += ",造成*点伤害";
			card.IsAttack = true;
		}
		if (quanFa.Zhuti == "QunShang")
		{
			card.Introduce += ",对全部敌人造成*点伤害";
			card.UpgradeIntroduce += ",对全部敌人造成*点伤害";
			card.IsAttack = true;
		}
		if (quanFa.Zhuti == "DanShang_QuanNeng")
		{
			card.Introduce += ",消耗全部能量，造成*点伤害X次";
			card.UpgradeIntroduce += ",消耗全部能量，造成*点伤害(X+1)次";
			card.IsAttack = true;
		}
		if (quanFa.Zhuti == "QunShang_QuanNeng")
		{
			card.Introduce += ",消耗全部能量，对全体造成*点伤害X次";
			card.UpgradeIntroduce += ",消耗全部能量，对全体造成*点伤害(X+1)次";
			card.IsAttack = true;
		}
		// OrdinaryBuff is checked for null here, while a null UpgradeBuff is only handled by the
		// catch inside AddBattelCardBuff.
		if (card.OrdinaryBuff != null)
		{
			GetQuanFa.AddBattelCardBuff(card, quanFa);
		}
		return card;
	}
}
