/*
 * Shows MainEventPanel's XiaoTiShi while pressed and hides it on release.
 */
using UnityEngine;

public class XiaoTiShi : MonoBehaviour
{
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			MainEventPanel.getInstance().Show_XiaoTiShi();
		}
		else
		{
			MainEventPanel.getInstance().Hide_XiaoTiShi();
		}
	}
}
