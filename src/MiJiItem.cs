/*
 * Shows a numbered list entry. A click at step 1, 3 or 5 moves MainEventPanel to the next even
 * step, passing the entry's name; other steps do nothing.
 */
using UnityEngine;

public class MiJiItem : MonoBehaviour
{
	public UILabel label;

	private int step;

	private string code = string.Empty;

	private string entryName = string.Empty;

	public void InitLabel(int index, string n, string c, int ste)
	{
		this.step = ste;
		this.code = c;
		this.entryName = n;
		this.label.text = index + "." + this.entryName;
	}

	public void ChooseType()
	{
		if (this.step == 1)
		{
			MainEventPanel.getInstance().InitStep(2, this.entryName);
		}
		if (this.step == 3)
		{
			MainEventPanel.getInstance().InitStep(4, this.entryName);
		}
		if (this.step == 5)
		{
			MainEventPanel.getInstance().InitStep(6, this.entryName);
		}
	}
}
