/*
 * Hero is the player-side BasicAttribute: Start sets its animation mode from donghuatype, pressing
 * it shows its buffs, and GoToBattel builds its left-side bars.
 */
using UnityEngine;

public class Hero : BasicAttribute
{

    public int donghuatype;
    public CapsuleCollider collider;


    #region 战斗前期

    void Start()
    {
        Initialization(donghuatype);
     
      
    }

    private void OnMouseDown()
    {
        PanelManager.getInstance().Showbuffgrid(GetXueTiaoLocation().x+200, GetBuffList());
    }
    private void OnMouseUp()
    {
        PanelManager.getInstance().Hidebuffgrid();
    }

 
    public void GoToBattel(int now, int max)
    {
        XuetiaoInit(now, max, true);
        BuffGridInit(true);
        this.transform.rotation = Quaternion.Euler(0, -45, 0);
    }
    #endregion

    /// <summary>
    /// ToMain and ToBattel shift the collider centre on y, to -0.6 and 1.2.
    /// </summary>
    public void ToMain()
    {
        collider.center = new Vector3(0, -0.6f, 0);
    }


    public void ToBattel()
    {
        collider.center = new Vector3(0, 1.2f, 0);
    }
  
}
