using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's event panel: the city, the encounters (机缘) and the self-made technique builder.
/// </summary>
public class MainEventPanel : MonoBehaviour
{
    private static MainEventPanel instance;

    public static MainEventPanel getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public GameObject CityPanel;     //城市面板
    public GameObject JiYuanPanel;   //机缘面板
    private bool isincity = false;   //是否在城市中

    public bool IsInCity()
    {
        return isincity;
    }

    /// <summary>
    /// 进入城市
    /// </summary>
    public void ShowCityEventPanel()
    {
        isincity = true;
        CityPanel.SetActive(true);
    }

    /// <summary>
    /// 离开城市和机缘，回到大地图
    /// </summary>
    public void ToMain()
    {
        isincity = false;
        CityPanel.SetActive(false);
        JiYuanPanel.SetActive(false);
        MoveManager.getInstance().ToMove();
    }

    public void HideGuaiwu()
    {
    }

    public void ShowJiYuan(Item item)
    {
    }

    public void FinishBack_Big()
    {
    }

    public void gongfapanelShow(string quality)
    {
    }

    public void InitStep(int step, string name)
    {
    }

    public void AddEnergy(float cost, bool isUpgrade)
    {
    }

    public void SetCardQuFaType(string type, int a, int b)
    {
    }

    public void SetZhuTi_1(string type, int a, int b)
    {
    }

    public void SetZhuTi_2(string type, int a, int b)
    {
    }

    public void Show_XiaoTiShi()
    {
    }

    public void Hide_XiaoTiShi()
    {
    }
}
