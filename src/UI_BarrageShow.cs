/*
 * Holds the part and passage being shown and, once playing has started, loads that passage's
 * stored comments as labels; new ones arrive through InsertNewBarrageItem. AddItem cycles labels
 * through RowCount rows at StartX, and Update moves each left by Speed per second, destroying it
 * past EndX, and pauses while IsOpenSendBarrage is set.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Flies the players' comments on the current passage across the screen from right to left,
/// one row after another.
/// </summary>
public class UI_BarrageShow : MonoBehaviour
{
    public UILabel ItemPrefab;
    public Transform ItemRoot;
    public float Speed = 200f;
    public float StartX = 700f;
    public float EndX = -700f;
    public float TopY = 250f;
    public float RowHeight = 50f;
    public int RowCount = 4;
    public int[] FontSizes = new int[] { 24, 30, 36 };

    private List<UILabel> m_Items = new List<UILabel>();
    private bool m_IsPlaying;
    private bool m_IsOn = true;
    private int m_NextRow;
    private int m_PartId;
    private int m_PassageId;

    /// <summary>
    /// While the player types a comment the flying ones stop.
    /// </summary>
    public bool IsOpenSendBarrage { get; set; }

    public void SetScenarioInfo(int partId, int passageId)
    {
        m_PartId = partId;
        m_PassageId = passageId;
        if (!m_IsPlaying)
        {
            return;
        }
        // Part id fills the high 16 bits and passage id the low ones: part 3, passage 5 gives
        // 0x30005.
        uint key = (uint)(partId << 16) | (uint)passageId;
        foreach (SubtitleInfo info in GlobalNetworkDB.Instance.GetSubtitleDatasByPassage(key))
        {
            AddItem(info);
        }
    }

    public void StartPlayBarrage()
    {
        // Replays the stored position, so the passage recorded before playing began gets its
        // comments now.
        m_IsPlaying = true;
        SetScenarioInfo(m_PartId, m_PassageId);
    }

    public void SwitchBarrage(bool isOn)
    {
        m_IsOn = isOn;
        ItemRoot.gameObject.SetActive(isOn);
    }

    public void InsertNewBarrageItem(SubtitleInfo info)
    {
        AddItem(info);
    }

    private void AddItem(SubtitleInfo info)
    {
        // While switched off, new comments are dropped rather than queued; labels already flying
        // keep moving under the hidden root.
        if (!m_IsOn || string.IsNullOrEmpty(info.Subtitle))
        {
            return;
        }
        UILabel item = Instantiate(ItemPrefab);
        item.transform.parent = ItemRoot;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(StartX, TopY - RowHeight * m_NextRow, 0);
        // With TopY 250, RowHeight 50 and four rows, labels go to y 250, 200, 150, 100, then back
        // to 250.
        m_NextRow = (m_NextRow + 1) % RowCount;
        item.text = info.Subtitle;
        item.color = GetColor(info.Color);
        // The font size enum is used as an index, clamped so an out-of-range value takes the first
        // or last size.
        item.fontSize = FontSizes[Mathf.Clamp((int)info.FontSize, 0, FontSizes.Length - 1)];
        item.gameObject.SetActive(true);
        m_Items.Add(item);
    }

    private Color GetColor(SubtitleColor color)
    {
        switch (color)
        {
            case SubtitleColor.green: return new Color(0.2f, 0.8f, 0.2f);
            case SubtitleColor.blue: return new Color(0.2f, 0.5f, 1f);
            case SubtitleColor.yellow: return new Color(1f, 0.9f, 0.2f);
            case SubtitleColor.red: return Color.red;
            case SubtitleColor.purple: return new Color(0.6f, 0.3f, 0.9f);
            case SubtitleColor.black: return Color.black;
            case SubtitleColor.pink: return new Color(1f, 0.5f, 0.7f);
            case SubtitleColor.orange: return new Color(1f, 0.6f, 0.1f);
        }
        return Color.white;
    }

    void Update()
    {
        if (IsOpenSendBarrage)
        {
            return;
        }
        // Walking backwards lets RemoveAt run without skipping the next label; at speed 200 a
        // label crosses from 700 to -700 in seven seconds.
        for (int i = m_Items.Count - 1; i >= 0; --i)
        {
            UILabel item = m_Items[i];
            Vector3 pos = item.transform.localPosition;
            pos.x -= Speed * Time.deltaTime;
            item.transform.localPosition = pos;
            if (pos.x < EndX)
            {
                m_Items.RemoveAt(i);
                Destroy(item.gameObject);
            }
        }
    }
}
