/*
 * Holds the shared widgets of the friend screen: the friend count, a VIP limit hint, a display
 * stand with the friend's name, and an info panel. Its buttons either broadcast friend messages or
 * return to the hall scene.
 */
using UnityEngine;
using Protocols;

public class UIFriendCommonView : MonoBehaviour
{
    [SerializeField]
    private UILabel friendsNum=null;
    [SerializeField]
    private UILabel vipExt = null; 
    [SerializeField]
    private GameObject displayStand;
    [SerializeField]
    private UILabel friendName;
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private GameObject friendInfoView;


    /// <summary>
    /// A negative current count is shown as 0. For example, (-2, 50) shows "0/50"; maxNum is shown
    /// as given.
    /// </summary>
    public void SetFriendsNum(int curNum, int maxNum)
    {
        if (curNum < 0)
        {
            curNum = 0;
        }
        friendsNum.SetText(string.Format("{0}/{1}", curNum, maxNum));
    }

    /// <summary>
    /// With the VIP module shielded the hint is always hidden. Otherwise the FriendLimitTips text
    /// is filled with the level and the increase, and shown only when nextVipLevel is above 0, so
    /// the default arguments hide it.
    /// </summary>
    public void SetVipExpandInfo(int nextVipLevel = 0,int augmentel = 0)
    {         
        if (SystemShield.CheckMoudleIsShield(GameMoudle.Vip))
        {
            vipExt.gameObject.SetActive(false);
        }
        else
        {
            vipExt.SetText(string.Format(GameConstDB.Instance.GetConstByKey("FriendLimitTips"), nextVipLevel, augmentel));
            vipExt.gameObject.SetActive(nextVipLevel>0);
        }
    }

    public void ShowFriendInfo(bool isShow)
    {
        if (isShow)
        {
            // Runs at most once. The viewport point is read from the UI camera before reparenting,
            // then MatchUi places the stand under the background camera at that point. Setting
            // layer 16 marks it as done for later calls.
            if (displayStand.layer != 16)
            {
                Vector2 localViewPoint = uiCamera.WorldToViewportPoint(displayStand.transform.position);
                displayStand.transform.parent = BackgroundManager.BackgroundCamera.transform;
                displayStand.layer = 16;
                SpaceTransform.MatchUi(BackgroundManager.BackgroundCamera, displayStand.transform, localViewPoint);
            }
        }


        // The name label is optional; a null reference only skips its toggling.
        displayStand.SetActive(isShow);

        if (null != friendName)
        {
            friendName.gameObject.SetActive(isShow);
        }
       
    }

    public void SetFriendName(string name)
    {
        friendName.SetText(name);
    }

    public void ShowFriendInfoView(bool isShow)
    {
        friendInfoView.SetActive(isShow);
    }

    /// <summary>
    /// Hides the stand and name, then destroys the stand object.
    /// </summary>
    public void ClearView()
    {
        ShowFriendInfo(false);
        Destroy(displayStand);
    }

    public void OnClickExit()
    {
        SceneManager.Instance.ShowScene(GameScene.Hall);
    }

    public void OnClickCollocation()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickShowCollocation);
    }

    public void OnClickDrawStamina()
    {
        Messenger<MsgFriends>.Broadcast(MsgFriends.ClickDrawStamina);
    }
}
