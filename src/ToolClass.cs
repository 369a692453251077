/*
 * Singleton kept alive across scene loads. It wraps iTween tweens for cards and the hero, colours
 * price labels by affordability and rounds values to int. Tweens started here name their start and
 * end callbacks as methods on this object's GameObject, and iTween invokes them by name, so those
 * private methods must keep their names. Hero moves finish by calling MoveManager.CheckMove, which
 * hands control back to the movement logic.
 */
using System;
using UnityEngine;
using System.Collections;

public class ToolClass : MonoBehaviour
{
	private void Awake()
	{
		ToolClass.instance = this;
		DontDestroyOnLoad(this);
	}

	public static ToolClass getInstance()
	{
		return ToolClass.instance;
	}

	public void IsShowLabelRed(UILabel label)
	{
		// The label text is parsed as an integer price, so non-numeric text throws a
		// FormatException. Affordable prices turn green, others red.
		if (HeadPanelManager.getInstance().IsHaveMoney_Buy(int.Parse(label.text)))
		{
			label.color = Color.green;
		}
		else
		{
			label.color = Color.red;
		}
	}

	public int GetInt(object value)
	{
		// Rounds half away from zero before converting: 2.5 gives 3, -2.5 gives -3, and 2.4 gives
		// 2.
		return Convert.ToInt32(Math.Round(Convert.ToDouble(value), MidpointRounding.AwayFromZero));
	}

	/// <summary>
	/// Follows the local-space waypoints in a fixed 1.2 s.
	/// </summary>
	public void CardHide(GameObject ga, Vector3[] paths)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("path", paths);
		hashtable.Add("easeType", iTween.EaseType.linear);
		hashtable.Add("time", 1.2f);
		hashtable.Add("islocal", true);
		iTween.MoveTo(ga, hashtable);
	}

	public void CardMoveByTime(GameObject ga, Vector3 position, float time)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.linear);
		hashtable.Add("time", time);
		hashtable.Add("NamedValueColor", "_SpecColor");
		hashtable.Add("loopType", "none");
		hashtable.Add("islocal", true);
		hashtable.Add("position", position);
		iTween.MoveTo(ga, hashtable);
	}

	/// <summary>
	/// The target is always stored in battelposition, but a tween starts only if the card is not
	/// already moving. CardAnimationEnd then compares the card's position with the latest stored
	/// target and moves again if they differ, so a target set mid-move is not lost.
	/// </summary>
	public void CardMove(CardItem ga, Vector3 position, float speed = 600f)
	{
		ga.battelposition = position;
		if (!ga.ismove)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("easeType", iTween.EaseType.easeInCubic);
			// Using speed makes the duration depend on distance, unlike the fixed time in
			// CardMoveByTime.
			hashtable.Add("speed", speed);
			hashtable.Add("NamedValueColor", "_SpecColor");
			hashtable.Add("loopType", "none");
			hashtable.Add("onstart", "CardAnimationStart");
			hashtable.Add("onstartparams", ga);
			hashtable.Add("onstarttarget", gameObject);
			hashtable.Add("oncomplete", "CardAnimationEnd");
			hashtable.Add("oncompleteparams", ga);
			hashtable.Add("oncompletetarget", gameObject);
			hashtable.Add("islocal", true);
			hashtable.Add("position", position);
			iTween.MoveTo(ga.gameObject, hashtable);
		}
	}

	private void CardAnimationStart(CardItem card)
	{
		card.ismove = true;
	}

	private void CardAnimationEnd(CardItem card)
	{
		card.ismove = false;
		if (card.transform.localPosition != card.battelposition)
		{
			this.CardMove(card, card.battelposition, 600f);
		}
	}

	/// <summary>
	/// Turns the hero to an absolute local yaw of value degrees over 0.1 s.
	/// </summary>
	public void Rotate(Hero ga, float value)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("rotation", new Vector3(0f, value, 0f));
		hashtable.Add("islocal", true);
		hashtable.Add("time", 0.1f);
		hashtable.Add("easeType", iTween.EaseType.linear);
		hashtable.Add("loopType", iTween.LoopType.none);
		iTween.RotateTo(ga.gameObject, hashtable);
	}

	private void PathMoveAnimationStart(Hero hero)
	{
		hero.GoMove();
	}

	private void PathMoveAnimationEnd(Hero hero)
	{
		hero.EndMove();
		MoveManager.getInstance().CheckMove();
	}

	public void PathMove(Hero ga, Transform[] paths)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("path", paths);
		hashtable.Add("easeType", iTween.EaseType.linear);
		// Each waypoint costs speed seconds, so 8 waypoints at 0.125 s take 1 s.
		hashtable.Add("time", paths.Length * this.speed);
		hashtable.Add("movetopath", true);
		hashtable.Add("orienttopath", true);
		hashtable.Add("onstart", "PathMoveAnimationStart");
		hashtable.Add("onstartparams", ga);
		hashtable.Add("onstarttarget", gameObject);
		hashtable.Add("oncomplete", "PathMoveAnimationEnd");
		hashtable.Add("oncompleteparams", ga);
		hashtable.Add("oncompletetarget", gameObject);
		iTween.MoveTo(ga.gameObject, hashtable);
	}

	public void Move(Hero ga, GameObject target, int value_speed = 1)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.linear);
		// value_speed counts steps of 0.125 s each, so 1 gives 0.125 s and 4 gives 0.5 s.
		hashtable.Add("time", value_speed * this.speed);
		hashtable.Add("NamedValueColor", "_SpecColor");
		hashtable.Add("loopType", "none");
		hashtable.Add("onstart", "AnimationStart");
		hashtable.Add("onstartparams", ga);
		hashtable.Add("onstarttarget", gameObject);
		hashtable.Add("oncomplete", "AnimationEnd");
		hashtable.Add("oncompleteparams", ga);
		hashtable.Add("oncompletetarget", gameObject);
		hashtable.Add("position", target.transform.position);
		iTween.MoveTo(ga.gameObject, hashtable);
	}

	private void AnimationEnd(Hero hero)
	{
		hero.EndMove();
		MoveManager.getInstance().CheckMove();
	}

	private void AnimationStart(Hero hero)
	{
		hero.GoMove();
	}

	private static ToolClass instance;

	/// <summary>
	/// Seconds per map step, shared by PathMove and Move.
	/// </summary>
	private float speed = 0.125f;
}
