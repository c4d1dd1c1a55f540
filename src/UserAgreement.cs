/*
 * Shows a single agreement panel that is loaded on first use; the confirm button runs the given
 * callback and hides the panel, and destroying the panel unloads its prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UserAgreement : MonoBehaviour
{
    static UserAgreement instance = null;
    System.Action onClose;
    public Scrollbar  bar;

    public static void Show(System.Action onFinish)
    {
        if (instance == null)
            instance = ResourceMgr.LoadAsset<UserAgreement>(AssetManage.AssetType.Prefab, "UserAgreementPanel");
        // Each Show replaces the previous callback, so only the latest one runs on confirm.
        instance.onClose = onFinish;
        instance.gameObject.SetActive(true);
    }
    void OnEnable()
    {
        if (bar)
        {
            // Resets the scrollbar to 1 each time the panel is enabled.
            bar.value=1.0f;
        }
        
    }
    void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "UserAgreementPanel");
    }

    public void OnSureClick()
    {
        if (onClose != null) onClose();
        this.gameObject.SetActive(false);
    }
}
