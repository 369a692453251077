/*
 * Shows one task: its title with a status suffix, "(完成)" when passed or "(待完成)" in another color,
 * then its text.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour {
	public UILabel head;
	public UILabel text;
	
	public void Init(TaskItemInformation item)
	{
		if(item.IsPass)
		{
			head.text = "[00ff5f]" + item.Head + "[-][00ff5f](完成)[-]";
		}
		else
		{
			head.text = "[00ff5f]" + item.Head + "[-][ff4d40](待完成)[-]";
		}
		text.text = item.Text;
	}
}
