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

    //是否在城镇中
    private bool isincity = false;

    public bool IsInCity()
    {
        return isincity;
    }

    //城镇面板
    public GameObject CityPanel;

    //进入城镇
    public void ShowCityEventPanel()
    {
        isincity = true;
        CityPanel.SetActive(true);
        MoveManager.getInstance().BanMove();
    }

    //离开城镇
    public void ToMain()
    {
        isincity = false;
        CityPanel.SetActive(false);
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
