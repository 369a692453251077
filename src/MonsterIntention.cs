/*
 * Intention icon above a monster's health bar. Init positions it, then picks the sprite,
 * description and shown number from the attack-type string, with damage adjusted by
 * BattelManager.ChangeAttackIntroduce. A type that matches none keeps the earlier text and sprite.
 * Holding the icon opens the intention panel with that text and releasing hides it; Play pulses
 * its scale.
 */
using UnityEngine;
using System.Collections;

public class MonsterIntention : MonoBehaviour {
	
	public UISprite iamge;
	public UILabel nub;//造成伤害
	
	public TweenScale scale;
	
	string introduce = string.Empty;
	
	string head = string.Empty;
	
	
	public IEnumerator Play() {
		scale.PlayForward();
		yield return new WaitForSeconds(scale.duration);
		scale.PlayReverse();
	}
	
	//设置类型
	public void Init(Monster mons)
	{
		transform.localPosition = mons.GetXueTiaoLocation() + new Vector3(10,210,0);	
		
		// Cleared first so Buff and DeBuff show no number.
		nub.text = string.Empty;
		
		head = mons.GetAttackName();
		
		string str = mons.GetAttackType();
		
		if(str == "Attack")
		{
			int damage = BattelManager.getInstance().ChangeAttackIntroduce(mons,int.Parse(mons.GetAttackValue()));
			introduce = "敌人将造成" + damage + "点伤害";
			
			nub.text = damage.ToString();
			
			iamge.spriteName = "tiaozhanicon";
		}
		
		
		if(str == "HeavyBlow")
		{
			// Base value times AttackValue_1, adjusted once.
			int damage = BattelManager.getInstance().ChangeAttackIntroduce(mons,int.Parse(mons.GetAttackValue()) * int.Parse(mons.Getinformation().AttackValue_1));
			introduce = "敌人将造成" + damage + "点伤害";
			
			nub.text = damage.ToString();
			
			iamge.spriteName = "tiaozhanicon";
		}
		
		if(str == "Buff")
		{
			introduce = mons.GetAttackIntroduce();
			iamge.spriteName = "fangshou";
		}
		
		if(str == "DeBuff")
		{
			introduce = mons.GetAttackIntroduce();
			iamge.spriteName = "tiaozhanicon-2";
		}
		
		if(str == "LianXuAttack")
		{
			// The single hit is adjusted before multiplying: an adjusted 4 gives 24.
			int damage = BattelManager.getInstance().ChangeAttackIntroduce(mons,int.Parse(mons.GetAttackValue())) * 6;
			introduce = "敌人将六段攻击，共造成" + damage + "点伤害";
			
			nub.text = damage.ToString();
			
			iamge.spriteName = "tiaozhanicon";
		}
	}
	
	private void OnPress(bool isPressed) {
		if (isPressed)
		{
			PanelManager.getInstance().Show_MonsterIntentionPanel(introduce,head);
		}
		else
		{
			PanelManager.getInstance().Hide_MonsterIntentionPanel();
		}
	}
}
