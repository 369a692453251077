/*
 * Shows a list of YuanShi in an NGUI grid: Awake loads the item prefab from Resources once,
 * ShowYuanShiPanel replaces the grid's children with one instance per entry, and
 * CheckIsEnough_Yuanshi asks each child to recheck itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class YuanShiPanelManager : MonoBehaviour {

    private GameObject yuanshiitem;
    public UIGrid grid;
    public GameObject YuanShiPanel;
    public UILabel PanelIntroduce;

    private static YuanShiPanelManager instance;

    public static YuanShiPanelManager getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        yuanshiitem = (GameObject)Resources.Load("Prefabs/UI/YuanShi", typeof(GameObject));
    }

    public void ShowYuanShiPanel(List<YuanShi> list, string str)
    {
        PanelIntroduce.text = str;
        ShowYuanShi(list);
        YuanShiPanel.SetActive(true);
    }

    public void HideYuanShiPanel()
    {
        YuanShiPanel.SetActive(false);
    }

    private void ShowYuanShi(List<YuanShi> list)
    {
        //删除孩子
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not drop during
            // this loop and every old child is reached.
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < list.Count;i++ )
        {
            GameObject item= Instantiate(yuanshiitem);
            item.transform.parent = grid.transform;
            // Setting transform.parent keeps world scale, so local scale is reset to 1 under the
            // grid.
            item.transform.localScale = new Vector3(1, 1, 1);
            item.GetComponent<YuanShiItem>().Init(list[i]);
        }
        // Makes the grid lay out its children again on its next update.
        grid.repositionNow = true;
    }

    public void CheckIsEnough_Yuanshi()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
           
            grid.transform.GetChild(i).gameObject.GetComponent<YuanShiItem>().CheckIsEnough();
        }
    }
}
