using UnityEngine;

/// <summary>
/// The guild screen of a player without a guild: tabs for the rank, the search and creating one.
/// </summary>
public class UISociatyDefaultView : MonoBehaviour
{
    public GameObject CreateButton;

    public void Show()
    {
        gameObject.SetActive(true);
        CreateButton.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideCreate()
    {
        CreateButton.SetActive(false);
    }

    public void OnClickRank()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.ClickDefaultRank);
    }

    public void OnClickSearch()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.ClickDefaultSearch);
    }

    public void OnClickCreate()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.ClickDefaultCreate);
    }

    public void OnClickQuit()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitDefault);
    }
}
