/*
 * Builds the task list and records achievements in PlayerPrefs. Awake sets the instance and loads
 * the row prefab, which Start needs when it creates one TaskItem per GlobalDic entry under Grid
 * and keeps them in list. ShowTaskPanel re-inits those rows from current data before showing the
 * panel. CheckAchievement sets flags Achievement_1 to Achievement_11 to 1 from the chosen
 * difficulty and the cards held, and never clears one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskManager : MonoBehaviour {
	
	private static TaskManager instance;
	
	private GameObject TaskItemPrefab;
	
	public UIGrid Grid;
	
	public GameObject TaskPanel;
	
	private List<TaskItem> list = new List<TaskItem>();
	
	public static TaskManager GetInstance()
	{
		return instance;	
	}
	
	void Awake()
	{	
		instance = this;	
		TaskItemPrefab = (GameObject)Resources.Load ("Prefabs/UI/TaskItem",typeof(GameObject));		
	}
	
	void Start () {
		InitTaskItemInformation(GlobalDic.getInstance().GetTaskItemInformationList());	
	}
	
	public void InitTaskItemInformation(List<TaskItemInformation> TaskItemList)
	{
		for(int i = 0; i < TaskItemList.Count; i ++)
		{
			GameObject taskItemObject = Instantiate(TaskItemPrefab);
			// Reparenting keeps world scale, so local scale is reset to 1.
			taskItemObject.transform.parent = Grid.transform;
			taskItemObject.transform.localScale = new Vector3(1,1,1);
			taskItemObject.GetComponent<TaskItem>().Init(TaskItemList[i]);
			list.Add(taskItemObject.GetComponent<TaskItem>());
		}
	}
	
	public void CheckAchievement()
	{
		// Achievement_1 is always set; difficulty 6 also sets 2 and 3, and 9 adds 4.
		int diff = ChooseHeroPanel.getInstance().GetDifficulty();
		
		PlayerPrefs.SetInt("Achievement_1",1);
	
		if(diff >= 2)
		{
			PlayerPrefs.SetInt("Achievement_2",1);
		}
		
		if(diff >= 6)
		{
			PlayerPrefs.SetInt("Achievement_3",1);
		}
		
		if(diff >= 9)
		{
			PlayerPrefs.SetInt("Achievement_4",1);
		}
		
		// Each card-set check runs only while its flag is still 0.
		if(PlayerPrefs.GetInt("Achievement_5") == 0)
		{
			List<string> cardlist = new List<string>();
			cardlist.Add("zhuxianyin");
			cardlist.Add("luxianyin");
			cardlist.Add("xianxianyin");
			cardlist.Add("juexianyin");
			
			if(GetResult(cardlist))
			{
				PlayerPrefs.SetInt("Achievement_5",1);
			}
		}
		
		if(PlayerPrefs.GetInt("Achievement_6") == 0)
		{
			List<string> cardlist = new List<string>();
			cardlist.Add("houtuquan1");
			cardlist.Add("houtuquan2");
			cardlist.Add("houtuquan3");
			cardlist.Add("houtuquan4");
			cardlist.Add("houtuquan5");
			cardlist.Add("houtuquan6");
			
			if(GetResult(cardlist))
			{
				PlayerPrefs.SetInt("Achievement_6",1);	
			}
		}
		
		if(PlayerPrefs.GetInt("Achievement_7") == 0)
		{
			List<string> cardlist = new List<string>();
			cardlist.Add("qishangquan1");
			cardlist.Add("qishangquan2");
			cardlist.Add("qishangquan3");
			cardlist.Add("qishangquan4");
			cardlist.Add("qishangquan5");
			cardlist.Add("qishangquan6");
			
			if(GetResult(cardlist))
			{
				PlayerPrefs.SetInt("Achievement_7",1);	
			}
		}
		
		if(PlayerPrefs.GetInt("Achievement_8") == 0)
		{
			List<string> cardlist = new List<string>();
			cardlist.Add("tongbiguan1");
			cardlist.Add("tongbiguan2");
			cardlist.Add("tongbiguan3");
			cardlist.Add("tongbiguan4");
			cardlist.Add("tongbiguan5");
			cardlist.Add("tongbiguan6");
			
			if(GetResult(cardlist))
			{
				PlayerPrefs.SetInt("Achievement_8",1);	
			}
		}
		
		if(PlayerPrefs.GetInt("Achievement_9") == 0)
		{
			List<string> cardlist = new List<string>();
			cardlist.Add("zichuang1");
			cardlist.Add("zichuang2");
			cardlist.Add("zichuang3");
			cardlist.Add("zichuang4");
			cardlist.Add("zichuang5");
			cardlist.Add("zichuang6");
			if(GetResult(cardlist))
			{
				PlayerPrefs.SetInt("Achievement_9",1);	
			}
		}
		
		if(PlayerPrefs.GetInt("Achievement_10") == 0)
		{
			if(GetResult("shishi"))
			{
				PlayerPrefs.SetInt("Achievement_10",1);
			}
		}
		if(PlayerPrefs.GetInt("Achievement_11") == 0)
		{
			if(GetResult("chuanshuo"))
			{
				PlayerPrefs.SetInt("Achievement_11",1);
			}
		}
	}
	
	/// <summary>
	/// Counts cards whose CardCode contains "zichuang" and whose Pinzhi matches; true only at
	/// exactly 6, so 5 or 7 fail, and each copy counts.
	/// </summary>
	bool GetResult(string pinzhi)
	{
		bool result = false;
		
		List<BattelCard> cardlist = CardManager.getInstance().GetAllCard();
		
		int Result = 0;
		
		for(int i = 0; i < cardlist.Count; i ++)
		{
			if(cardlist[i].CardCode.Contains("zichuang"))
			{
				if(cardlist[i].Pinzhi == pinzhi)
				{
					Result ++;
				}
			}
		}
		if(Result == 6)
		{
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// True when each listed code appears at least once among all cards; copies of one code count
	/// once, and an empty list gives true.
	/// </summary>
	bool GetResult(List<string> cardlist)
	{
		bool result = false;
		
		List<bool > boollist = new List<bool>();
		
		for(int i = 0; i < cardlist.Count; i ++)
		{
			boollist.Add(false);
		}
		
		List<BattelCard> Cardlist = CardManager.getInstance().GetAllCard();
		
		for(int i = 0; i < Cardlist.Count; i ++)
		{
			for(int j = 0; j < cardlist.Count; j ++)
			{
				// Marks slot j instead of counting, so duplicate cards can't raise the total.
				if(Cardlist[i].CardCode == cardlist[j])
				{
					boollist[j] = true;	
				}
			}
		}
		
		int total = boollist.Count;
		int Result = 0;
		for(int i = 0; i < boollist.Count;i ++)
		{
			if(boollist[i])
			{
				Result ++;	
			}
		}
		
		if(total == Result)
		{
			result = true;	
		}
		
		return result;
	}
	
	
	public void ShowTaskPanel()
	{
		// Rows are refreshed in place, so list must hold at least as many rows, in the same order,
		// as GlobalDic's list.
		for(int i = 0; i < GlobalDic.getInstance().GetTaskItemInformationList().Count; i ++)
		{
			list[i].Init(GlobalDic.getInstance().GetTaskItemInformationList()[i]);	
		}
		
		TaskPanel.SetActive(true);
	}
	
	public void HideTaskPanel()
	{
		TaskPanel.SetActive(false);	
	}
}
