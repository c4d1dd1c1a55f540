/// <summary>
/// The number pad of the buy count; a count entered or preset never goes above MaxBuyNum.
/// </summary>
public class UI_NumKeyboard
{
    public const int MaxBuyNum = 99;
}
