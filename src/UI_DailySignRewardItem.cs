/*
 * Shows a sign-in reward from its data, marks it once drawn, and keeps a glow effect, made on
 * demand by GetNewEffect, only while the reward is undrawn. A click on an undrawn reward passes
 * its id to the registered action; DrawSuccess then marks it drawn and refreshes.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// One day's sign-in reward. The object is named after the reward's id, which the controller
/// finds it by; a reward that may be drawn glows and draws on click.
/// </summary>
public class UI_DailySignRewardItem : MonoBehaviour
{
    public UI_GameItem Item;
    public GameObject DrawedMark;
    public Func<GameObject> GetNewEffect;
    private SignInRewardData m_Data;
    private Action<int> m_ClickAction;
    private GameObject m_Effect;

    public List<RewardItem> RewardItemList
    {
        get
        {
            // Builds a fresh one-entry list from the data on each read.
            return new List<RewardItem>() { new RewardItem() { type = m_Data.Type, value = m_Data.Value, count = m_Data.Count } };
        }
    }

    public void Show(SignInRewardData data)
    {
        m_Data = data;
        transform.name = data.Id.ToString();
        UIMemberActAward.ShowReward(Item, RewardItemList[0]);
        UpdateState();
        gameObject.SetActive(true);
    }

    private void UpdateState()
    {
        DrawedMark.SetActive(m_Data.State == ESignInRewardState.Drawed);
        bool canDraw = m_Data.State == ESignInRewardState.Undrawed;
        // The effect is made once and reused; none is made when GetNewEffect is unset or returns
        // null.
        if (canDraw && m_Effect == null && GetNewEffect != null)
        {
            m_Effect = GetNewEffect();
            if (m_Effect != null)
            {
                m_Effect.transform.parent = transform;
                GlobalFunc.ResetTransform(m_Effect.transform);
            }
        }
        if (m_Effect != null)
        {
            m_Effect.SetActive(canDraw);
            if (!canDraw)
            {
                // Once drawn, the effect is hidden and the reference dropped, so the inactive
                // object stays under this item.
                m_Effect = null;
            }
        }
    }

    public void RegisterClickAction(Action<int> clickAction)
    {
        m_ClickAction = clickAction;
    }

    public void OnClickItem()
    {
        // Without a registered action a click does nothing.
        if (m_Data != null && m_Data.State == ESignInRewardState.Undrawed && m_ClickAction != null)
        {
            m_ClickAction(m_Data.Id);
        }
    }

    public void GetRewardShow(Action onShown)
    {
        if (onShown != null)
        {
            onShown();
        }
    }

    public void DrawSuccess()
    {
        m_Data.State = ESignInRewardState.Drawed;
        UpdateState();
    }
}
