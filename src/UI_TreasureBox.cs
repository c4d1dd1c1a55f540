using UnityEngine;

/// <summary>
/// The treasure box screen's pages: the draw page with the heroine on her stand and the clover
/// counts, and the exchange page.
/// </summary>
public class UI_TreasureBox : MonoBehaviour
{
    public GameObject MainPage;
    public GameObject ExchangePage;
    public UI_TreBoxExCurency ExCurency;
    public Transform PlayerAnchor;
    private bool m_PlayerCreated;

    public void InitUI()
    {
        MainPage.SetActive(true);
        ExchangePage.SetActive(false);
        m_PlayerCreated = false;
    }

    public void InitTreasureBoxPageData()
    {
        UpdateLeafCounts();
        GameObject player = GameMainController.Instance.MainPlayer;
        if (player != null)
        {
            player.transform.position = PlayerAnchor.position;
            player.transform.rotation = PlayerAnchor.rotation;
            player.SetActive(true);
            m_PlayerCreated = true;
        }
    }

    /// <summary>
    /// The clover panel shows the role's clovers and fragments.
    /// </summary>
    public void UpdateLeafCounts()
    {
        PlayerAttribute attr = GameMainController.Instance.MainActorAttr;
        ExCurency.UpdataExChangeLeafPage(attr.TreasureBoxToken, attr.TreasureBoxTokenFragment);
    }

    public bool IsCreatedPlayerItem()
    {
        return m_PlayerCreated;
    }

    public void OnExchangeClick()
    {
        MainPage.SetActive(false);
        ExchangePage.SetActive(true);
    }

    /// <summary>
    /// Back from the exchange to the draw page, the heroine in her own clothes again.
    /// </summary>
    public void OnExchangeBackBtnClick()
    {
        ExchangePage.SetActive(false);
        MainPage.SetActive(true);
        TreasureBoxController.Instance.RevertToOriginClothes();
    }

    public void OnRelease()
    {
        m_PlayerCreated = false;
    }
}
