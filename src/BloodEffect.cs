/*
 * Floating number effect: Init sets a start point 120 units above the given position, and Play
 * shows the value, moves it 50 units up over 0.4 s through ToolClass, then hides it by zero scale.
 * GetIsCanMove is false while Play runs.
 */
using UnityEngine;
using System.Collections;

public class BloodEffect : MonoBehaviour {
	
	public UILabel label;
	
	Vector3 po;
	
	float move = 50;
	
	bool iscanmove = true;
	
	public void Init(Vector3 v3)
	{
		Vector3 vv = new Vector3(0,120,0);
		po = v3 + vv;
	}
	
	public bool GetIsCanMove(){
		return iscanmove;
	}
	
	
	
	//播放动画
	public IEnumerator Play(int nub)
	{
		transform.localScale = new Vector3(1,1,1);
		iscanmove = false;
		transform.localPosition = po;
		float time = 0.4f;
		if(nub >0)
		{
			label.text = "+" + nub;
		}
		else
		{
			label.text = nub.ToString();
		}
		Vector3 v3 = new Vector3(0,move,0);
		yield return new WaitForSeconds(0.01f);
		ToolClass.getInstance().CardMoveByTime(gameObject,transform.localPosition + v3,time);
		yield return new WaitForSeconds(time);
		iscanmove = true;
		transform.localScale = new Vector3(0,0,0);
	}
	
}
