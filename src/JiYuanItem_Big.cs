/// <summary>
/// Holds one JiYuanProp reward set with image, model name and talk text; Clone is shallow, so
/// propitem stays shared with the copy.
/// </summary>
public class JiYuanItem_Big
{
    public JiYuanProp propitem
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
    public string talk
    {
        get;
        set;
    }
    public string overtalk
    {
        get;
        set;
    }
    public JiYuanItem_Big Clone()
    {
        return (JiYuanItem_Big)MemberwiseClone();
    }
}
