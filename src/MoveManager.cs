/*
 * Holds the map grid of Item cells and the hero's cell, runs a grid path search when a cell is
 * targeted, and moves the hero along the result. FindingPath searches from the hero's cell using
 * the cost and parent fields on each cell's item. GeneratePath walks the parent links back and
 * hands the ordered cells to ToolClass, and CheckMove reacts to the type of the cell the hero ends
 * on. The canmove flag is shared with panels through BanMove, ToMove and the PanelHinderMove pair.
 * The grid must be filled through InitObjs and SetObjs before any search, save or clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveManager : MonoBehaviour {
	//当前人物坐标
	private Item[,] objs;
	private int hero_X;
	private int hero_Y;
	private static MoveManager instance;

	private int Map_x = 16;       //地图高度
	private int Map_y = 8;	     //地图宽度
	private bool canmove = true;   //是否可以移动人物

	//路径查找
	private List<Item> openList = new List<Item>();
	private HashSet<Item> closeSet = new HashSet<Item>();


	//==============================编辑器区域

	//清理地图
	public void ClearObjs(){
		// ClearObjs and ItemModel loop over Map_x by Map_y rather than the array's own lengths, so
		// objs is expected to be at least 16 by 8 with every cell set.
		if (objs != null && objs.Length > 0) {
			for (int x = 0; x < Map_x; x ++) {
				for (int y = 0; y < Map_y; y ++) {
					objs [x, y].ClearMonster ();
					Destroy (objs [x, y].gameObject);
					objs [x, y] = null;
				}
			}
			objs = null;
		}
	}
	//隐藏模型
	public void ItemModel(bool isshow){
		if (objs != null && objs.Length > 0) {
			for (int x = 0; x < Map_x; x ++) {
				for (int y = 0; y < Map_y; y ++) {
					if(isshow){
						objs [x, y].ShowModel ();
					}else{
						// Hiding runs as a coroutine per cell, while showing takes effect at once.
						StartCoroutine(objs [x, y].HideModel());
					}
				}
			}
		}
	}
	//获取地图节点
	public Item GetObjs(int x, int y){
		return objs [x, y];
	}
	//设置节点
	public void SetObjs(int x, int y, Item a){
		objs [x, y] = a;
	}
	//初始化节点
	public void InitObjs(int x, int y){
		objs = new Item[x, y];
	}



	//设置当前坐标
	public void SetPosition(int x, int y){
		hero_X = x;
		hero_Y = y;
	}

	public int Gethero_X(){
		return hero_X;
	}

	public int Gethero_Y(){
		return hero_Y;
	}


//==================================================================初始化

	private void Awake(){
		instance = this;
	}
	
	public static MoveManager getInstance(){
		return instance;
	}

	//======================================================================以下是逻辑区域

	//人物转向逻辑
	private void HeroTurn(Item it){
		// Turns only for a step along one axis; a diagonal offset matches neither branch and
		// leaves the facing unchanged. For example, a hero at (5,3) with a target at (5,4) gives
		// dx 0 and dy -1, so the hero turns to 0.
		int dx = hero_X - it.Informtion.x;
		int dy = hero_Y - it.Informtion.y;
		if (dx == 0) {
			if(dy > 0){
				ToolClass.getInstance().Rotate(BattelManager.getInstance().GetHero(), 180);
			}else if(dy < 0){
				ToolClass.getInstance().Rotate(BattelManager.getInstance().GetHero(), 0);
			}
		}
		if(dy == 0){
			if(dx > 0){
				ToolClass.getInstance().Rotate(BattelManager.getInstance().GetHero(), 270);
			}else if(dx < 0){
				ToolClass.getInstance().Rotate(BattelManager.getInstance().GetHero(), 90);
			}
		}
	}

	//当前是否可以移动
	public bool IsCanMove(){
		return canmove;
	}
	
	//允许移动
	public void ToMove(){
		canmove = true;
	}
	//禁止移动
	public void BanMove(){
		canmove = false;
	}

	//任何遮挡面板控制移动
	public void PanelHinderMove_Show(){
		// Changes the flag only when outside a city and in the main scene; otherwise canmove is
		// left untouched.
		if (!MainEventPanel.getInstance ().IsInCity () && SceenChangeManager.getInstance ().IsInMainScene ()) {
			BanMove ();
		}
	}
	public void PanelHinderMove_Hide(){
		if (!MainEventPanel.getInstance ().IsInCity () && SceenChangeManager.getInstance ().IsInMainScene ()) {
			ToMove ();
		}
	}

	//检测移动结束后所在位置
	public void CheckMove(){
		// Building and Trap cells stop movement until something calls ToMove. Monster, Elite and
		// BOSS cells start the battle scene change and the ItemGoToRount coroutine for that cell.
		// Route, Wall and any other type do nothing.
		Item item = objs [hero_X, hero_Y]; //得到到达位置
		if (item.Informtion.ItemType == ItemType.Building) {
			Debug.Log ("触发建筑事件");
			MainEventPanel.getInstance ().ShowCityEventPanel ();
			BanMove ();
		}
		if (item.Informtion.ItemType == ItemType.Monster) {
			Debug.Log ("触发怪物事件");
			StartCoroutine (SceenChangeManager.getInstance ().ChangeScene_ToBattle (item.GetInformation()));
			StartCoroutine (ItemManager.getInstance ().ItemGoToRount (item));
		}
		if (item.Informtion.ItemType == ItemType.Elite) {
			StartCoroutine (SceenChangeManager.getInstance ().ChangeScene_ToBattle (item.GetInformation()));
			Debug.Log ("触发精英事件");
			StartCoroutine (ItemManager.getInstance ().ItemGoToRount (item));
		}
		if (item.Informtion.ItemType == ItemType.Trap) {
			Debug.Log ("触发随机事件");
			MainEventPanel.getInstance().ShowJiYuan(item);
			StartCoroutine (ItemManager.getInstance ().ItemGoToRount (item));
			BanMove ();
		}
		if (item.Informtion.ItemType == ItemType.BOSS) {
			StartCoroutine (SceenChangeManager.getInstance ().ChangeScene_ToBattle (item.GetInformation()));
			Debug.Log ("触发BOSS事件");
			StartCoroutine (ItemManager.getInstance ().ItemGoToRount (item));
		}
	}

	//获取当前Hero的位置
	public Transform GetHeroPosition(){
		return objs [hero_X, hero_Y].transform;
	}


//=================================================================存档格式
	//保存辅助
	public List<ItemInformation> GetSaveList(){
		List<ItemInformation> list = new List<ItemInformation> ();
		// foreach over a 2D array visits every cell, all y values for each x in turn. Route and
		// Wall cells are left out of the save.
		foreach (Item item in objs) {
			if(item.Informtion.ItemType != ItemType.Route && item.Informtion.ItemType != ItemType.Wall){
				list.Add(item.Informtion);
			}
		}
		return list;
	}


//==================================================================路径算法
	//根节点，获取子节点，遍历查找
	public List<Item> GetNode(Item node, Item EndNode){
		List<Item> neighborList = new List<Item>();
		// Only the four straight neighbours are tried, so paths never step diagonally.
		IsAdd(node.Informtion.x + 1, node.Informtion.y, neighborList, EndNode);
		IsAdd(node.Informtion.x - 1, node.Informtion.y, neighborList, EndNode);
		IsAdd(node.Informtion.x, node.Informtion.y + 1, neighborList, EndNode);
		IsAdd(node.Informtion.x, node.Informtion.y - 1, neighborList, EndNode);
		return neighborList;
	}
	//向子节点添加item  遍历查找
	private void IsAdd(int tempX, int tempY, List<Item> neighborList, Item EndNode){
		// A neighbour is kept if it is a Route or Building cell, or if it is the search target
		// even when blocked, so a monster or trap cell can be the end of a path.
		if (tempX < Map_x && tempX > 0 && tempY > 0 && tempY < Map_y) {
			bool isWalkable = false;  //该节点是否可以行走
			if(objs[tempX, tempY].Informtion.ItemType == ItemType.Route || objs[tempX, tempY].Informtion.ItemType == ItemType.Building){		
				isWalkable = true;
				neighborList.Add(objs[tempX, tempY]);
			}
			if(objs[tempX, tempY] == EndNode && !isWalkable){//如果下一个节点是障碍且不是目标值跳过；且目标值不是障碍，寻找路径
				neighborList.Add(objs[tempX, tempY]);	
			}
		}
	}

	//寻找路径方法
	public void FindingPath(Item end){
		Item hero = objs [hero_X, hero_Y];
		openList.Clear ();
		closeSet.Clear ();
		openList.Add(hero);
		int n = openList.Count;  //内层计数器
		try {
			while (n > 0) {
				// Picks the open node with the lowest FCost, breaking ties with the lower m_hCost.
				Item currentNode = openList [0];//内部工具节点
				//筛选节点  寻找代价值最小值
				for (int i = 0; i < n; i++) {//遍历开启节点
					Item temp = openList [i];//内部工具节点
					if (temp.item.FCost < currentNode.item.FCost || temp.item.FCost == currentNode.item.FCost && temp.item.m_hCost < currentNode.item.m_hCost) {//寻找该节点周边代价值最小点
						currentNode = temp;
					}			
				}
				openList.Remove (currentNode);  //移除查找过的元素
				closeSet.Add (currentNode); //已被查找过的添加到查找节点
				// The target is checked when it is taken from the open list, not when it is first
				// reached as a neighbour.
				if(currentNode == end){  //是否是目标节点
					GeneratePath(hero, end);  //生成路径
					return;  //结束方法
				}
				//查找节点
				foreach (Item neighborNode in GetNode(currentNode, end)) {//从两个维度遍历xy节点生成列表返回
					bool inAbledWalk = false;
					if(neighborNode.Informtion.ItemType == ItemType.Route || neighborNode.Informtion.ItemType == ItemType.Building){
						inAbledWalk = true;
					}
					if(end == neighborNode){//如果下一个节点是障碍且不是目标值跳过；且目标值不是障碍，寻找路径
						inAbledWalk = true;
					}
					if(!inAbledWalk || closeSet.Contains(neighborNode)){ //如果neighborNode是障碍或者被搜索过
						continue; //结束内循环
					}
					int newCostToNeighbor = currentNode.item.m_gCost + GetDistanceNodes(currentNode, neighborNode);
					// A neighbour that is already open is updated only if this route to it costs
					// less. A new neighbour always takes the current node as its parent.
					if(newCostToNeighbor < neighborNode.item.m_gCost || !openList.Contains(neighborNode)){//如果周边代价值小于节点代价值，或者开启节点内不包含neighborNode
						neighborNode.item.m_gCost = newCostToNeighbor;  //设置到达neighborNode代价值
						neighborNode.item.m_hCost = GetDistanceNodes(neighborNode, end); //设置到达终点代价值
						neighborNode.item.m_Parent = currentNode;
						if(!openList.Contains(neighborNode)){ //如果开启节点内没有neighborNode节点
							openList.Add(neighborNode);
						}
					}//if
				}//foreach
			}//while
		} catch (Exception) {
			StartCoroutine(PanelManager.getInstance().ShowWarning("搜索路径失败。", 0, 0));	
		}
	}

	//生成路径
	private void GeneratePath(Item startNode, Item endNode){
		// path holds the end first, then the parents back toward the start, without the start cell
		// itself.
		List<Item> path = new List<Item> ();
		path.Add (endNode); //先添加最终节点
		GetParentItem (endNode, startNode, path);  //获取所有父节点
		// A one-cell path turns the hero, updates its coordinates and moves it straight to the
		// target.
		if (path.Count == 1) {
			HeroTurn (path[0]);
			hero_X = path [0].Informtion.x;
			hero_Y = path [0].Informtion.y;
			ToolClass.getInstance ().Move (BattelManager.getInstance ().GetHero (), objs [hero_X, hero_Y].gameObject, 1);
		}
		if (path.Count > 1) {
			// Reversed so the transforms run from the cell next to the start through to the end.
			List<Item> path1 = new List<Item>();
			for (int i = 0; i < path.Count; i++) {
				path1.Add (path [path.Count - 1 -i]);
			}
			Transform[] pp = new Transform[path1.Count];
			for (int i = 0; i < pp.Length; i++) {
				pp[i] = path1[i].transform;
			}
			ToolClass.getInstance().PathMove(BattelManager.getInstance ().GetHero (), pp);

		}
	}



	//递归方法得到从start到end的父节点
	private void GetParentItem(Item now, Item startNode, List<Item> path){
		// Stops at the start node; a search that ends on the start itself follows no parent links.
		if (now != startNode && now.item.m_Parent != startNode) {  //子节点方法
			path.Add(now.item.m_Parent);  //每添加一个子节点，添加该节点的父节点
			GetParentItem(now.item.m_Parent, startNode, path);  //继续添加子节点
		}
	}



	//估值方法  估值方法+取值会产生偏差
	private int GetDistanceNodes(Item node1, Item node2){
		// Costs 10 per straight step and 14 per diagonal step. For disX 3 and disY 1 the result is
		// 1*14 + 10*(3-1) = 34.
		int disX = Mathf.Abs(node1.Informtion.x - node2.Informtion.x);
		int disY = Mathf.Abs(node1.Informtion.y - node2.Informtion.y);
		//表面上计算距离，实际上计算代价值
		if(disX > disY){
			return disY*14 + 10 * (disX - disY);//14是对角线最短距离，10是垂直或平行最短距离
		}else{
			return disX*14 + 10 * (disY - disX);
		}
	}
}

/// <summary>
/// 节点代价值类，方便点击路径查找使用
/// </summary>
public class Node{
	public int m_gCost = 0; //当前节点距离起点代价  g值 h值 f值是节点间距离
	public int m_hCost = 0; //当前节点距离终点代价
	public Item m_Parent = null; //当前节点的父节点

	public int FCost{
		get{
			return m_gCost + m_hCost;
		}
	}
}
