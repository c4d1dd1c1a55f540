using UnityEngine;

/// <summary>
/// This class exsits for each item in the UIEyesightGameCtrl LayoutGrid parent
/// </summary>
public class UIEyesightGameItemShow : MonoBehaviour
{
    //Item id
    int ItemID;
    [SerializeField]
    UISprite itemIcon;
    [SerializeField]
    EyesightGameCtrlVertical eyesightGameCtrlVertical;
    public void OnClickItem()
    {
        eyesightGameCtrlVertical.JudgeItem(ItemID);
    }

    public void Show(ItemData item,EyesightGameCtrlVertical gameCtr)
    {
        // A controller assigned in the inspector takes priority over the one passed in.
        if (eyesightGameCtrlVertical == null)
            eyesightGameCtrlVertical = gameCtr;
        itemIcon.atlas = item.atlas;
        itemIcon.spriteName = item.icoName;
        ItemID = item.id;
    }


    /// <summary>
    /// When in hint stage, prompt the correct answer, scale the picture.
    /// </summary>
    public void CheckHint(int id)
    {
        if (id == ItemID)
        {
            TweenScale ts = GetComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = Vector3.one * 0.8f;
            ts.style = UITweener.Style.PingPong;
            ts.duration = 0.3f;
            ts.Play();
        }

    }
}
