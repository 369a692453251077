/*
 * Drives the title menu: it reads the save state to choose between starting a new game and
 * continuing, and it fills three browsable catalogues (cards, scene buffs and props) by cloning
 * one prefab per GlobalDic entry into grids. Cards and scene buffs are split over four tier grids,
 * and their parent objects are toggled so that one tier shows at a time. Button handlers show and
 * hide the catalogue, detail and sub-menu panels, filling a detail panel from the clicked entry
 * before activating it. Awake must run before Start because the Init methods clone the prefabs
 * Awake loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; GetInstance returns null until a MenuManager has woken.
	/// </summary>
	private static MenuManager instance;
	/// <summary>
	/// Item prefabs are loaded once in Awake and cloned for each catalogue entry by the
	/// InitItemCard overloads.
	/// </summary>
	private GameObject carditem;
	private GameObject scenebuffitem;
	private GameObject propitem;

	//首页总版面
	public GameObject MenuPanel;
	public UILabel version_label;
	private string version;
	/// <summary>
	/// Set only by GetSave; GameStart reads it to choose between hero selection and loading the
	/// save.
	/// </summary>
	private bool IsHaveSave;
	public UILabel StartLabel;
	public UISprite GoOnBtn;
	public UILabel GoOnLabel;

	//卡牌一览界面
	public GameObject ShowCardPanel;
	public GameObject Card_Tian;
	public GameObject Card_Di;
	public GameObject Card_Xuan;
	public GameObject Card_Huang;
	public UIGrid Grid_Tian;
	public UIGrid Grid_Di;
	public UIGrid Grid_Xuan;
	public UIGrid Grid_Huang;
	//卡牌介绍界面
	public GameObject IntroduceCardPanel;
	public ShowCardItem showcard_0;
	public ShowCardItem showcard_1;
	//场景buff一览界面
	public GameObject SceneBuff_Tian;
	public GameObject SceneBuff_Di;
	public GameObject SceneBuff_Xuan;
	public GameObject SceneBuff_Huang;
	public UIGrid Grid_Tian_SceneBuff;
	public UIGrid Grid_Di_SceneBuff;
	public UIGrid Grid_Xuan_SceneBuff;
	public UIGrid Grid_Huang_SceneBuff;
	//场景buff一览界面
	public GameObject ShowSceneBuffPanel;
	public GameObject BuffIntroducePanel;
	public UILabel head;
	public UILabel content;
	public UISprite image_scene;
	public UISprite kuang;
	public UISprite image_prop;

	//道具一览界面
	public GameObject PropShowPanel;
	public UIGrid PropGrid;

	public GameObject startmenupanel;

	public GameObject chuangdangjianghupanel;

	public GameObject zhengzhanpanel;

    
	
	/// <summary>
	/// Re-reads the save before showing, so the start label and the continue button match any save
	/// made since the menu was last open.
	/// </summary>
	public void ShowMenuPanel(){
		GetSave ();
		MenuPanel.SetActive (true);
	}
	
	public void HideMenuPanel(){
		MenuPanel.SetActive (false);
	}
    
	public static MenuManager GetInstance(){
		return instance;
	}
    
	private void Awake(){
		instance = this;
		carditem = (GameObject)Resources.Load ("Prefabs/UI/MenuCardShow", typeof(GameObject));
		scenebuffitem = (GameObject)Resources.Load ("Prefabs/UI/MenuSceneBuffShow", typeof(GameObject));
		propitem = (GameObject)Resources.Load ("Prefabs/UI/MenuPropItemShow", typeof(GameObject));
		version = "1.0.1";
		version_label.text = "版本号：" + version;
	}
	/// <summary>
	/// The tier toggles come last. InitAllSceneBuff and InitAllProp both end by selecting the Tian
	/// scene-buff tier, and the lines below override that, so the Huang tier of both cards and
	/// scene buffs is what shows first.
	/// </summary>
	void Start () {
		GetSave ();
		InitAllCard ();
		InitAllSceneBuff ();
		InitAllProp ();
		Card_Tian.SetActive (false);
		Card_Di.SetActive (false);
		Card_Xuan.SetActive (false);
		Card_Huang.SetActive (true);
		SceneBuff_Tian.SetActive (false);
		SceneBuff_Di.SetActive (false);
		SceneBuff_Xuan.SetActive (false);
		SceneBuff_Huang.SetActive (true);
	}

	//获取进度
	private void GetSave(){
		// A save counts only when the data exists and its BuffProShopALLItem is non-null. Both
		// other cases grey the continue button and turn off its collider so it cannot be clicked.
		if (SaveManager.getInstance ().GetSaveDate () != null) {
			if(SaveManager.getInstance ().GetSaveDate ().BuffProShopALLItem == null){
				IsHaveSave = false;
				StartLabel.text = "开始游戏";
				GoOnBtn.color = Color.black;
				GoOnBtn.GetComponent<BoxCollider>().enabled = false;
			}else{
				IsHaveSave = true;
				StartLabel.text = "继续游戏";
				GoOnBtn.color = Color.white;
				GoOnBtn.GetComponent<BoxCollider>().enabled = true;
			}
		}else{
			IsHaveSave = false;
			StartLabel.text = "开始游戏";
			GoOnBtn.color = Color.black;
			GoOnBtn.GetComponent<BoxCollider>().enabled = false;
		}
	}

	//开始按钮
	public void GameStart(){
		Debug.Log ("游戏开始");
		// With no save the player goes to hero selection; with a save the stored data is passed
		// straight to the main scene.
		if (!IsHaveSave) {
			HideMenuPanel ();
			ChooseHeroPanel.getInstance ().ShowChooseHeroPanel ();
		}else{
			Debug.Log ("读取进度");
			HideMenuPanel ();
			MainSceneManager.getInstance ().GameStart (1, 0, 0, SaveManager.getInstance ().GetSaveDate ());
		}
	}

	//重新开始游戏
	public void GameAgain(){
		// Ignores any existing save and always sends the player to hero selection.
		Debug.Log ("重新开始");
		HideMenuPanel ();
		ChooseHeroPanel.getInstance ().ShowChooseHeroPanel ();

	}

//==========================================show卡牌=================================
	//显示卡牌版面
	public void ShowCardPanel_Show(){
		ShowCardPanel.SetActive (true);
	}

	//隐藏卡版面
	public void ShowCardPanel_Hide(){
		ShowCardPanel.SetActive (false);
	}

	//初始化卡牌
	public void InitAllCard(){
		// Each card lands in the grid for its Pinzhi: putong goes to Huang, youxiu to Xuan, shishi
		// to Di and chuanshuo to Tian. A card with any other Pinzhi gets no item.
		Dictionary<int, BattelCard> all = GlobalDic.getInstance ().GetCardDic();
		foreach(BattelCard card in all.Values){
			if(card.Pinzhi == "putong"){
				InitItemCard(card, Grid_Huang);
			}
			if(card.Pinzhi == "youxiu"){
				InitItemCard(card, Grid_Xuan);
			}
			if(card.Pinzhi == "shishi"){
				InitItemCard(card, Grid_Di);
			}
			if(card.Pinzhi == "chuanshuo"){
				InitItemCard(card, Grid_Tian);
			}
		}
	}

	//实例化item
	private void InitItemCard(BattelCard card, UIGrid grid){
		// The clone is parented under the grid and scaled to 0.8 on x and y before its
		// MenuCardShow receives the card data.
		GameObject go = Instantiate (carditem);
		go.transform.parent = grid.transform;
		go.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		go.GetComponent<MenuCardShow> ().Init (card);
	}
//---------------------以下是框的显示按钮----------------------
	//显示的控制方法
	private void ChooseCardShow(bool tian, bool di, bool xuan, bool huang){
		// Each flag turns the matching tier panel on or off, so the tier buttons below pass
		// exactly one true to show a single tier.
		if(tian){
			Card_Tian.SetActive(true);
		}else{
			Card_Tian.SetActive(false);
		}
		if(di){
			Card_Di.SetActive(true);
		}else{
			Card_Di.SetActive(false);
		}
		if(xuan){
			Card_Xuan.SetActive(true);
		}else{
			Card_Xuan.SetActive(false);
		}
		if(huang){
			Card_Huang.SetActive(true);
		}else{
			Card_Huang.SetActive(false);
		}
	}

	//天按钮
	public void CardTianBtn(){
		ChooseCardShow (true, false, false, false);
	}

	//地
	public void CardDiBtn(){
		ChooseCardShow (false, true, false, false);
	}

	//玄
	public void CardXuanBtn(){
		ChooseCardShow (false, false, true, false);
	}

	//黄
	public void CardHuangBtn(){
		ChooseCardShow (false, false, false, true);
	}

//==========================卡牌介绍=====================
	//隐藏卡牌介绍界面
	public void HideIntroduceCardPanel(){
		IntroduceCardPanel.SetActive (false);
		CardKeyPanel.getInstance ().HidePanel ();
	}

	//显示卡牌介绍界面
	public void ShowIntroduceCardPanel(MenuCardShow card){
		// The first item shows the card as stored. The second shows the result of
		// Clone().AddNowLevel() on it, so the two versions appear side by side.
		showcard_0.Init (card.GetInformation ());
		BattelCard new_card = card.GetInformation().Clone ().AddNowLevel();
		showcard_1.Init (new_card);
		IntroduceCardPanel.SetActive (true);
		StartCoroutine(card.ShowTiShi (485.34f));
	}

//=====================================================================显示场景buff一览===============================================

	//显示场景buff面板
	public void ShowSceneBuffPanel_Show(){
		ShowSceneBuffPanel.SetActive (true);
	}
	
	//隐藏场景buff面板
	public void ShowSceneBuffPanel_Hide(){
		ShowSceneBuffPanel.SetActive (false);
	}

	//显示buff介绍界面
	public void ShowBuffIntroducePanel(SceneBuff item, PropItemData prop){
		// Shared by scene buffs and props: pass one of them and null for the other. If both are
		// given, the prop block runs second, so its text, name, icon and colour win.
		if (item != null) {
			image_prop.gameObject.SetActive (false);
			image_scene.gameObject.SetActive (true);
			content.text = item.Introduce;
			head.text = item.BuffName;
			image_scene.spriteName = item.ImageStr;
			HeadPanelManager.getInstance ().ChangeColor (item.BuffGrade, head, kuang);
		}
		if (prop != null) {
			image_prop.gameObject.SetActive (true);
			image_scene.gameObject.SetActive(false);
			content.text = prop.Introduce;
			head.text = prop.Name;
			image_prop.spriteName = prop.ImageStr;
			HeadPanelManager.getInstance ().ChangeColor (prop.Quality, head, kuang);
		}
		// Icon size depends on the sprite name: a name without an underscore gets 92 by 92, and a
		// name with one gets 84 by 84. Both icons are sized, including the hidden one, using
		// whatever sprite name each last held.
		if (!image_prop.spriteName.Contains ("_")) {
			image_prop.width = 92;
			image_prop.height = 92;
		}else{
			image_prop.width = 84;
			image_prop.height = 84;
		}
		if (!image_scene.spriteName.Contains ("_")) {
			image_scene.width = 92;
			image_scene.height = 92;
		}else{
			image_scene.width = 84;
			image_scene.height = 84;
		}
		BuffIntroducePanel.SetActive (true);
	}
	

	//隐藏buff介绍界面
	public void HideBuffIntroducePanel(){
		BuffIntroducePanel.SetActive (false);
	}
    
	//初始化场景buff
	public void InitAllSceneBuff(){
		// Uses the same grade-to-grid mapping as InitAllCard, then selects the Tian tier.
		Dictionary<int, SceneBuff> all = GlobalDic.getInstance ().GetSceneBuffDic();
		foreach(SceneBuff buff in all.Values){
			if(buff.BuffGrade == "putong"){
				InitItemCard(buff, Grid_Huang_SceneBuff);
			}
			if(buff.BuffGrade == "youxiu"){
				InitItemCard(buff, Grid_Xuan_SceneBuff);
			}
			if(buff.BuffGrade == "shishi"){
				InitItemCard(buff, Grid_Di_SceneBuff);
			}
			if(buff.BuffGrade == "chuanshuo"){
				InitItemCard(buff, Grid_Tian_SceneBuff);
			}
		}
		ScenebuffTianBtn ();
	}
	
	//实例化item
	public void InitItemCard(SceneBuff buff, UIGrid grid){
		// One InitItemCard overload exists per catalogue type; this one clones the scene-buff
		// prefab and hands the buff to MenuSceneBuffShow.
		GameObject go = Instantiate (scenebuffitem);
		go.transform.parent = grid.transform;
		go.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		go.GetComponent<MenuSceneBuffShow> ().Init (buff);
	}
//---------------------以下是框的显示按钮----------------------
	//显示的控制方法
	private void ChooseScenebuffShow(bool tian, bool di, bool xuan, bool huang){
		if(tian){
			SceneBuff_Tian.SetActive(true);
		}else{
			SceneBuff_Tian.SetActive(false);
		}
		if(di){
			SceneBuff_Di.SetActive(true);
		}else{
			SceneBuff_Di.SetActive(false);
		}
		if(xuan){
			SceneBuff_Xuan.SetActive(true);
		}else{
			SceneBuff_Xuan.SetActive(false);
		}
		if(huang){
			SceneBuff_Huang.SetActive(true);
		}else{
			SceneBuff_Huang.SetActive(false);
		}
	}
	
	//天按钮
	public void ScenebuffTianBtn(){
		ChooseScenebuffShow (true, false, false, false);
	}
	
	//地
	public void ScenebuffDiBtn(){
		ChooseScenebuffShow (false, true, false, false);
	}
	
	//玄
	public void ScenebuffXuanBtn(){
		ChooseScenebuffShow (false, false, true, false);
	}
	
	//黄
	public void ScenebuffHuangBtn(){
		ChooseScenebuffShow (false, false, false, true);
	}

//==================================================显示道具总界面===================================

	//初始化道具
	public void InitAllProp(){
		// Every prop of the four listed qualities goes into the single PropGrid, so these checks
		// only filter out other quality values.
		Dictionary<int, PropItemData> all = GlobalDic.getInstance ().GetPropItemDataDic();
		foreach(PropItemData prop in all.Values){
			if(prop.Quality == "putong"){
				InitItemCard(prop, PropGrid);
			}
			if(prop.Quality == "youxiu"){
				InitItemCard(prop, PropGrid);
			}
			if(prop.Quality== "shishi"){
				InitItemCard(prop, PropGrid);
			}
			if(prop.Quality == "chuanshuo"){
				InitItemCard(prop, PropGrid);
			}
		}
		ScenebuffTianBtn ();
	}
	
	//实例化item
	public void InitItemCard(PropItemData prop, UIGrid grid){
		// The prop overload follows the same parent-and-scale steps as the other two, using the
		// prop prefab.
		GameObject go = Instantiate (propitem);
		go.transform.parent = grid.transform;
		go.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		go.GetComponent<MenuPropItemShow> ().Init (prop);
	}

	//显示道具面板
	public void ShowPropShowPanel(){
		PropShowPanel.SetActive (true);
	}

	//隐藏道具面板
	public void HidePropShowPanel(){
		PropShowPanel.SetActive (false);
	}

//=============主页====================

	//初始化主菜单
	public void InitMenuPanel(){
		// startmenupanel and chuangdangjianghupanel are swapped against each other. zhengzhanpanel
		// is toggled on its own and hides neither of them.
		chuangdangjianghupanel.SetActive (false);
		startmenupanel.SetActive (true);
	}

	//创荡江湖，启动！
	public void ChuangDangJiangHu(){
		chuangdangjianghupanel.SetActive (true);
		startmenupanel.SetActive (false);
	}

	//征战要挺
	public void ZhengZhanYaoTing(){
		zhengzhanpanel.SetActive (true);
	}

	//隐藏征战要挺
	public void HideZhengZhanYaoTingPanel(){
		zhengzhanpanel.SetActive (false);
	}

}
