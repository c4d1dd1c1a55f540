/*
 * Holds the quest list last received from the server in one shared instance. A list response
 * replaces it through QuestData, while update notifications are merged by RefreshQuestInfo, which
 * then invokes the registered update callbacks.
 */
using Protocols;
using System;
using System.Collections.Generic;

public class QuestNetData
{
    private Action UpdateHandler;
    private QuestNetData()
    {

    }
    static private readonly QuestNetData m_Instance = new QuestNetData();

    public static QuestNetData Instance
    {
        get { return m_Instance; }
    }

    List<QuestInfo> m_QuestData = new List<QuestInfo>();

    public void RegUpdateAction( Action callBackAction )
    {
        UpdateHandler += callBackAction;
    }

    public void RemoveAction( Action callBackAction )
    {
        UpdateHandler -= callBackAction;
    }

    public List<QuestInfo> QuestData
    {
        get { return m_QuestData; }
        set { m_QuestData = value; }
    }

    public void RefreshQuestInfo(List<QuestInfo> infolist)
    {
        // Only State and Progress of entries already present are updated; unknown ids are skipped,
        // nothing is added, and callbacks fire even if nothing matched.
        for (int i = 0; i < infolist.Count; i++)
        {
            var info = infolist[i];
            var id = info.Id;
            var curInfo = QuestData.Find(m => m.Id == id);
            if (curInfo != null)
            {
                curInfo.State = info.State;
                curInfo.Progress = info.Progress;
            }
        }
        if (UpdateHandler != null)
        {
            UpdateHandler();
        }
    }

    public bool CheckQuestReached()
    {
        QuestInfo info = QuestData.Find(m => m.State == QuestState.Reach);
        if (info != null)
        {
            return true;
        }

        return false;
    }
}
