/*
 * Drives the startup scene. Awake sets up logging, shows the logo background and initializes
 * localization. Start then makes sure the loading manager prefab is loaded, waits LogoDisplayTime
 * and swaps to the start background. Only in the GameStart level does it load the main controller
 * prefab and start a patch check. That check answers through two callbacks: one that shows an
 * update tips prefab under this object, and one that destroys it and runs UpdateFinish.
 * UpdateFinish loads assets and then chains the user agreement, the offline notice and the
 * ThirdLogin scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// game start controller,show game logo,update asset
/// </summary>
public class GameStartController : MonoBehaviour
{
    /// <summary>
    /// game logo name
    /// </summary>
    public string GameLogoName = "GameLogo";
    /// <summary>
    /// logo display time
    /// </summary>
    public float LogoDisplayTime = 1.5f;
    /// <summary>
    /// Start bg
    /// </summary>
    public string StartBGName = "LogoVer02";

    public Font baseFont;

    public string GameMain = "GameMainController";
    public string LoadingName = "Tmp_LoadingManager";
    public string UpdateTipsName = "UpdateTips";

    private GameObject updateTips;

    void Awake()
    {
        // Logging is pointed at Log.txt in the config location before the first log call below.
        LogUtil.Log2File(GameFileUtil.GetFilePath(GameFileType.Config, "Log.txt", GameFileUseType.CreatePathWrite), false, true);
        Logger.Log("[Start] Run in GameStartController.Awake");

        //show logo
        BackgroundManager.Show(GameLogoName);

        //Init Multi-Language
        Localization.Init("Vietnamese");
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // The loading manager prefab is loaded only when no instance exists yet. Start waits for
        // that load because CheckUpdate later calls LoadingManager.Instance.
        if (null == LoadingManager.Instance)
        {
            //Load LoadingManager
            yield return StartCoroutine(ResourceMgr.LoadAssetAsync<GameObject>(ResourcesType.Prefabs, LoadingName, null));
        }

        // With the default of 1.5, the logo stays up at least 1.5 seconds after any
        // loading-manager load finishes.
        yield return new WaitForSeconds(LogoDisplayTime);        

        //change show bg
        BackgroundManager.Show(StartBGName);

        // In any other level the coroutine ends after switching the background, so no main
        // controller load or patch check happens.
        if (Application.loadedLevelName == "GameStart")
        {
            ResourceMgr.LoadAsset<GameObject>(ResourcesType.Prefabs, GameMain);

            //because un-check agreement not login, so check update
            CheckUpdate();
        }
    }

    private void CheckUpdate()
    {
        //data Asset Update
        LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);
        // The waiting indicator shown just above stays visible until one of the two callbacks
        // hides it.
        OtomePlatformLogic.CheckPatch(OnPatchCallback, OnUpdateEndCallback);
    }

    void OnPatchCallback(string rsp)
    {
        Logger.Log(string.Format("OnPatchCallback rsp is {0}"
            , rsp));

        // A null or empty response shows no tips, and the waiting indicator then stays up until
        // the end callback hides it.
        if (!string.IsNullOrEmpty(rsp))
        {
            StartCoroutine(ShowUpdateTips(rsp));
        }
        else
        {
            Logger.LogError("Invalid param rsp is null or Empty.");
        }
    }

    IEnumerator ShowUpdateTips(string patchSize)
    {
        // The load enumerator is stepped by hand, one MoveNext per frame. The callback hides the
        // waiting indicator before checking the loaded object, so it is hidden even when loading
        // fails.
        IEnumerator itor = ResourceMgr.LoadAssetAsync<GameObject>(ResourcesType.Prefabs, UpdateTipsName, (go) =>
        {
            LoadingManager.Instance.Hide(LoadingType.Waiting, false);
            if (null == go)
            {
                Logger.LogError("Can't load UpdateTips");
                return;
            }

            updateTips = go;
            // The tips object is parented under this controller and its transform is reset. It is
            // stored in updateTips so OnUpdateEndCallback can destroy it.
            go.transform.parent = transform;
            GlobalFunc.ResetTransform(go.transform);

            //get controller and fill data
            UIUpdateCtrl ctrl = go.GetComponent<UIUpdateCtrl>();
            ctrl.ShowUpdateTips(patchSize);
        });

        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    void OnUpdateEndCallback(string rsp)
    {
        LoadingManager.Instance.Hide(LoadingType.Waiting, true);

        Logger.Log("OnUpdateEndCallback Called");
        //已经更新完成
        if (null != updateTips)
        {
            // The object is deactivated before Destroy, then the tips prefab is unloaded by its
            // name.
            updateTips.SetActive(false);
            GameObject.Destroy(updateTips);
            //卸载更新时需要的资源
            ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, UpdateTipsName);
        }

        StartCoroutine(UpdateFinish());
    }

    private IEnumerator UpdateFinish()
    {
        //show wait logic
        LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);
        // A fixed one-second wait with the indicator shown comes first. After that, start assets
        // load fully before in-game assets begin.
        yield return new WaitForSeconds(1);

        //load assets after update 
        yield return StartCoroutine(GameAssetInit.TryLoadStartAssets());
        yield return StartCoroutine(GameAssetInit.LoadInGameAssets());

        LoadingManager.Instance.Hide(LoadingType.Waiting, false);

        ShowUserAgreement();
    }

    private void ShowUserAgreement()
    {
        //Privacy policy
        if (IsFirstEnter())
        {
            // On first entry the offline notice appears only through the agreement's callback.
            // Otherwise it follows directly.
            UserAgreement.Show(ShowOffLineNotice);
        }
        else
        {
            ShowOffLineNotice();
        }     
    }

    private void ShowOffLineNotice()
    {
        if (IsFirstEnter())
        {
            // The first-entry state is changed only once the agreement step has been passed.
            ServerConfig.ChangeFirstState();
        }

        OtomePlatformLogic.SubmitUmengEvent("lxggqq");

        // Everything after the notice runs when it is closed: the font fix, the anti-addiction
        // tips, the ThirdLogin scene switch and the debug util creation.
        TipsManager.Instance.ShowNoticeTips(() =>
        {
            OtomePlatformLogic.SubmitUmengEvent("lxggxy");

            //字库修复
            FixBrokenWord();
            //反沉迷提示界面继续显示
            BackgroundManager.ShowAntiAdditionTips(true);
            SceneManager.Instance.ShowScene(GameScene.ThirdLogin, LoadingType.Waiting, new object[0]);

            DebugUtilsManager.CreateDebugUtil();
        });
    }

    private bool IsFirstEnter()
    {
        // First entry is true only when the stored value is exactly the string "1".
        return ServerConfig.FirstEnteer.Equals("1");
    }

    public void OnResourceCleanClick()
    {
        PCommonLogic.OnResourceCleanClick();
    }

    /// <summary>
    /// 修复联禁字符
    /// </summary>
    public void FixBrokenWord()
    {
        string path = null;
        if (path == null)
        {
            // When present, the text in FontInfo/Chinese is the character list requested from
            // baseFont, so those glyphs are placed in its texture.
            TextAsset asset = Resources.Load("FontInfo/Chinese") as TextAsset;
            if (asset != null)
            {
                path = asset.ToString();
            }
        }
        if (baseFont != null)
        {
            baseFont.RequestCharactersInTexture(path);
            Texture texture = baseFont.material.mainTexture;
        }
    }
}
