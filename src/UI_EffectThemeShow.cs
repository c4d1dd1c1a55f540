/*
 * Fills one theme cell with its icon, name, and owned/in-use markers, then shows the cell; any
 * unassigned widget is skipped.
 */
using UnityEngine;

public class UI_EffectThemeShow : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;

    public GameObject NotGet;
    public GameObject Used;

    /// <summary>
    /// Reads GetData, so Show must have run first.
    /// </summary>
    public int Id { get { return GetData.id; } }

    public bool IsGot { get; set; }
    public bool IsUsed { get; set; }

    public ItemData GetData { get; set; }

    /// <summary>
    /// 正式设置数据
    /// </summary>
    public void Show(ItemData themeData, bool isGot, bool isUsed)
    {
        GetData = themeData;
        IsGot = isGot;
        IsUsed = isUsed;

        if (Icon)
        {
            Icon.atlas = themeData.atlas;
            Icon.spriteName = themeData.icoName;
        }
        if (Name)
        {
            Name.text = themeData.name;
        }
        if (NotGet)
        {
            // The NotGet marker is visible only for themes not yet owned.
            NotGet.SetActive(!isGot);
        }
        if (Used)
        {
            Used.SetActive(isUsed);
        }


        gameObject.SetActive(true);
    }
}
