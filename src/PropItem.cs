/*
 * One slot in a prop bar. Init fills it with a prop and sizes its icon, and Hide empties it.
 * CheckState decides from the current battle round whether the prop may be used. Click rechecks
 * that state and opens the operation panel with this slot and its index.
 */
using UnityEngine;

public class PropItem : MonoBehaviour {

    public int index=0;
    PropItemData data;
    bool IsCanClick = false;
    public UISprite iamge;
    bool IsCanUse = false;

    public PropItemData GetData() {
        return data;
    }
    /// <summary>
    /// Returns true when the slot is empty, meaning before Init or after Hide, because every filled
    /// state keeps IsCanClick true.
    /// </summary>
    public bool IsHave()
    {
        return !IsCanClick;
    }
    public void Hide() {
        iamge.gameObject.SetActive(false);
        IsCanClick = false;
        data = null;
    }
    public void Init(PropItemData da) {
        iamge.gameObject.SetActive(true);
        IsCanClick = true;
        data = da;
        iamge.spriteName = data.ImageStr;
        CheckState();
        // Sprite names that contain an underscore get a 50 by 50 icon; all others get 54 by 54.
        if (iamge.spriteName.Contains("_"))
        {
            iamge.width = 50;
            iamge.height = 50;
        }
        else {
            iamge.width = 54;
            iamge.height = 54;
        }
        
    
    
    }
    public void Click() {
        if (IsCanClick) {
            CheckState();
            PropPanelManager.getInstance().ShowOperationPanel(this, index);
        
        }
    }
    /// <summary>
    /// Outside battle the prop needs UserByMain set to yes. In the chupai round it needs
    /// UserByBattel set to yes, and in any other round it cannot be used. Either way the slot stays
    /// clickable, so the panel still opens for a prop that cannot be used.
    /// </summary>
    public void CheckState() {
        if (data != null) {
           if(BattelManager.getInstance().GetRound()==BattelRound.NotBattel){
               if (data.UserByMain == "yes")
               {
                   CanUsed();
               }
               else {
                   NoUsed();
               }
            }
           else if (BattelManager.getInstance().GetRound() == BattelRound.chupai) {
               if (data.UserByBattel == "yes")
               {
                   CanUsed();
               }
               else
               {
                   NoUsed();
               }
            }
            else{
               NoUsed();
            }
        }
    
    
    }

    public bool GetIsCanUse() {
        return IsCanUse;
    }
    private void CanUsed()
    {
        IsCanUse = true;
        IsCanClick = true;

    }
    private void NoUsed() {
        IsCanUse = false;
        IsCanClick = true;
    
    }
}
