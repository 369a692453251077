/*
 * Health bar: every change goes through Changehpvalue, which fires tickEvent, sets the slider to
 * now/max and writes "now/max". Init sets both values and, for the hero, adds HeadPanelManager's
 * ChangeNowHP to tickEvent. AddArmor shows the armor label with a scale pulse. EndArmor shows 0
 * and pulses, and after two tween durations it restores the bar sprite and hides the armor.
 */
using UnityEngine;
using System.Collections;

public class LifeBar : MonoBehaviour {
	
	public delegate void LifeBarEvent(int nub);
	public LifeBarEvent tickEvent;
		
	public UISlider xuetiao;
	public UILabel hpvalue;	
	
	public GameObject armor;
	public TweenScale armor_scale;
	public UILabel armorlabel;
	
	public UISprite barsprite;
	
	int maxhp;
	
	int nowhp;
	
	public void Trig(int value)
	{
		if (tickEvent != null)
		{
			tickEvent(value);
		}
	}
	
	
	//获取当前血量
	public int GetNowHP()
	{
		return nowhp;
	}
	
	public void Dafanzhou()
	{
		// Scales the maximum by 0.7 through ToolClass.GetInt, then clamps current HP to the new
		// maximum.
		maxhp = ToolClass.getInstance().GetInt(maxhp * 0.7f);
		if(nowhp > maxhp)
		{
			nowhp = maxhp;
		}
		Changehpvalue(nowhp);
	}
	
	//特殊掉血
	public IEnumerator SpecialReduceHP(int nub)
	{
		// Waits three armor tween durations before applying the change.
		yield return new WaitForSeconds(3 * armor_scale.duration);
		ChangeHP(nub);
	}
	
	//改变血量
	public void ChangeHP(int nub)
	{
		// Healing is capped at maxhp: with max 50 and now 45, +10 gives 50; a negative nub
		// subtracts.
		if(nub + nowhp > maxhp)
		{
			nowhp = maxhp;
			Changehpvalue(nowhp);
		}
		else
		{
			nowhp = nowhp + nub;
			Changehpvalue(nowhp);
		}
	}
	
	public void Init(int now,int max,bool ishero = false)
	{			
		armor.SetActive(false);
		
		maxhp = max;
		nowhp = now;
		Changehpvalue(now);
		
		if(ishero)
		{
			tickEvent += HeadPanelManager.getInstance().ChangeNowHP;
		}
	}
	
	public void AddArmor(int value)
	{
		armor.SetActive(true);
		armorlabel.text = value.ToString();	
		barsprite.spriteName = "nuqitiao";
		armor_scale.PlayForward();
		StartCoroutine(animation_end());	
	}
	
	public IEnumerator animation_end ()
	{
		yield return new WaitForSeconds(armor_scale.duration);
		armor_scale.PlayReverse();	
	}
	
	public IEnumerator destory ()
	{
		yield return new WaitForSeconds(2 * armor_scale.duration);
		barsprite.spriteName = "xueliangtiao";
		armor.SetActive(false);
	}
	
	public void EndArmor()
	{
		armorlabel.text = "0";
		armor_scale.PlayForward();
		StartCoroutine(animation_end());	
		StartCoroutine(destory());
	}
	
	void Changehpvalue(int now)
	{
		Trig(now);
		xuetiao.value = float.Parse(now.ToString()) / float.Parse(maxhp.ToString());	
		hpvalue.text =  now.ToString() + "/" + maxhp.ToString();	
	}
}
