/*
 * Moves this object along the paths transforms at a constant speed of 10 on start, turning it to
 * face its direction of travel.
 */
using UnityEngine;
using System.Collections;

public class Path : MonoBehaviour {

	public Transform[] paths;

	void Start () {
	
		Hashtable hashtable=new Hashtable();

		hashtable.Add("path",paths);

		hashtable.Add("easeType", iTween.EaseType.linear);

		hashtable.Add("speed", 10.0f);

		hashtable.Add("movetopath", true);

		hashtable.Add("orienttopath", true);

		iTween.MoveTo(this.gameObject, hashtable);
	}
	

}
