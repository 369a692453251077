/// <summary>
/// Pairs a monster Name and Rule text with an integer Value; Clone returns a shallow copy.
/// </summary>
public class MonsterItem
{
    public string Name
    {
        get;
        set;
    }
    public string Rule
    {
        get;
        set;
    }
    public int Value
    {
        get;
        set;
    }
    public MonsterItem()
    {
    }
    public MonsterItem Clone()
    {
        return (MonsterItem)MemberwiseClone();
    }
}
