/*
 * Runs one enemy in battle on top of BasicAttribute. MonsterInit turns the Round list into a
 * repeating cycle of attack slots, adds difficulty bonuses and sets up the health bar and buff
 * grid; RoundStart then picks the next slot each round, and MonsterAttack carries out the chosen
 * attack by its type string and returns how long to wait. MonsterInit must run before RoundStart,
 * since an empty cycle makes the modulo divide by zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster : BasicAttribute
{
    private int nub;
    private MonsterInformation information;
    private int nowround;
    private string AttackName;
    private string AttackType;
    private string AttackValue;
    private string AttackIntroduce;
    /// <summary>
    /// Attack slot numbers from information.Round in order, e.g. "1,2,1,3" gives [1,2,1,3]; an
    /// entry that is not an int makes MonsterInit throw.
    /// </summary>
    private List<int> AttackTypeRound = new List<int>();
    private bool Yanmo;
    public void SerNub(int nu)
    {
        nub = nu;
    }

    public MonsterInformation Getinformation()
    {
        return information;
    }
    public string GetAttackName()
    {
        return AttackName;
    }

    public string GetAttackType()
    {
        return AttackType;
    }

    public string GetAttackValue()
    {
        return AttackValue;
    }
    public string GetAttackIntroduce()
    {
        return AttackIntroduce;
    }

    public void MonsterInit(MonsterInformation infor)
    {
        information = infor;
        string[] round = information.Round.Split(',');
        for (int i = 0; i < round.Length; i++)
        {
            AttackTypeRound.Add(int.Parse(round[i]));
        }
        Initialization(0);
        // Counts how many of the ChooseHeroPanel options 2 and 9 are active, 0 to 2; each one adds
        // a difficulty step to attack and HP.
        int jia = 0;
        if (ChooseHeroPanel.getInstance().IsActive(2))
        {
            jia++;
        }
        if (ChooseHeroPanel.getInstance().IsActive(9))
        {
            jia++;
        }

        if(infor.Difficulty_Attack != 0)
        {
            // Written back into information, which is the same object passed as infor; e.g.
            // AttackValue_1 "10", Difficulty_Attack 3 and jia 2 give "16".
            information.AttackValue_1 = (int.Parse(information.AttackValue_1) + jia * infor.Difficulty_Attack) + "";
        }

        // Both arguments get MaxHP plus jia difficulty steps, e.g. 50 + 2 * 10 = 70.
        XuetiaoInit(information.MaxHP + jia * information.Difficulty_HP, information.MaxHP + jia * information.Difficulty_HP, false);
        BuffGridInit(false);
    }

    public void RoundStart()
    {
        // Cycles through the slots: with four entries, nowround 5 selects index 1.
        int round = nowround % AttackTypeRound.Count;
        ChangeAttack(AttackTypeRound[round]);
        nowround++;
    }
    /// <summary>
    /// A slot outside 1 to 4 leaves the previous attack fields unchanged.
    /// </summary>
    public void ChangeAttack(int attackSlot)
    {
        if (attackSlot == 1)
        {
            AttackName = information.AttackName_1;
            AttackType = information.AttackType_1;
            AttackValue = information.AttackValue_1;
            AttackIntroduce = information.AttackIntroduce_1;
        }
        if (attackSlot == 2)
        {
            AttackName = information.AttackName_2;
            AttackType = information.AttackType_2;
            AttackValue = information.AttackValue_2;
            AttackIntroduce = information.AttackIntroduce_2;
        }
        if (attackSlot == 3)
        {
            AttackName = information.AttackName_3;
            AttackType = information.AttackType_3;
            AttackValue = information.AttackValue_3;
            AttackIntroduce = information.AttackIntroduce_3;
        }
        if (attackSlot == 4)
        {
            AttackName = information.AttackName_4;
            AttackType = information.AttackType_4;
            AttackValue = information.AttackValue_4;
            AttackIntroduce = information.AttackIntroduce_4;
        }
    }



    public float MonsterAttack()
    {
        float dt = 0.5f;
        string type = GetAttackType();
        if (type == "Attack")
        {
            int nub = BattelManager.getInstance().ChangeAttackIntroduce(this, int.Parse(GetAttackValue()));
            StartCoroutine(MonsterAttack(nub));
        }
        if (type == "HeavyBlow")
        {
            // The slot's value is a multiplier on AttackValue_1, which already holds the
            // difficulty bonus: "2" times "16" gives 32 before ChangeAttackIntroduce adjusts it.
            int nub = BattelManager.getInstance().ChangeAttackIntroduce(this, int.Parse(GetAttackValue()) * int.Parse(Getinformation().AttackValue_1));
            StartCoroutine(MonsterAttack(nub));
        }
        if (type == "Buff")
        {
            AddBuff(AttackValue, false);
        }
        if (type == "DeBuff")
        {
            AddBuff(AttackValue, true);
        }
        if (type == "LianXuAttack")
        {
            int nub = BattelManager.getInstance().ChangeAttackIntroduce(this, int.Parse(GetAttackValue()));
            // Six hits 0.2 seconds apart, so the returned wait rises from 0.5 to 1.5 seconds.
            StartCoroutine(MonsterAttack(nub, 6));
            dt = 1.5f;
        }
        StartCoroutine(PanelManager.getInstance().Play(GetAttackName()));
        return dt;
    }

    public bool IsYanmo()
    {
        return Yanmo;
    }

    public void StartBuff()
    {
        if(information.StartBuff.Contains("yanmozhiqu"))
        {
            Yanmo = true;
        }

        AddBuff(information.StartBuff, false);
        if(ChooseHeroPanel.getInstance().IsActive(6))
        {
            AddBuff(information.Difficulty_Buff, false);
        }
        
    }

    private void AddBuff(string AttackValue, bool ishero)
    {
        // Entries are separated by '*' and each entry's fields by ','; DeBuff entries go on the
        // hero, all others on this monster.
        string[] value = AttackValue.Split('*');
        for (int i = 0; i < value.Length; i++)
        {
            string[] xinxi = value[i].Split(',');

            if (ishero)
            {
                CombatLogic.getInstance().AddBuff_1(xinxi, BattelManager.getInstance().GetHero(), false, false);
            }
            else{
                CombatLogic.getInstance().AddBuff_1(xinxi, this, false, true);
            }
        }
    }
    public IEnumerator MonsterAttack(int nub, int attack = 1)
    {
        // Waits for the attack animation length from PlayOneAttack, then schedules the hits at 0,
        // 0.2, 0.4 seconds and so on.
        yield return new WaitForSeconds(PlayOneAttack());
        for (int i = 0; i < attack; i++)
        {
            StartCoroutine(MonsterAttack_1(nub, i * 0.2f));
        }

    }
    private IEnumerator MonsterAttack_1(int nub, float time)
    {
        yield return new WaitForSeconds(time);
        BattelManager.getInstance().HeroReduceBlood(nub, this);
    }
    void OnMouseDown()
    {
        PanelManager.getInstance().Showbuffgrid(GetXueTiaoLocation().x - 200, GetBuffList());
    }
    void OnMouseUp()
    {
        PanelManager.getInstance().Hidebuffgrid();
    }
}
