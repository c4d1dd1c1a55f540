/*
 * Keeps the send count within the lower of MaxSelectedCount and the count held, re-clamping
 * whenever either limit or the buttons change it.
 */
using UnityEngine;

/// <summary>
/// Confirms how many of one item to send: the count runs from 1 up to MaxSelectedCount and the
/// number held.
/// </summary>
public class UI_GameItemConfirm : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel NameLabel;
    public UILabel HoldLabel;
    public UILabel CountLabel;
    private int m_MaxSelectedCount;
    private int m_HoldCount;

    public int SendCount { get; private set; }

    public int MaxSelectedCount
    {
        set
        {
            // Order doesn't matter: InitItem before the limit yields 0, and setting the limit then
            // clamps that 0 up to 1.
            m_MaxSelectedCount = value;
            SetCount(SendCount);
        }
    }

    public void ResetItemAtals(UIAtlas atlas)
    {
        if (atlas != null)
        {
            IconSprite.atlas = atlas;
        }
    }

    public void InitItem(string itemName, string iconName, int holdCount)
    {
        NameLabel.text = itemName;
        IconSprite.spriteName = iconName;
        m_HoldCount = holdCount;
        HoldLabel.text = holdCount.ToString();
        SetCount(1);
    }

    private void SetCount(int count)
    {
        int max = Mathf.Min(m_MaxSelectedCount, m_HoldCount);
        // When that limit is zero or less the count is 0; otherwise it runs 1 to the limit, e.g.
        // limit 5 and 3 held gives 1 to 3.
        SendCount = Mathf.Clamp(count, max > 0 ? 1 : 0, Mathf.Max(max, 0));
        CountLabel.text = SendCount.ToString();
    }

    public void OnClickAdd()
    {
        SetCount(SendCount + 1);
    }

    public void OnClickSubtract()
    {
        SetCount(SendCount - 1);
    }
}
