/*
 * Data for one task; Clone is a shallow memberwise copy.
 */
using UnityEngine;

public class TaskItemInformation {
	public int ID{get;set;}
	
	public string Head{get;set;}
	
	public string Text{get;set;}	
	
	public bool IsPass{get;set;}
	
	public TaskItemInformation Clone()
	{
		return (TaskItemInformation)this.MemberwiseClone();	
	}
}
