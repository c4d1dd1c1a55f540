/*
 * Shows one archive entry as its name plus a full-width colon. The value appears only if obtained;
 * otherwise the "Unknow" constant text is shown. The row is then activated.
 */
using UnityEngine;
using Protocols;

public class UI_ArchiveItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private UILabel m_ValLabel = null;

    public void InitArchive(string name, string val, bool isGot)
    {
        m_NameLabel.text = name + "：";
        m_ValLabel.text = isGot ? val : GameConstDB.Instance.GetConstByKey("Unknow");
        gameObject.SetActive(true);
    }
}
