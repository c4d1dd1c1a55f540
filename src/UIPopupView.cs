using UnityEngine;

/// <summary>
/// The layer the popups sit in: its camera, and the dark block behind the popup, whose click goes
/// to the popup shown.
/// </summary>
public class UIPopupView : MonoBehaviour
{
    public Camera PopupCamera;
    public UIWidget Block;

    public bool EnableCamera
    {
        set { PopupCamera.enabled = value; }
    }

    public float BlockAlpha
    {
        set { Block.alpha = value; }
    }

    public void OnClickBlock()
    {
        IPopup popup = PopupMgr.CurPopup;
        if (popup != null)
        {
            popup.ClickBlock();
        }
    }
}
