using UnityEngine;

/// <summary>
/// The guild's main page: its name and badge, the statement lines (level, exp, next-level members,
/// activity and donation figures, in the order SociatyCtrl gives them) and the buttons to the
/// guild's rooms.
/// </summary>
public class UISociatyView : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel IdLabel;
    public UISprite BadgeSprite;
    public UILabel[] StatementLabels;

    public void Show(SociatyNetInfo info, string[] statements)
    {
        gameObject.SetActive(true);
        NameLabel.text = info.RawInfo.name;
        IdLabel.text = info.ShowId.ToString();
        BadgeSprite.spriteName = info.BadgeName;
        for (int i = 0; i < StatementLabels.Length && i < statements.Length; ++i)
        {
            StatementLabels[i].text = statements[i];
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickQuit() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.Quit); }
    public void OnClickRank() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowRank); }
    public void OnClickManage() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowManage); }
    public void OnClickMsgBoard() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowMsgBoard); }
    public void OnClickCouncil() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowCouncil); }
    public void OnClickMall() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowMall); }
    public void OnClickMap() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowMap); }
    public void OnClickGoddess() { Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowGoddess); }
}
