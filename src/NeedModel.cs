/*
 * Scene singleton exposing two inspector lists, UI and model. GetInstance returns null until Awake
 * has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeedModel : MonoBehaviour
{
	public List<GameObject> UI;
	public List<GameObject> model;

	public static NeedModel GetInstance()
	{
		return NeedModel.instance;
	}

	private void Awake()
	{
		NeedModel.instance = this;
	}

	private static NeedModel instance;
}
