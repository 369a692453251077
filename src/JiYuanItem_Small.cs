/// <summary>
/// Carries one small encounter's data: a YuanShi, image and model name, dialogue strings, two
/// button texts, a buff, card or PropItem, integer type, needmoney and returntype fields, and a
/// monster code. Clone uses MemberwiseClone, so the copy gets its own integer fields but shares the
/// referenced yuanshi, buff, card and PropItem objects.
/// </summary>
public class JiYuanItem_Small
{
    public YuanShi yuanshi
    {
        get;
        set;
    }
    public string image
    {
        get;
        set;
    }
    public string modelname
    {
        get;
        set;
    }
    public string activetalk
    {
        get;
        set;
    }
    public string returntalk1
    {
        get;
        set;
    }
    public string returntalk2_1
    {
        get;
        set;
    }
    public string returntalk2_2
    {
        get;
        set;
    }
    public string btn1
    {
        get;
        set;
    }
    public string btn2
    {
        get;
        set;
    }
    public SceneBuff buff
    {
        get;
        set;
    }
    public BattelCard card
    {
        get;
        set;
    }
    public PropItemData PropItem
    {
        get;
        set;
    }
    public int type
    {
        get;
        set;
    }
    public int needmoney
    {
        get;
        set;
    }
    public int returntype
    {
        get;
        set;
    }
    public string monstercode
    {
        get;
        set;
    }
    public JiYuanItem_Small Clone()
    {
        return (JiYuanItem_Small)MemberwiseClone();
    }
}
