using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The share popup: captures the screen and hands it to the platform's share for the chosen
/// target; a click outside closes it and brings the hidden module parts back.
/// </summary>
public class SharePopupView : MonoBehaviour, IPopup
{
    public const string Name = "SharePopup";
    public string ShareContent;
    private BetterList<Action<string>> onHide = new BetterList<Action<string>>();

    public BetterList<Action<string>> OnHide
    {
        get { return onHide; }
    }

    public string PopupName
    {
        get { return Name; }
    }

    public Transform Trans
    {
        get { return transform; }
    }

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        CtrlLocator.Share.HideView();
        for (int i = 0; i < onHide.size; ++i)
        {
            onHide[i](Name);
        }
    }

    public void ClickBlock()
    {
        PopupMgr.HidePopup(Name, false);
    }

    public void OnClickQzone() { StartCoroutine(Share(ShareTarget.Qzone)); }
    public void OnClickWeibo() { StartCoroutine(Share(ShareTarget.Weibo)); }
    public void OnClickMoments() { StartCoroutine(Share(ShareTarget.Moments)); }

    /// <summary>
    /// The screenshot is written at the end of the frame, so the share goes out a frame later.
    /// </summary>
    private IEnumerator Share(ShareTarget target)
    {
        string path = Application.persistentDataPath + "/share.png";
        Capture.Execute(path);
        yield return new WaitForEndOfFrame();
        yield return null;
        PShareLogic.Share2Blog(path, ShareContent, target);
    }
}
