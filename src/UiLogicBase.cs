/*
 * Base for scene logic behaviours. Start registers network handlers; when the scene manager's
 * current scene is not this logic's scene, it also loads the scene's bundles, runs InitAsync and
 * then InitSync with the scene manager's transmitted data, and hides the loading screen.
 * Subclasses supply CurLogicScene and override the init and finalize hooks. IsStartFinished is
 * false while Start runs and becomes true only when Start reaches its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public abstract class UiLogicBase : NetworkBehaviour, IModuleInOutCtrl
{
    protected abstract GameScene CurLogicScene { get; }

    /// <summary>
    /// When false, Start leaves the loading screen shown after init.
    /// </summary>
    protected bool m_CanHideLoading = true;
    //是否能结束Loading的时候马上隐藏Loading界面
    protected bool m_IsDelayHideLoading = true;
    public bool CanHideLoading
    {
        get { return m_CanHideLoading; }
        set { m_CanHideLoading = value; }
    }

    public bool IsDelayHideLoading
    {
        get { return m_IsDelayHideLoading; }
        set { m_IsDelayHideLoading = value; }
    }

    /// <summary>
    /// Stays false if Start stops early because LoadingManager.Instance is null when hiding.
    /// </summary>
    protected bool IsStartFinished { get; private set; }

    protected virtual void RegNetworkHandlers() { }

    public virtual void InitSync(object[] args) { }

    public virtual IEnumerator InitAsync(object[] args)
    {
        yield break;
    }

    public virtual IEnumerator FinilizeAsync()
    {
        yield break;
    }

    public virtual void FinilizeSync()
    {

    }

    public virtual void SaveSystemInfo(bool isRestore = false)
    {
    }

    /// <summary>
    /// Loads each bundle listed for CurLogicScene one after another, stepping each load's
    /// enumerator by hand and yielding a frame per step.
    /// </summary>
    private IEnumerator LoadAssetBundles()
    {
        if (null == SceneDB.Instance)
        {
            Logger.LogError("SceneDB.Instance is null.");
            yield break;
        }
        List<SAssetBundle> bundles = SceneDB.Instance.GetSceneBundles(CurLogicScene);
        if (null != bundles)
        {
            IEnumerator itor = null;
            foreach (SAssetBundle bundle in bundles)
            {
                itor = ResourceMgr.LoadAssetAsync<UnityEngine.Object>(bundle.ResType, bundle.ResName,null);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    private IEnumerator Start()
    {
        IsStartFinished = false;
        RegNetworkHandlers();

        // When the current scene already equals this logic's scene, loading and init are skipped
        // and only the handlers are registered.
        if (SceneManager.CurScene != CurLogicScene)
        {
            Logger.LogWarning("Do init in Start");
            if (null != LoadingManager.Instance)
            {
                // Progress is set to 0.9 before bundle loading and to 1.0 after it, before init
                // runs.
                LoadingManager.Instance.LoadingPercent = 0.9f;
            }

            IEnumerator itor = LoadAssetBundles();
            while (itor.MoveNext())
            {
                Logger.Log("Update Loading");
                yield return null;
            }

            object[] initDatas = null;
            if (null != SceneManager.Instance)
            {
                initDatas = SceneManager.Instance.TransmitDatas;
            }
            else
            {
                Logger.LogError("SceneManager.Instance is null.");
            }

            if (null != LoadingManager.Instance)
            {
                LoadingManager.Instance.LoadingPercent = 1.0f;
            }

            // InitAsync is stepped to completion before InitSync, so the sync step sees whatever
            // the async step set up.
            itor = InitAsync(initDatas);
            while (itor.MoveNext())
            {
                yield return null;
            }
            InitSync(initDatas);

            if (m_CanHideLoading)
            {
                if (null == LoadingManager.Instance)
                {
                    Logger.LogError("LoadingManager.Instance is null.");
                    yield break;
                }
                LoadingManager.Instance.Hide(LoadingType.General, m_IsDelayHideLoading);
            }
        }
        IsStartFinished = true;
    }
}
