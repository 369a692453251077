/*
 * Runs a three-slot prop bar. Adding a prop fills the first free slot, selecting a slot opens an
 * operation panel, and using or discarding closes the panel and clears that slot. Opening the
 * panel blocks hero movement through MoveManager, and closing it lifts the block.
 * ShowOperationPanel must come before Use or Discard, which act on the prop and index it stores.
 * GetPropList turns the held props into an ID string for saving.
 */
using UnityEngine;

public class PropPanelManager : MonoBehaviour {
	public UISprite UseBtn;
	public UILabel UseBtnlabel;
	public PropItem daoju1;
	public PropItem daoju2;
	public PropItem daoju3;
	public GameObject OperationPanel;
	public UILabel name;
	public UILabel introduce;
	/// <summary>
	/// Slot number 1 to 3, chosen in ShowOperationPanel. HideProp clears the matching slot, and any
	/// other value clears none.
	/// </summary>
	private int UserItemindex;
	private PropItem UserItem;

	private static PropPanelManager instance;

	//道具操作面板
	public void ShowOperationPanel(PropItem po, int index){
		MoveManager.getInstance ().PanelHinderMove_Show ();
		UserItem = po;
		UserItemindex = index;
		OperationPanel.SetActive (true);
		HeadPanelManager.getInstance ().ChangeColorName (po.GetData ().Quality, po.GetData ().Name, name, false, null);
		introduce.text = po.GetData ().Introduce;
		// The use button's collider and colours follow whether the prop can be used now; a greyed
		// button cannot be clicked.
		if (UserItem.GetIsCanUse ()) {//如果当前可以使用
			UseBtn.gameObject.GetComponent<BoxCollider> ().enabled =  true;
			UseBtn.color = Color.white;
			UseBtnlabel.color = Color.white;
		} else {
			UseBtn.gameObject.GetComponent<BoxCollider>().enabled =  false;
			UseBtn.color = Color.gray;
			UseBtnlabel.color = Color.gray;
		}
	}
	public void HideOperationPanel(){
		OperationPanel.SetActive (false);
		MoveManager.getInstance ().PanelHinderMove_Hide ();
	}

	private void Awake(){
		instance = this;
	}
	
	public static PropPanelManager getInstance(){
		return instance;
	}
	//=====================================================道具栏↓
	//初始化
	public void InitPropItem(){
		daoju1.Hide ();
		daoju2.Hide ();
		daoju3.Hide ();
	}

	//丢弃
	public void Discard(){
		Debug.Log ("丢弃" + UserItem.GetData().Name);
		HideOperationPanel ();
		HideProp ();
	}
	
	//使用
	public void Use(){
		HideOperationPanel ();
		// The panel is hidden before the prop takes effect, and the slot is emptied afterward.
		PropLogic.getInstance ().AnalysisOfProps (UserItem.GetData ());//判断分析，拆分道具
		HideProp ();
	}

	private void HideProp(){
		if (UserItemindex == 1) {
			daoju1.Hide();
		}
		if (UserItemindex == 2) {
			daoju2.Hide();
		}
		if (UserItemindex == 3) {
			daoju3.Hide();
		}
	}

	//返回一个字符串，为存档整理数据，拥有道具的id的记录，例如1_2_3
	public string GetPropList(){
		string prolist = string.Empty;
		// IsHave() being true marks a free slot, as GetKong relies on, so the negation picks slots
		// that hold a prop. With props 4 and 7 in slots 1 and 3, the string grows to 4_7_ and the
		// trim gives 4_7. With no props it stays empty.
		if (!daoju1.IsHave ()) {
			prolist += (daoju1.GetData ().PropID + "_");
		}
		if (!daoju2.IsHave ()) {
			prolist += (daoju2.GetData ().PropID + "_");
		}
		if (!daoju3.IsHave ()) {
			prolist += (daoju3.GetData ().PropID + "_");
		}
		if (prolist.Length > 0) {
			prolist = prolist.Substring (0, prolist.Length - 1);
		}
		return prolist;
	}
	
	//获取可以使用的空位
	private PropItem GetKong(){
		if(daoju1.IsHave()){  //是空的
			return daoju1;
		}else if(daoju2.IsHave()){
			return daoju2;
		}else if(daoju3.IsHave()){
			return daoju3;
		}else{
			return null;
		}
	}
	
	//是否有空位
	public bool IsKong(){
		if (GetKong () != null) {
			return true;
		} else {
			StartCoroutine(PanelManager.getInstance ().ShowWarning ("道具栏已满，请清空位置", 0, 0));
			return false;
		}
	}
	
	//增加道具栏数据 
	public bool AddPropItem(PropItemData item){
		// A null item still returns true when a slot is free, but fills nothing.
		if (GetKong () != null) {
			if(item != null){
				GetKong ().Init (item);
			}
			return true;
		} else {
			StartCoroutine(PanelManager.getInstance ().ShowWarning ("道具栏已满，请清空位置", 0, 0));
			return false;
		}
	}


	//更新状态
	public void CheckPropState(){
		daoju1.CheckState ();
		daoju2.CheckState ();
		daoju3.CheckState ();
	}
	

}
