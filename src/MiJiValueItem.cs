/*
 * Shows one value option in MainEventPanel's step sequence. Iinit stores a type, two values and an
 * energy cost, then shows them with the cost in colour. At steps 2, 4 and 6, ChooseValue charges
 * the cost, hands the values to the matching MainEventPanel setter and advances one step. Step 7,
 * set by InitSpecial, charges with the flag true and jumps to step 10.
 */
using UnityEngine;

public class MiJiValueItem : MonoBehaviour
{
	public UILabel label;

	private string type;

	private float chuzhi;

	private float shengji;

	private float haoneng;

	private int step;

	/// <summary>
	/// Only type 1 sets the label and cost; for example, an ItemReduce of 0.1 gives 1.0. Other
	/// types still set step 7 with no label or cost.
	/// </summary>
	public void InitSpecial(int type, float ItemReduce)
	{
		this.step = 7;
		if (type == 1)
		{
			this.label.text = "1.升级后耗能减一[00FF2CFF]" + (1.1f - ItemReduce);
			this.haoneng = 1.1f - ItemReduce;
		}
	}

	public void Iinit(int index, string ty, float a, float b, float c, float ItemReduce, int ste)
	{
		this.step = ste;
		this.type = ty;
		this.chuzhi = a;
		this.shengji = b;
		// JianXue skips both the reduction and the zero floor below, so its cost can stay
		// negative.
		if (this.type != "JianXue")
		{
			this.haoneng = c - ItemReduce;
		}
		else
		{
			this.haoneng = c;
		}
		if (this.haoneng < 0f && this.type != "JianXue")
		{
			this.haoneng = 0f;
		}
		// Snaps float leftovers of the subtraction, such as 0.99999 from 1.2 - 0.2, to exactly 1,
		// and values near 0.1 to 0.1.
		if (this.haoneng > 0.95 && this.haoneng < 1.05)
		{
			this.haoneng = 1f;
		}
		if (this.haoneng > 0.08 && this.haoneng < 0.15)
		{
			this.haoneng = 0.1f;
		}
		// Index 1 with a start value of 1 gets an extra space after the dot.
		if (index == 1 && a == 1f)
		{
			this.label.text = index + ". " + a + "-" + b + string.Format(" [00FF2CFF]{0}", this.haoneng);
		}
		else
		{
			this.label.text = index + "." + a + "-" + b + string.Format(" [00FF2CFF]{0}", this.haoneng);
		}
	}

	public void ChooseValue()
	{
		if (this.step == 2)
		{
			MainEventPanel.getInstance().AddEnergy(this.haoneng, false);
			// The values are parsed from their text, so whole numbers such as 3f give 3, while 2.5
			// throws a FormatException.
			MainEventPanel.getInstance().SetCardQuFaType(this.type, int.Parse(this.chuzhi.ToString()), int.Parse(this.shengji.ToString()));
			MainEventPanel.getInstance().InitStep(3, string.Empty);
		}
		if (this.step == 4)
		{
			MainEventPanel.getInstance().AddEnergy(this.haoneng, false);
			MainEventPanel.getInstance().SetZhuTi_1(this.type, int.Parse(this.chuzhi.ToString()), int.Parse(this.shengji.ToString()));
			MainEventPanel.getInstance().InitStep(5, string.Empty);
		}
		if (this.step == 6)
		{
			MainEventPanel.getInstance().AddEnergy(this.haoneng, false);
			MainEventPanel.getInstance().SetZhuTi_2(this.type, int.Parse(this.chuzhi.ToString()), int.Parse(this.shengji.ToString()));
			MainEventPanel.getInstance().InitStep(7, string.Empty);
		}
		if (this.step == 7)
		{
			MainEventPanel.getInstance().AddEnergy(this.haoneng, true);
			MainEventPanel.getInstance().InitStep(10, string.Empty);
		}
	}
}
