using UnityEngine;

/// <summary>
/// The member management frame: the guild's name, the stage where a chosen player's outfit
/// shows, and the list beside it.
/// </summary>
public class UISociatyManageView : MonoBehaviour
{
    public UILabel SociatyNameLabel;
    public UILabel PlayerNameLabel;
    public GameObject Stage;
    public GameObject ListView;

    public string SociatyName
    {
        set { SociatyNameLabel.text = value; }
    }

    public string PlayerName
    {
        set { PlayerNameLabel.text = value; }
    }

    public bool IsShowListView
    {
        set { ListView.SetActive(value); }
    }

    public void ShowStage(bool isShow)
    {
        Stage.SetActive(isShow);
    }

    public void OnClickCollocation()
    {
        Messenger<MsgSociaty>.Broadcast<bool>(MsgSociaty.ShowCollocation, true);
    }

    public void OnClickCloseCollocation()
    {
        Messenger<MsgSociaty>.Broadcast<bool>(MsgSociaty.ShowCollocation, false);
    }

    public void OnClickBack()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.QuitModule);
    }
}
