/*
 * Runs a single battle. It holds the hero, the monster list, the current round phase and the
 * end-of-battle flag, and drives the turn loop through coroutines. BattleStart sets up the first
 * player phase (chupai). GoTolRound_guaiwu switches to the monster phase, MonsterAttack and
 * MonsterItemAttack let the monster act, and CheckIsFail either starts the next player turn
 * through RoundStart_ALL or sends a dead hero to defeat. Damage values come from
 * ComputationalAttacker and ComputationalDefender through two entry points, and the blood methods
 * apply HP changes with pooled popups. GameOver settles victory or defeat, and other managers
 * reach this one through the static instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattelManager : MonoBehaviour {
    private Hero Hero1;
	/// <summary>
	/// Set in Awake, so getInstance returns null until this component has woken.
	/// </summary>
	private static BattelManager instance;
	public ShowRound ShowRoundPanel;
	/// <summary>
	/// Heal popups; AddBlood_One plays only entry 0.
	/// </summary>
	public List<BloodEffect> addblood;
	/// <summary>
	/// Damage popup pool; GetFreeEffect indexes entries 0 to 5, so the list needs at least six.
	/// </summary>
	public List<BloodEffect> reduceblood;
	public GameObject HeroPosition;
	/// <summary>
	/// Spawn anchors; InitMonsterPosition uses only index 3, so at least four entries are needed.
	/// </summary>
	public List<GameObject> position;
	public UIButton EndRoundBtn;
    private List<Monster> MonsterList = new List<Monster>();
    /// <summary>
    /// Current phase: chupai for the player, guaiwu for the monster, NotBattel after BattleEnd;
    /// RoundIsTrue compares against it.
    /// </summary>
    private BattelRound NowRound;
    /// <summary>
    /// Cleared by StartBattle and set at the end of GameOver; GameOver and the death check in
    /// CheckIsFail do nothing once it is true.
    /// </summary>
    private bool IsEndBattle;
	
    /// <summary>
    /// 销毁主角
    /// </summary>
    public void ClearHero() {
        if (Hero1 != null) {
			Destroy(Hero1.gameObject);
            Hero1 = null;
        }
    }
    /// <summary>
    /// 设置主角
    /// </summary>
    public void SetHero(Hero He) {
        // The previous hero's GameObject is destroyed before the new hero is stored, so the
        // replaced one does not stay in the scene.
        if (Hero1 != null) {
			Destroy(Hero1.gameObject);
            Hero1 = null;
        }
        Hero1 = He;
    }
    /// <summary>
    /// 获取主角控制对象
    /// </summary>
    /// <returns></returns>
    public Hero GetHero() {
        return Hero1;
    }

    public static BattelManager getInstance()
    {
        return instance;
    }

	public void EndRoundBtnIsTrue()
	{
		// Both the visual state and the collider are switched, so the button looks disabled and
		// also stops receiving clicks.
		EndRoundBtn.state = UIButtonColor.State.Normal;
		EndRoundBtn.transform.GetComponent<BoxCollider>().enabled = true;
	}

	public void EndRoundBtnIsFalse()
	{
		EndRoundBtn.state = UIButtonColor.State.Disabled;
		EndRoundBtn.transform.GetComponent<BoxCollider>().enabled = false;
	}

	public List<Monster> GetAllMonster()
	{
		return this.MonsterList;
	}

	public int GetMonsterCount()
	{
		return this.MonsterList.Count;

	}

	public Monster GetLastMonster()
	{
		// Returns the entry at index 0, not the end of the list, and throws on an empty list;
		// monster intentions and the monster turn act only on this entry.
		return this.MonsterList[0];
	}

	/// <summary>
    /// 获取回合数据
    /// </summary>
    /// <returns>The round.</returns>
    public BattelRound GetRound()
    {
        return NowRound;
    }

    /// <summary>
    /// 设置回合数据
    /// </summary>
    /// <returns>The round.</returns>
    /// <param name="round">Round.</param>
    public void SetRound(BattelRound round)
    {
        NowRound = round;
    }

    /// <summary>
    /// 判断是否是当前回合
    /// </summary>
    /// <returns><c>true</c>, if is true was roundd, <c>false</c> otherwise.</returns>
    /// <param name="type">Type.</param>
    public bool RoundIsTrue(BattelRound type)
    {
        if (NowRound==type)
        {
            return true;
        }
        return false;
    }

	private void Awake()
	{
		instance = this;
    }

	/// <summary>
	/// 显示所有怪物的血条
	/// </summary>
	public void ShowModelXuetiao()
	{
		for (int i = 0; i < MonsterList.Count; i++)
		{
			MonsterList[i].ShowXuetiao();
		}
	}

	/// <summary>
	/// 销毁所有怪物
	/// </summary>
	public void DestoryMonster()
	{
		// Walks from the end so each Remove does not shift entries still to be visited; each
		// monster's health bar is destroyed before its GameObject.
		for (int i = MonsterList.Count; i > 0; i--)
		{
			MonsterList[i - 1].DestoryXuetiao();
			Destroy(MonsterList[i - 1].gameObject);
			MonsterList.Remove(MonsterList[i - 1]);
        }

    }

    void OnGUI()
    {
    }


    /// <summary>
    /// 战斗结束
    /// </summary>
    public void BattleEnd()
    {
        // Setting NowRound to NotBattel stops CheckIsFail from starting another player turn.
        CombatLogic.getInstance().MiJiToNull();
        CardManager.getInstance().CleatCardItem();
        NowRound = BattelRound.NotBattel;
    }
	public IEnumerator BattleStart()
    {
        // The deck is built and the end-turn button locked before the round banner plays; energy
        // is initialised with true here, while later turns pass the start flag given to
        // RoundStart_ALL.
        CardManager.getInstance().InitPaiku();
        EndRoundBtnIsFalse();
        ShowRoundPanel.Init();
        yield return new WaitForSeconds(0.3f);
        ShowRoundPanel.PlayForward();
        BattelManager.getInstance().GetHero().EndArmor();
        CombatLogic.getInstance().HandCardToNull();
		StartCoroutine(CardManager.getInstance().InitEnegy(true));
		StartCoroutine(CardManager.getInstance().DrawCard(false));
        yield return new WaitForSeconds(0.1f);
		HeadPanelManager.getInstance().SceneBuffItemAnima();
        // Scene buffs are applied to the hero and every monster after the draw has been started
        // and before monster buffs and intentions are set up.
        CombatLogic.getInstance().AnalysisSceenBuff_Battel(HeadPanelManager.getInstance().GetSceneBuffList(), GetHero(), MonsterList);
        CombatLogic.getInstance().hundunzhanti_event();
        
		PanelManager.getInstance().HideMask();
        //怪物buff成形
        for (int i = 0; i < MonsterList.Count; i++)
        {
            MonsterList[i].StartBuff();
        }
		StartCoroutine(InitMonsterIntention());

		// The button is unlocked and the phase set to chupai right after the intention coroutine
		// is started, so the draw and intention coroutines may still be running.
		EndRoundBtnIsTrue();
        GoTolRound_chupai();
	}

    public IEnumerator RoundStart_ALL(float time,bool start)
    {
       
        // The button stays locked through the fixed waits (time, then 0.3, 0.4 and 0.6 seconds),
        // so the turn cannot be ended while energy, armor, buffs and the draw are being reset.
        EndRoundBtnIsFalse();
		yield return new WaitForSeconds(time);
        ShowRoundPanel.Init();
        ShowRoundPanel.PlayForward();
		yield return new WaitForSeconds (0.3f);
        StartCoroutine(CardManager.getInstance().InitEnegy(start));
        BattelManager.getInstance().GetHero().EndArmor();
		yield return new WaitForSeconds (0.4f);
		GetHero().ChangeBuffByRound();
		StartCoroutine(CardManager.getInstance().DrawCard(false));
		yield return new WaitForSeconds (0.6f);
		StartCoroutine(InitMonsterIntention());
        EndRoundBtnIsTrue();
        CombatLogic.getInstance().hundunzhanti_event();
        GoTolRound_chupai();
    }
    /// <summary>
    /// 主角直接掉血的方法
    /// </summary>
    /// <returns>The reduce blood zhenshi.</returns>
    /// <param name="nub">Nub.</param>
    public void HeroReduceBlood_zhenshi(int nub)
    {
        int pos = GetFreeEffect();
        // With shixuezhanti active the hero first gains twice the loss as armor, e.g. nub 5 gives
        // 10 armor, then loses 5 HP through ReduceHP_zhenshi.
        if (CombatLogic.getInstance().Get_shixuezhanti())
        {
            getInstance().GetHero().AddArmor(nub * 2);
        }
        getInstance().GetHero().ReduceHP_zhenshi(nub);
        reduceblood[pos].Init(getInstance().GetHero().GetXueTiaoLocation());
        StartCoroutine(reduceblood[pos].Play(-nub));
        // Get_qinglianqi is triggered one second later through WaitToGet.
        StartCoroutine(WaitToGet());
		// Defeat starts only for a hero at or below zero HP that still reports IsLive; GameOver is
		// then run with Victory false.
		if (getInstance().GetHero().GetHP() <= 0)
		{
            if (getInstance().GetHero().IsLive())
            {
                StartCoroutine(getInstance().GetHero().GoDie());
                StartCoroutine(GameOver(BattelManager.getInstance().GetHero(), false));
            }
        }
    }

	public IEnumerator WaitToGet()
	{
		yield return new WaitForSeconds (1f);
        CombatLogic.getInstance().Get_qinglianqi();
	}
    public void HeroReduceBlood(int nub, BasicAttribute attacker)
    {
        int pos = GetFreeEffect();
        // Same flow as the direct version but through ReduceHP, with no shixuezhanti armor and no
        // qinglianqi trigger; attacker is not read.
        getInstance().GetHero().ReduceHP(nub);
        reduceblood[pos].Init(getInstance().GetHero().GetXueTiaoLocation());

		StartCoroutine(reduceblood[pos].Play(-nub));
        if (getInstance().GetHero().GetHP() <= 0)
        {
            if (getInstance().GetHero().IsLive())
            {
                StartCoroutine(getInstance().GetHero().GoDie());
                StartCoroutine(GameOver(getInstance().GetHero(), false));
            }
        }
    }
    public bool IsBattleOver()
    {
        return IsEndBattle;
    }
    public void StartBattle()
    {
        IsEndBattle = false;
    }
    public IEnumerator GameOver(BasicAttribute model,bool Victory)
    {
        // The flag is checked only on entry; IsEndBattle is set after all the waits below.
        if (!IsEndBattle)
        {
			// Waits for the dying model's siwang animation length before showing the result panel.
			yield return new WaitForSeconds(model.GetDuringTime(model.getAnimname(Anim_type.siwang)));

            if (Victory)
            {
                StartCoroutine(PanelManager.getInstance().Over_Victory());
            }
            else
            {
                StartCoroutine(PanelManager.getInstance().Over_Fial());
            }
            Debug.Log("游戏结束");
            yield return new WaitForSeconds(0.5f);
            CombatLogic.getInstance().ToEnd();
            PanelManager.getInstance().HideFial();
            if (Victory)
            {
                // A boss win adds a floor, restores HP (the argument to RecoveryAllHP depends on
                // ChooseHeroPanel.IsActive(4)) and records PassBoss in PlayerPrefs.
                if (SceenChangeManager.getInstance().GetRewardList()==ItemType.BOSS)
                {
                    MainSceneManager.getInstance().AddCengshu();
                    if (ChooseHeroPanel.getInstance().IsActive(4))
                    {
                        HeadPanelManager.getInstance().RecoveryAllHP(false);
                    }
                    else {
                        HeadPanelManager.getInstance().RecoveryAllHP(true);
                    }
                    PlayerPrefs.SetInt("PassBoss", 1);
                    // Reaching floor 4 ends the run: difficulty is raised, achievements are
                    // checked, the save is cleared and the scene returns to the menu.
                    if (MainSceneManager.getInstance().GetCengshu()==4)
                    {
                        
                        ChooseHeroPanel.getInstance().AddMaxDifficulty();
                        PanelManager.getInstance().ShowCengshuPanel(MainSceneManager.getInstance().GetCengshu());
                        yield return new WaitForSeconds(0.1f);
                        TaskManager.GetInstance().CheckAchievement();
                        SaveManager.getInstance().ClearSaveData();
                        StartCoroutine(SceenChangeManager.getInstance().MainToMenu());
                        yield return new WaitForSeconds(1.5f);
                        PanelManager.getInstance().HiedCengshuPanel();
                    }
                    
                }
                // Hand card effects, end-of-battle triggers and card rewards run only while the
                // floor count is 3 or less, so a boss win that reaches 4 skips them.
                if (MainSceneManager.getInstance().GetCengshu() <= 3)
                {
                    if (CombatLogic.getInstance().GetHandCard() != null)
                    {
                        //显示药书掉落
                        if (CombatLogic.getInstance().GetHandCard().CardCode == "lianyaoshu")
                        {
                            YuanShi ys = new YuanShi();
                            ys.GoodsType = "道具";
                            // NowLimit picks the first argument to GetProp: 1 when NowLimit is 0,
                            // 2 otherwise.
                            if (CombatLogic.getInstance().GetHandCard().NowLimit == 0)
                            {
                                ys.Goods = RandomManager.getInstance().GetProp(1, 1);
                            }
                            else
                            {
                                ys.Goods = RandomManager.getInstance().GetProp(2, 1);
                            }
                            GetPropPanel.getInstance().ShowPanel(ys, 0);
                        }

                        //诛仙印增长3攻击
                        if (CombatLogic.getInstance().GetHandCard().CardCode == "zhuxianyin")
                        {
                            BattelCard zhuxianyin = CardManager.getInstance().GetCard("zhuxianyin");
                            if (zhuxianyin != null)
                            {
                                // Both the normal and upgraded values grow by 3, so the gain holds
                                // in either form of the card.
                                zhuxianyin.OrdinaryValue += 3;
                                zhuxianyin.UpgradeValue += 3;
                            }

                        }

                        //戮仙印增长3生命值
                        if (CombatLogic.getInstance().GetHandCard().CardCode == "luxianyin")
                        {
                            HeadPanelManager.getInstance().ChangeMaxHP(3);
                        }

                    }
                    HeadPanelManager.getInstance().CardEvent();
                    CombatLogic.getInstance().Trig_endbattel();
					SkillManager.getInstance().InitSkillNumber(true);
					getInstance().GetHero().ClearBattelBuffItemList();
					yield return new WaitForSeconds(0.1f);

					RewardPanel.getInstance().InitRewardPanel(ItemManager.getInstance().SetRewardCardList(SceenChangeManager.getInstance().GetRewardList()), SceenChangeManager.getInstance().GetRewardList());
                }
            }
            else
            {
				
				// A defeat goes straight back to the menu with no rewards.
				StartCoroutine(SceenChangeManager.getInstance().MainToMenu());

			}
            IsEndBattle = true;
        }
    }

    /// <summary>
    /// Returns the first of slots 0 to 5 whose GetIsCanMove is true; when none is, slot 0 is
    /// returned anyway.
    /// </summary>
    private int GetFreeEffect()
    {
        if (reduceblood[0].GetIsCanMove())
        {
            return 0;
        }
        else if (reduceblood[1].GetIsCanMove())
        {
            return 1;
        }
        else if (reduceblood[2].GetIsCanMove())
        {
            return 2;
        }
        else if (reduceblood[3].GetIsCanMove())
        {
            return 3;
        }
        else if (reduceblood[4].GetIsCanMove())
        {
            return 4;
        }
        else if (reduceblood[5].GetIsCanMove())
        {
            return 5;
        }
        return 0;
    }
    public IEnumerator ReduceBlood_One(Monster arm, int va,List<int> value=null)
    {
        if (arm != null)
        {
            int xue = 0;
            // Damage is va, or, when a list is passed, its first entry, which is removed so
            // repeated calls consume the list in order; an empty list throws inside the try and
            // gives 0 damage.
            if (value == null)
            {
                xue = va;
            }
            else
            {
                try
                {
                    xue = value[0];
                    value.RemoveAt(0);
                }
                catch (Exception)
                {
                    xue = 0;
                }
            }
            // Against a Yanmo monster a quarter of the damage goes back to the hero through
            // HeroReduceBlood, rounded by ToolClass.GetInt, e.g. 10 damage reflects GetInt(2.5).
            if (arm.IsYanmo())
            {
                int reflected = ToolClass.getInstance().GetInt(xue / 4.0f);
                getInstance().HeroReduceBlood(reflected, arm);
            }
            arm.ReduceHP(xue);
            if (arm.GetHP() <= 0)
            {
                // MonsterTodea runs right after the HP change; death handling below waits 0.5
                // seconds first.
                CombatLogic.getInstance().MonsterTodea();
            }
            try
            {
                int pos = GetFreeEffect();
                // When GetFreeEffect returns 4 no popup plays; any exception from the popup is
                // swallowed so damage handling continues.
                if (pos != 4)
                {
                    reduceblood[pos].Init(arm.GetXueTiaoLocation());
					StartCoroutine(reduceblood[pos].Play(-xue));
                }
            }
            catch (Exception)
            {
                
            }
            yield return new WaitForSeconds(0.5f);
            bool isdeath = false; 
            // If CombatLogic reports the monsters dead while isshengli is false and the hero
            // lives, the win is handled here and isdeath stops the second block from repeating it;
            // otherwise a monster at zero HP that still reports IsLive is handled below.
            if (CombatLogic.getInstance().MonsterIsDead()&& !CombatLogic.getInstance().isshengli())
            {
                if (getInstance().GetHero().IsLive())
                {
                    isdeath = true;
                    CombatLogic.getInstance().GetProp();
                    CombatLogic.getInstance().Trig_jimietulu();
                    StartCoroutine(arm.GoDie());
                    StartCoroutine(GameOver(arm, true));
                }
            }
            
            if (!isdeath && arm.GetHP() <= 0)
            {
                if (arm.IsLive())
                {
                    CombatLogic.getInstance().GetProp();
                    CombatLogic.getInstance().Trig_jimietulu();
                    StartCoroutine(arm.GoDie());
                    StartCoroutine(GameOver(arm, true));
                }
            }
        }
        
    }
	//给人物加血
    public void AddBlood_One(BasicAttribute arm, int value)
    {			
		arm.AddHP (value);		
		addblood [0].Init (arm.GetXueTiaoLocation ());
		StartCoroutine (addblood [0].Play (value));
    }
	
	public IEnumerator InitMonsterIntention()
	{	
		// Only the monster from GetLastMonster gets RoundStart; icons are shown a tenth of a
		// second later.
		GetLastMonster().RoundStart();
		yield return new WaitForSeconds(0.1f);
		PanelManager.getInstance().ShowIcon();
    }
	//生成怪物模型
	public void InitMonsterPosition (int modelid)
	{
		MonsterInformation _MonsterInformation = GlobalDic.getInstance().MonsterInformationByCode(modelid);
		// The prefab path is built from the MonsterCode found for modelid.
		GameObject root = Instantiate(Resources.Load ("Prefabs/MonsterModel/"+_MonsterInformation.MonsterCode, typeof(GameObject))) as GameObject;
        root.transform.parent = position[3].transform;
        root.transform.position = position[3].transform.position;
        // Rotation is set twice; the one that holds is 45 degrees about Y.
        root.transform.rotation = Quaternion.Euler(0, 0, 0);
        root.transform.localScale = new Vector3(1,1,1);
        root.transform.rotation = Quaternion.Euler(0, 45, 0);
        root.GetComponent<Monster>().MonsterInit(_MonsterInformation);
        root.GetComponent<SphereCollider>().enabled = true;
        // New monsters are appended, so GetLastMonster keeps returning the first one spawned.
        MonsterList.Add(root.GetComponent<Monster>());
    }



     /// <summary>
    /// 回合切换到出牌过程
    /// </summary>
    public void GoTolRound_chupai()
    {
        NowRound = BattelRound.chupai;
    }

    /// <summary>
    /// 回合切换到怪物过程
    /// </summary>
    public void GoTolRound_guaiwu() {

        // MonsterIsDead is checked again after the end-of-round steps, so the monster phase starts
        // only if CombatLogic still reports a living monster after them.
        if (!CombatLogic.getInstance().MonsterIsDead())
        {
            BattelManager.getInstance().GetHero().CheckDebuff();
            CombatLogic.getInstance().Trig_endround();
            CombatLogic.getInstance().MiJiToNull();
            CombatLogic.getInstance().HandCardToNull();
            CardManager.getInstance().DestructionOfHandCards();
            if (!CombatLogic.getInstance().MonsterIsDead())
            {
                EndRoundBtnIsFalse();
                NowRound = BattelRound.guaiwu;
                StartCoroutine(MonsterAttack());
            }
        }
    }

	public void CheckIsFail()
	{
        // Starts the next player turn only while the monster lives, the hero has HP and a battle
        // is running. The second block catches a hero already at 0 HP whose death was not yet
        // handled (still alive, so no GoDie has started).
        if (!CombatLogic.getInstance().MonsterIsDead() && BattelManager.getInstance().GetHero().GetHP()>0 && NowRound != BattelRound.NotBattel)
        {
			StartCoroutine(RoundStart_ALL(0.01f,false));
        }
        if (!IsEndBattle && BattelManager.getInstance().GetHero().GetHP() <= 0 && BattelManager.getInstance().GetHero().IsLive())
        {
            Debug.Log("死亡异常");
            StartCoroutine(BattelManager.getInstance().GetHero().GoDie());
            StartCoroutine(BattelManager.getInstance().GameOver(BattelManager.getInstance().GetHero(), false));
        }
    }

    public IEnumerator MonsterAttack()
    {
		// Waits as many seconds as xiaohui returns before the banner and the monster action.
		yield return new WaitForSeconds(CardManager.getInstance().xiaohui());	
		ShowRoundPanel.PlayForward();
		yield return new WaitForSeconds(1.0f);
        StartCoroutine(MonsterItemAttack(GetLastMonster()));
    }

    public IEnumerator MonsterItemAttack(Monster mon)
    {
        
        // The monster's armor is cleared at the start of its own turn, as the hero's is in
        // RoundStart_ALL, then its buffs tick.
        if (mon.GetArmor() > 0)
        {
            mon.EndArmor();
        }
		mon.ChangeBuffByRound ();
		yield return new WaitForSeconds(0.1f);
        PanelManager.getInstance().ShowIcon();
        yield return new WaitForSeconds(0.4f);
        // Waits the seconds MonsterAttack returns plus 0.5, then debuffs are checked and
        // CheckIsFail loops back to the player's turn.
        yield return new WaitForSeconds(mon.MonsterAttack() + 0.5f);
        mon.CheckDebuff();
		BattelManager.getInstance().CheckIsFail();
    }
	public int ChangeAttackIntroduce(Monster Attacker,int value)
	{
		int Damage = 0;

        float attackValue = ComputationalAttacker(Attacker, value,false);
        // Monster-on-hero value: attack is rounded with MidpointRounding.AwayFromZero (2.5 becomes
        // 3) and clamped at 0, while defense is computed from the unrounded attackValue.
        int roundValue = Convert.ToInt32(Math.Round(attackValue, MidpointRounding.AwayFromZero));
        if (roundValue < 0)
        {
            roundValue = 0;
        }
        float defenseValue = ComputationalDefender(BattelManager.getInstance().GetHero(), attackValue, false);
        int defenseRoundValue = Convert.ToInt32(Math.Round(defenseValue, MidpointRounding.AwayFromZero));

        Damage = roundValue - defenseRoundValue;

        // fogusheli turns damage from 1 to 6 into 1; 0, negatives and 7 or more are unchanged.
        if (CombatLogic.getInstance().Get_fogusheli() && Damage < 7 && Damage > 0)
        {
            Damage = 1;
        }
		return Damage;
	}
    /// <summary>
    /// 攻防系数计算入口点
    /// </summary>
    /// <returns>The harm value.</returns>
    /// <param name="Attacker">Attacker.</param>
    /// <param name="Defender">Defender.</param>
    /// <param name="value">Value.</param>
    public int ComputationalHarmValue(BasicAttribute Attacker, BasicAttribute Defender, int value, bool AttackerIsHero = true, bool isdelet = true)
    {
        int Damage = 0;
        float attackValue = ComputationalAttacker(Attacker, value, AttackerIsHero);
        // Example: value 6 with a level-1 Liliang of 2 on a hero attack gives (6+4)*1 = 10; a
        // ReduceHarm_Defender applying 50 blocks 5, so Damage is 5.
        int roundValue = Convert.ToInt32(Math.Round(attackValue, MidpointRounding.AwayFromZero));
        if (roundValue < 0)
        {
            roundValue = 0;
        }
        
		float defenseValue = ComputationalDefender(Defender, roundValue,AttackerIsHero);
        int defenseRoundValue = Convert.ToInt32(Math.Round(defenseValue, MidpointRounding.AwayFromZero));

        Damage = roundValue - defenseRoundValue;
		// ShenSheng doubles damage whether or not it is consumed; it is removed only when isdelet
		// is true and ClearBattelBuffItem succeeds, and then all attack cards are refreshed.
		BattelBuffItem shenSheng = Attacker.GetBuff("ShenSheng");
		if(shenSheng != null)
		{
			if(isdelet && Attacker.ClearBattelBuffItem(shenSheng))
			{
				CardManager.getInstance().ChangeALLAttackCard();
			}
			Damage *= 2;
		}
		return Damage;
    }

	public float ComputationalDefender(BasicAttribute Defender,float value,bool AttackerIsHero)
	{
		// takenRate is the share of damage that gets through; the method returns the blocked part,
		// which callers subtract.
		float takenRate = 1.0f;	
		
		BattelBuffItem reduceHarm = Defender.GetBuff("ReduceHarm_Defender");
		if(reduceHarm != null)
		{
			// Upgrade values apply only when the item is at NowLevel 1 and the hero attacks; every
			// other case uses OrdinaryValue.
			if (reduceHarm.GetItem().NowLevel == 1&&AttackerIsHero)
            {
                takenRate *= (1.0f - reduceHarm.GetItem().UpgradeValue/100f);
            }
            else {
                takenRate *= (1.0f - reduceHarm.GetItem().OrdinaryValue/100f);
            }
		}
		

		BattelBuffItem addHarm = Defender.GetBuff("AddHarm_Defender");
		if(addHarm != null)
		{
            if (addHarm.GetItem().NowLevel == 1&&AttackerIsHero)
            {
                // AddHarm_Defender pushes takenRate above 1, so the blocked part is negative and
                // subtracting it raises damage, e.g. 50 turns 10 into 10 - (-5) = 15.
                takenRate *= (addHarm.GetItem().UpgradeValue/100f + 1.0f);
            }else {
                takenRate *= (addHarm.GetItem().OrdinaryValue/100f + 1.0f);
            }
		}
		
		BattelBuffItem TaXu = Defender.GetBuff("TaXu");
		if(TaXu != null)
		{
			// TaXu sets takenRate to 0, so the whole value is blocked and a non-negative attack
			// ends at 0 damage.
			takenRate = 0;
		}
		return (value * (1 - takenRate));
	}
	public float ComputationalAttacker(BasicAttribute Attacker,int value,bool AttackerIsHero)
	{
		// Liliang adds a flat bonus before the rate; a level-1 item on a hero attack counts its
		// value twice.
		int liliangBonus = 0;
		BattelBuffItem liliang = Attacker.GetBuff("Liliang");
		if(liliang != null)
		{
			if (liliang.GetItem().NowLevel == 1&&AttackerIsHero)
            {
                liliangBonus += liliang.GetItem().value * 2;
            }else {
                liliangBonus += liliang.GetItem().value;
            }
		}
		
		// Attacker rates multiply, so AddHarm 50 with ReduceHarm 50 gives 1.5 * 0.5 = 0.75, not
		// 1.0.
		float harmRate = 1.0f;
		BattelBuffItem addHarm = Attacker.GetBuff("AddHarm_Attacker");
		if(addHarm != null)
		{
			if (addHarm.GetItem().NowLevel == 1&&AttackerIsHero)
            {
                harmRate *= (addHarm.GetItem().UpgradeValue /100f + 1.0f);
            }else {
                harmRate *= (addHarm.GetItem().OrdinaryValue /100f + 1.0f);
            }
		}
		
		BattelBuffItem reduceHarm = Attacker.GetBuff("ReduceHarm_Attacker");
		if(reduceHarm != null)
		{
			if (reduceHarm.GetItem().NowLevel == 1&&AttackerIsHero)
            {
                harmRate *= (1.0f - reduceHarm.GetItem().UpgradeValue /100f);
            }
            else {
                harmRate *= (1.0f - reduceHarm.GetItem().OrdinaryValue / 100f );
            }
			
		}
		
		// The result can be negative; callers clamp the rounded attack at 0.
		return (value + liliangBonus) * harmRate;
	}
}
