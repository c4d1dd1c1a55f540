/*
 * Shows one date area in the map grid: its name, icon, story progress and lock-state decoration.
 * Clicks on areas that are not locked go to the handler given by the date map.
 */
using UnityEngine;
using System;
using Protocols;

public class UIItemDateArea : MonoBehaviour
{
    [SerializeField]
    GameObject[] lockStateInfo;

    [SerializeField]
    UILabel areaName;
    [SerializeField]
    UILabel progressLabel;
    [SerializeField]
    UISprite areaIcon;
    SDateAreaInfo areaInfo;

    Action<DateAreaInfo, EObjectLockState> onClickHandler;

    public static Color NormalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static Color ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);

    public void ShowAreaInfo(SDateAreaInfo info, Action<DateAreaInfo, EObjectLockState> clickHandler)
    {
        onClickHandler = clickHandler;
        areaInfo = info;
        areaName.text = info.StaticData.DateAreaName;
        if (info.LockState == EObjectLockState.Unlock)
        {
            // Progress text is written only for unlocked areas; in other states the label keeps
            // its previous text.
            progressLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("Percent"), info.StoryPersent);
        }
        areaIcon.spriteName = info.StaticData.IconName;
        areaIcon.MakePixelPerfect();
        // Areas that are not unlocked get a half-transparent black tint.
        areaIcon.color = (info.LockState == EObjectLockState.Unlock) ? NormalColor : ShadowColor;

        ShowInfoByState(info.LockState);
        gameObject.SetActive(true);
    }

    void ShowInfoByState(EObjectLockState state)
    {
        // lockStateInfo is indexed by the enum's integer value. Only the matching entry is
        // activated, null entries are skipped, and an out-of-range state changes nothing.
        int idx = (int)state;
        if (idx < lockStateInfo.Length && idx >= 0)
        {
            for (int i = lockStateInfo.Length - 1; i >= 0; --i)
            {
                if (null == lockStateInfo[i])
                    continue;

                lockStateInfo[i].SetActive(idx == i);
            }
        }
    }

    public void OnClickItem()
    {
        // Locked areas never reach the handler.
        if (areaInfo.LockState != EObjectLockState.Locked && null != onClickHandler)
            onClickHandler(areaInfo.StaticData, areaInfo.LockState);
    }
}
