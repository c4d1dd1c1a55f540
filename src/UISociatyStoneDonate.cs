/*
 * The stone donation panel and the building's donation record, used by the building views that
 * hold it. ShowDonate reads the step from SociatyBaseDB and the stones held from the main actor.
 * The count moves in whole steps, from one step up to the largest multiple of the step held.
 * Confirm passes the count to ConfirmAction.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Donating temple stones to a guild building, a DonateStoneBase at a time up to what the player
/// holds, and the building's donation history.
/// </summary>
public class UISociatyStoneDonate : MonoBehaviour
{
    public GameObject DonatePanel;
    public UILabel CountLabel;
    public UILabel OwnLabel;
    public GameObject RecordPanel;
    public UILabel RecordPrefab;
    public UIGrid RecordGrid;
    public Action<int> ConfirmAction;
    private List<UILabel> m_RecordRows = new List<UILabel>();
    private int m_Step;
    private int m_Own;
    private int m_Count;

    public void ShowDonate()
    {
        // A step of zero or below in the table is treated as 1. This also keeps the division in
        // SetCount from dividing by zero.
        m_Step = Mathf.Max(1, DatabaseMgr.GetGameDB<SociatyBaseDB>().DonateStoneBase);
        m_Own = GameMainController.Instance.MainActorAttr.GuildStone;
        OwnLabel.text = m_Own.ToString();
        SetCount(m_Step);
        DonatePanel.SetActive(true);
    }

    private void SetCount(int count)
    {
        // The top is the stones held rounded down to a whole step, but never below one step. With
        // a step of 10 and 37 held, counts run 10, 20, 30; with 4 held, the count stays at 10.
        m_Count = Mathf.Clamp(count, m_Step, Mathf.Max(m_Step, m_Own / m_Step * m_Step));
        CountLabel.text = m_Count.ToString();
    }

    public void OnClickAdd()
    {
        SetCount(m_Count + m_Step);
    }

    public void OnClickSubtract()
    {
        SetCount(m_Count - m_Step);
    }

    public void OnClickConfirm()
    {
        // The panel closes before the action runs.
        DonatePanel.SetActive(false);
        if (ConfirmAction != null)
        {
            ConfirmAction(m_Count);
        }
    }

    public void OnClickCancel()
    {
        DonatePanel.SetActive(false);
    }

    public void ShowRecord(List<BuildingRecord> records)
    {
        RecordPanel.SetActive(true);
        List<string> texts = new List<string>();
        foreach (BuildingRecord record in records)
        {
            // Row text is the time, the donor's name and the stones.
            texts.Add(string.Format("{0:MM-dd HH:mm} {1} {2}", record.t, record.name, record.stone));
        }
        UILabelRows.Show(RecordPrefab, RecordGrid, m_RecordRows, texts, null);
    }

    public void OnClickCloseRecord()
    {
        RecordPanel.SetActive(false);
    }
}
