/*
 * Shows the guild's red packets and their draw history as label rows. The dictionary passed in
 * maps each packet to whether it has been drawn. Drawn rows turn grey and ignore clicks; the
 * others pass the packet id to DrawRedPackageHandler. The history button only calls
 * ShowHistoryHandler, and the records arrive later through ShowRedPackageHistoryView, which opens
 * that page.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild's red packets: the ones sent, which a click draws unless drawn already, and the
/// history of draws.
/// </summary>
public class UISociatyRedPackageView : MonoBehaviour
{
    public UILabel UnDrawCountLabel;
    public GameObject PackagePage;
    public GameObject HistoryPage;
    public UILabel PackagePrefab;
    public UIGrid PackageGrid;
    public UILabel RecordPrefab;
    public UIGrid RecordGrid;
    public Action<string> DrawRedPackageHandler;
    public Action ShowHistoryHandler;
    private List<UILabel> m_PackageRows = new List<UILabel>();
    private List<UILabel> m_RecordRows = new List<UILabel>();

    public void ShowRedPackageView(Dictionary<RedEnvelope, bool> envelopes)
    {
        gameObject.SetActive(true);
        PackagePage.SetActive(true);
        HistoryPage.SetActive(false);
        // Keys are stored in enumeration order, so a row index maps back to its packet.
        List<RedEnvelope> list = new List<RedEnvelope>();
        List<string> texts = new List<string>();
        foreach (KeyValuePair<RedEnvelope, bool> pair in envelopes)
        {
            list.Add(pair.Key);
            // Row text is the name, the diamonds, then remaining over total shares, so 3 of 10
            // left reads "3/10".
            texts.Add(string.Format("{0} {1} {2}/{3}", pair.Key.name, pair.Key.diamond, pair.Key.countRemain, pair.Key.count));
        }
        UILabelRows.Show(PackagePrefab, PackageGrid, m_PackageRows, texts, index =>
        {
            // Looks up the dictionary passed in at click time. Nothing is hidden or recoloured
            // here.
            if (!envelopes[list[index]] && DrawRedPackageHandler != null)
            {
                DrawRedPackageHandler(list[index].id);
            }
        });
        // Drawn packets show grey.
        for (int i = 0; i < list.Count; ++i)
        {
            m_PackageRows[i].color = envelopes[list[i]] ? Color.gray : Color.white;
        }
    }

    public void ShowRedPackageHistoryView(List<RedEnvelopeRecord> records)
    {
        // Leaves the packet page as it is; OnClickCloseHistory hides only the history page.
        HistoryPage.SetActive(true);
        List<string> texts = new List<string>();
        foreach (RedEnvelopeRecord record in records)
        {
            // Row text is the time, the drawer, an arrow, the sender and the diamonds.
            texts.Add(string.Format("{0:MM-dd HH:mm} {1} <- {2} {3}", record.t, record.drawName, record.sendName, record.diamond));
        }
        UILabelRows.Show(RecordPrefab, RecordGrid, m_RecordRows, texts, null);
    }

    public void UpdateRedPackageInfo(int unDrawCount)
    {
        UnDrawCountLabel.text = unDrawCount.ToString();
        // The count label is hidden at zero or below.
        UnDrawCountLabel.gameObject.SetActive(unDrawCount > 0);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickHistory()
    {
        if (ShowHistoryHandler != null)
        {
            ShowHistoryHandler();
        }
    }

    public void OnClickCloseHistory()
    {
        HistoryPage.SetActive(false);
    }
}
