/*
 * Drives the update prompt shown before downloading assets. It picks a random character texture
 * and shows an update message, with or without the patch size. It then lets the player confirm the
 * update once or quit. Loaded textures are recorded in assetCache so that destroying the component
 * unloads them.
 */
using System;

using UnityEngine;

public class UIUpdateCtrl : MonoBehaviour
{
    [SerializeField]
    private UILabel updateInfoLabel;

    [SerializeField]
    private string texNamePrefix = "StartBoy";

    [SerializeField]
    private int boyFriendCount = 3;

    [SerializeField]
    private UITexture boyFriendTex;

    private AssetNameCache assetCache = new AssetNameCache();

    private bool lockOperation;

    public void ShowUpdateTips(string patchSize)
    {
        // Random.Range with ints excludes the upper bound, so with boyFriendCount 3 the name ends
        // in 1 or 2, for example "StartBoy1".
        string texName = texNamePrefix + UnityEngine.Random.Range(1, boyFriendCount);

        boyFriendTex.mainTexture = ResourceMgr.LoadAsset<Texture>(ResourcesType.Texture, texName);
        // Each texture name is recorded so that OnDestroy can unload it.
        assetCache.Cache(AssetManage.AssetType.Texture, texName);

        boyFriendTex.MakePixelPerfect();

        // An empty patchSize gives the message without a size. Each branch falls back to built-in
        // text when GameConstDB has no instance.
        if (string.IsNullOrEmpty(patchSize))
        {
            if (null != GameConstDB.Instance)
            {
                updateInfoLabel.text = GameConstDB.Instance.GetConstByKey("IOSAssetUpdateTips");
            }
            else
            {
                updateInfoLabel.text = "等你很久了，有新的资源包，是否更新？建议在3G或WIFI网络环境下更新。";
            }
        }
        else if (null != GameConstDB.Instance)
        {
            updateInfoLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("AssetUpdateTips"), patchSize);
        }
        else
        {
            updateInfoLabel.text = string.Format("等你很久了，还有[FF004e]{0}[-]的资源需要更新，赶快更新了来找我吧！", patchSize);
        }
    }

    public void OnClickUpdate()
    {
        if (!lockOperation)
        {
            OtomePlatformLogic.ConfirmUpdate();
            // Locking after confirming blocks a repeated confirm and also disables cancel, until
            // the next OnEnable clears the lock.
            lockOperation = true;
        }
    }

    public void OnClickCancel()
    {
        if (!lockOperation)
        {
            // Cancelling the update quits the application.
            Application.Quit();
        }
    }

    private void OnEnable()
    {
        lockOperation = false;
    }

    private void OnDestroy()
    {
        assetCache.UnloadAll();
    }
}
