/*
 * Displays one battle buff as an icon with a number. Init binds a BattelBuff and shows its value
 * when AllBatell is set, or its remaining time otherwise. ChangeValue updates that same counter
 * and reports whether the buff has run out, and both methods replay a scale pulse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattelBuffItem : MonoBehaviour
{
	public BattelBuff GetItem()
	{
		return this.item;
	}

	/// <summary>
	/// Waits 0.1 s, plays the scale tween forward, then reverses it once its own duration has
	/// passed.
	/// </summary>
	public IEnumerator PlayAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		this.scale.PlayForward();
		yield return new WaitForSeconds(this.scale.duration);
		this.scale.PlayReverse();
	}

	public void Init(BattelBuff buff)
	{
		this.item = buff;
		this.iamge.spriteName = this.item.ImageStr;
		if (this.item.AllBatell)
		{
			this.value.text = this.item.value.ToString();
		}
		else
		{
			this.value.text = this.item.time.ToString();
		}
		StartCoroutine(this.PlayAnimation());
		// Sprite names containing an underscore get a 35x35 size, all others 40x40.
		if (this.iamge.spriteName.Contains("_"))
		{
			this.iamge.width = 35;
			this.iamge.height = 35;
		}
		else
		{
			this.iamge.width = 40;
			this.iamge.height = 40;
		}
	}

	/// <summary>
	/// The label is set to 0, but item.time is returned unchanged.
	/// </summary>
	public int ToClear()
	{
		this.value.text = "0";
		return this.item.time;
	}

	public bool ChangeValue(int va)
	{
		StartCoroutine(this.PlayAnimation());
		bool result = false;
		if (this.item.AllBatell)
		{
			this.item.value += va;
			this.value.text = this.item.value.ToString();
		}
		else
		{
			this.item.time += va;
			if (this.item.time < 0)
			{
				this.item.time = 0;
			}
			this.value.text = this.item.time.ToString();
		}
		// Only buffs without AllBatell can run out. For example, time 2 with va -3 clamps to 0 and
		// returns true. AllBatell values can go negative and always return false.
		if (int.Parse(this.value.text) <= 0 && !this.item.AllBatell)
		{
			result = true;
		}
		return result;
	}

	public UISprite iamge;

	public UILabel value;

	private BattelBuff item;

	public TweenScale scale;
}
