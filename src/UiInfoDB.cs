/*
 * Looks up a reward type's token row and gives its icon or display icon, or an empty string when
 * no row has that type.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// UI looks of the reward tokens (gold, diamonds...): name, small icon and display icon.
/// </summary>
public class UiInfoDB : SingletonVirtualDataBase<UiInfoDB>
{
    [DbField(DbFieldType.List)]
    public List<TokenIcon> TokenIcons = new List<TokenIcon>();

    public TokenIcon GetTokenInfo(RewardType type)
    {
        // Find returns the first row of the type, so a later row with the same type is never used.
        return TokenIcons.Find(m => m.type == type);
    }

    public string GetTokenIcon(RewardType type)
    {
        TokenIcon icon = GetTokenInfo(type);
        return icon != null ? icon.Icon : string.Empty;
    }

    public string GetTokenDisPlayIcon(RewardType type)
    {
        TokenIcon icon = GetTokenInfo(type);
        return icon != null ? icon.DisplayIcon : string.Empty;
    }
}

/// <summary>
/// One row per reward type, filled from the database list.
/// </summary>
[Serializable]
public class TokenIcon
{
    public RewardType type;
    public string TokenName;
    public string Icon;
    public string DisplayIcon;
}
