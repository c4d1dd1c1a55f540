/// <summary>
/// Game-wide enumerations covering levels, loading screens, models, movement, social ranks, item
/// sources, styles, tips and sounds. Every one uses the default int base, none is marked Flags, and
/// most start at 0, so an unset field holds the first member listed.
/// </summary>
public enum LevelCategory
{
    Main = 0,
    Leaf = 1,
    Finish = 2,
    Before = 3,
}

public enum LoadingPos
{
    General = 0,
    EnterGame = 1,
    Login = 2,
}

public enum LoadingType
{
    None = 0,
    General = 1,
    Waiting = 2,
    Scenario = 3,
    ScenarioInternal = 4,
}

public enum ManufactureType
{
    Benison = 0,
    Evolution = 1,
    Coloration = 2,
    Manufacture = 3,
}

public enum ModelDisplayMode
{
    None = 0,
    Float = 1,
    Rotate = 2,
    PinpongRotate = 3,
}

public enum ModelResType
{
    None = 0,
    Bones = 1,
    Skin = 2,
    Model = 3,
    Texture = 4,
    /// <summary>
    /// Body is an alias that shares the value 2 with Skin. Formatting the value 2 as text may give
    /// either name, and a switch that lists both labels fails to compile as a duplicate case.
    /// </summary>
    Body = Skin,
}

public enum MoveStyle
{
    Walk = 0,
    Run = 1,
    Translate = 2,
}

public enum NetDataType
{
    PKRank = 0,
    BoyFriend = 1,
    Package = 2,
    Match = 3,
}

public enum PKState
{
    Main = 0,
    Grade = 1,
}

public enum ParmType
{
    String = 0,
    Float = 1,
    Bool = 2,
    Vector3 = 3,
    Int = 4,
}

public enum PlayerEquipMode
{
    Free = 0,
    Scenario = 1,
    Match = 2,
}

/// <summary>
/// Kick is 0, so a field of this type that was never assigned reads as Kick rather than as no
/// change.
/// </summary>
public enum PositionAdjust
{
    Kick = 0,
    Demote2Member = 1,
    Promote2Elite = 2,
    Demote2Elite = 3,
    Promote2VP = 4,
    TransferMaster = 5,
}

public enum ResourcesType
{
    None = 0,
    Scene = 1,
    Prefabs = 2,
    Texture = 3,
    Effect = 4,
    ChangeClothEffect = 5,
    ExtraModel = 6,
    Exprossion = 7,
    BGM = 8,
    Voice = 9,
    Sound = 10,
}

public enum RoleType
{
    Assemble = 0,
    Entirety = 1,
    ClothesDisplay = 2,
}

/// <summary>
/// None is 0, so the default value places no character at all.
/// </summary>
public enum ScenarioCharac2DPos
{
    None = 0,
    Left = 1,
    Right = 2,
    LeftPet = 3,
    RightPet = 4,
}

public enum SexType
{
    Male = 0,
    Female = 1,
    Other = 2,
}

public enum ShowActivityType
{
    Entrance = 0,
    Button = 1,
    Push = 2,
}

/// <summary>
/// No member has the value 0, so default(SkillType) is an unnamed value and Enum.IsDefined reports
/// false for it.
/// </summary>
public enum SkillType
{
    buff = 1,
    Immediately = 2,
}

public enum SlabType
{
    Left = 0,
    Double = 1,
    Center = 2,
    Hide = 3,
}

public enum SoundEffect
{
    None = 0,
    Click1 = 1,
    Click2 = 2,
    Click3 = 3,
    Click4 = 4,
    Click5 = 5,
    Click6 = 6,
    BoyClick = 7,
    DressClick = 8,
}

/// <summary>
/// The values are sparse: 2, 3, 5 and other gaps have no name. Casting a gap number such as 2 to
/// this type succeeds without error and gives an unnamed value, and each member keeps its explicit
/// number even if the list is reordered.
/// </summary>
public enum SourcePath
{
    None = 0,
    Activety = 1,
    Mall = 4,
    Match = 7,
    Map = 8,
    BoyFriend = 10,
    TreasureBox = 15,
    SelectionCompetition = 16,
    MatchMall = 18,
    Evolution = 19,
    ClothManufacture = 20,
    ClothColouration = 21,
    LevelProgress = 22,
    SevenDayLogin = 23,
    DailySign = 24,
    OneYuanBuy = 25,
    FirstRecharge = 26,
    AddRecharge = 27,
    VIPLevel = 28,
    VIPDay = 29,
    VIPWeek = 30,
    Achievement = 31,
    TreasureBoxMall = 32,
    Sociaty = 33,
}

/// <summary>
/// The four sides take 0–3 and the four corners take 4–7, so a value below 4 is a side.
/// </summary>
public enum StartDirection
{
    Top = 0,
    Bottom = 1,
    Left = 2,
    Right = 3,
    TopLeft = 4,
    TopRight = 5,
    BottomLeft = 6,
    BottomRight = 7,
}

public enum StyleColor
{
    Pink = 0,
    Cyan = 1,
    Yellow = 2,
    Green = 3,
    Blue = 4,
    Purple = 5,
}

/// <summary>
/// Props is 0 and is therefore the default, even though the other members are style names.
/// </summary>
public enum StyleType
{
    Props = 0,
    Gorgeous = 1,
    Simple = 2,
    Grace = 3,
    Vivacious = 4,
    Mature = 5,
    Cute = 6,
    Sexy = 7,
    Pure = 8,
    Cool = 9,
    Warm = 10,
}

public enum SuitState
{
    NotGet = 0,
    CanGet = 1,
    Got = 2,
}

public enum SystemWarnType
{
    None = 0,
    Level = 1,
}

public enum TagType
{
    Part = 0,
    Passage = 1,
}

/// <summary>
/// Internal, so unlike the public enums around it, this type is visible only inside its own
/// assembly.
/// </summary>
internal enum TaskType
{
    MonthCard = 0,
    VipDaysGift = 1,
}

public enum TipsType
{
    YesNo = 0,
    Sure = 1,
    Tips = 2,
}

public enum TopmostTipsType
{
    Alert = 0,
    Confirm = 1,
}

public enum TouchPart
{
    Head = 0,
    Chest = 1,
    Hand = 2,
}

public enum TreasureBoxPage
{
    MainPage = 0,
    ExchangePage = 1,
}

/// <summary>
/// Trigger1 to Trigger27 equal their own numbers. The touch values 28–30 follow TouchPart's order,
/// so 28 plus a TouchPart value gives the matching member: Chest is 1, and 28 + 1 = 29 is
/// TouchChest.
/// </summary>
public enum TriggerSound
{
    None = 0,
    Trigger1 = 1,
    Trigger2 = 2,
    Trigger3 = 3,
    Trigger4 = 4,
    Trigger5 = 5,
    Trigger6 = 6,
    Trigger7 = 7,
    Trigger8 = 8,
    Trigger9 = 9,
    Trigger10 = 10,
    Trigger11 = 11,
    Trigger12 = 12,
    Trigger13 = 13,
    Trigger14 = 14,
    Trigger15 = 15,
    Trigger16 = 16,
    Trigger17 = 17,
    Trigger18 = 18,
    Trigger19 = 19,
    Trigger20 = 20,
    Trigger21 = 21,
    Trigger22 = 22,
    Trigger23 = 23,
    Trigger24 = 24,
    Trigger25 = 25,
    Trigger26 = 26,
    Trigger27 = 27,
    TouchHead = 28,
    TouchChest = 29,
    TouchHand = 30,
}

public enum UIEffectType
{
    None = 0,
    Normal = 1,
    Main = 2,
}
