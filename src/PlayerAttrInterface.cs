/*
 * GetAttr is the single read path: it fetches the raw object from the subclass through
 * GetAttrValue, returns it unchanged when it already has the requested type, and otherwise
 * converts it with Convert.ChangeType. Diamond is the only named property that also writes,
 * through SetAttr.
 */
using System;

/// <summary>
/// The role's attributes as the server names them ("Level", "Gold", "Diamond", ...; equipment
/// slots by ItemType name). A subclass stores the values; the named properties read them here,
/// converting whatever numeric type the server sent, and a missing attribute reads as 0 or null.
/// </summary>
public abstract class PlayerAttrInterface
{
    public abstract void SetAttr(string key, object value);

    protected abstract object GetAttrValue(string key);

    /// <summary>
    /// A failed conversion never throws to the caller: a long 7 read as int becomes 7, but a long
    /// above int.MaxValue (OverflowException) or the string "abc" (FormatException) is logged and
    /// read as 0.
    /// </summary>
    public T GetAttr<T>(string key)
    {
        object value = GetAttrValue(key);
        if (value == null)
        {
            return default(T);
        }
        // An exact type match skips Convert, so a boxed int read as int needs no conversion and
        // never reaches the catch.
        if (value is T)
        {
            return (T)value;
        }
        try
        {
            return (T)Convert.ChangeType(value, typeof(T));
        }
        catch (Exception)
        {
            Logger.LogWarning("[ATTR] {0} = {1} is not a {2}", key, value, typeof(T).Name);
            // default(T) here is 0 for the int properties and null for Name.
            return default(T);
        }
    }

    /// <summary>
    /// A stored number reads as its text here, since ChangeType turns, say, 5 into "5".
    /// </summary>
    public string Name { get { return GetAttr<string>("Name"); } }
    public int Level { get { return GetAttr<int>("Level"); } }
    public int Experience { get { return GetAttr<int>("Experience"); } }
    public int VIPGrade { get { return GetAttr<int>("VIPGrade"); } }
    public int VIPExp { get { return GetAttr<int>("VIPExp"); } }
    public int Skin { get { return GetAttr<int>("Skin"); } }
    public int SystemState { get { return GetAttr<int>("SystemState"); } }
    public int PassLevelId { get { return GetAttr<int>("PassLevelId"); } }
    public int Gold { get { return GetAttr<int>("Gold"); } }
    public int Diamond
    {
        get { return GetAttr<int>("Diamond"); }
        set { SetAttr("Diamond", value); }
    }
    public int Stamina { get { return GetAttr<int>("Stamina"); } }
    public int PkPoint { get { return GetAttr<int>("PkPoint"); } }
    public int TreasureBoxToken { get { return GetAttr<int>("TreasureBoxToken"); } }
    public int TreasureBoxTokenFragment { get { return GetAttr<int>("TreasureBoxTokenFragment"); } }
    public int TreasureCrown { get { return GetAttr<int>("TreasureCrown"); } }
    public int Guild { get { return GetAttr<int>("Guild"); } }
    public int GuildStone { get { return GetAttr<int>("GuildStone"); } }
    public int SunStone { get { return GetAttr<int>("SunStone"); } }
    public int MoonStone { get { return GetAttr<int>("MoonStone"); } }
    public int StarStone { get { return GetAttr<int>("StarStone"); } }
    public int ClothesCount { get { return GetAttr<int>("ClothesCount"); } }
    public int ChangeNameCount { get { return GetAttr<int>("ChangeNameCount"); } }
    public int GoldTradeTimes { get { return GetAttr<int>("GoldTradeTimes"); } }
    public int StaminaTradeTimes { get { return GetAttr<int>("StaminaTradeTimes"); } }
    public int GmUnlockMall { get { return GetAttr<int>("GmUnlockMall"); } }
}
