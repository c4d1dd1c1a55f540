/*
 * Shows popups one at a time from a first-in, first-out queue of names, on top of a shared view
 * whose camera is on only while a popup is showing. EnqueuePopup loads or reuses a cached
 * instance, parents it under the view and queues its name, and ShowPopup starts the next queued
 * popup whenever none is current. Hiding takes two steps: Hide records a pending entry and asks
 * the popup to hide, and the popup's OnHide callback, OnHidden, later completes it, optionally
 * destroys the instance and moves the queue on. DestroyPopup and ClearAll tear instances down at
 * once and unload their prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupMgr
{
    public const string PopupMgrPrefab = "PopupView";

    #region Singleton
    /// <summary>
    /// The static initializer runs the private constructor, so the view prefab is loaded before any
    /// static member of this class is first used.
    /// </summary>
    static PopupMgr mgr = new PopupMgr();
    #endregion

    UIPopupView view = null;

    /// <summary>
    /// The popup now on screen; while it is set, ShowPopup does nothing, so queued popups wait.
    /// </summary>
    IPopup curPopup = null;
    public static IPopup CurPopup
    {
        get { return mgr == null ? null : mgr.curPopup; }
    }

    Dictionary<string, IPopup> popupDic = new Dictionary<string, IPopup>();
    Queue<string> popupQueue = new Queue<string>();

    /// <summary>
    /// Maps a popup name to whether it should be destroyed once its hide finishes; having an entry
    /// means a hide is still pending.
    /// </summary>
    Dictionary<string, bool> hideDic = new Dictionary<string, bool>(1);
    public static TCtrl EnqueuePopup<TCtrl>(string popupName) where TCtrl : MonoBehaviour, IPopup
    {
        IPopup popup = mgr.LoadPopup<TCtrl>(popupName);
        if (null != popup)
        {
            popup.Init();
            // Each call queues the name again, so enqueuing the same popup twice shows it twice in
            // a row.
            mgr.popupQueue.Enqueue(popupName);
        }
        mgr.ShowPopup();

        return popup as TCtrl;
    }

    public static void HidePopup(string popupName, bool isDestroy = false)
    {
        mgr.Hide(popupName, isDestroy);
    }

    public static void DestroyPopup(string popupName)
    {
        IPopup ctrl = null;
        if (mgr.popupDic.TryGetValue(popupName, out ctrl))
        {
            bool isCurPopup = false;
            if (null != ctrl)
            {
                isCurPopup = (ctrl == CurPopup);
                // The instance is detached from the view before Destroy, because Unity removes the
                // object only at the end of the frame.
                ctrl.Trans.parent = null;
                UnityEngine.Object.Destroy(ctrl.Trans.gameObject);
                ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, popupName);
            }
            mgr.popupDic.Remove(popupName);
            mgr.hideDic.Remove(popupName);
            // If the current popup is destroyed, OnHidden will never run for it, so the queue is
            // moved on here.
            if (isCurPopup)
            {
                mgr.curPopup = null;
                mgr.ShowPopup();
            }
        }
    }

    public static void ClearAll()
    {
        mgr.Clear();
    }

    public static void SetBlockAlpha(float alpha)
    {
        mgr.view.BlockAlpha = alpha;
    }

    void ShowPopup()
    {
        if (null != curPopup)
        {
            return;
        }
        if (0 == popupQueue.Count)
        {
            view.EnableCamera = false;
            return;
        }
        string popupName = popupQueue.Dequeue();
        // A name whose popup has been destroyed or removed since it was queued is skipped by
        // recursing. Each call dequeues one name, so the recursion stops once the queue is empty.
        if (popupDic.TryGetValue(popupName, out curPopup) && curPopup != null)
        {
            view.BlockAlpha = 1f;
            view.EnableCamera = true;
            curPopup.Show();
        }
        else
        {
            ShowPopup();
        }
    }

    void Hide(string popupName, bool isDestroy)
    {
        IPopup popup = null;
        if (string.IsNullOrEmpty(popupName) || !popupDic.TryGetValue(popupName, out popup))
        {
            return;
        }
        if (null != popup)
        {
            // A second Hide call while the first is still pending is ignored, and so is its
            // isDestroy flag.
            if (!hideDic.ContainsKey(popupName))
            {
                hideDic[popupName] = isDestroy;
                popup.Hide();
            }
        }
        else if (curPopup != null)
        {
            ShowPopup();
        }
    }

    void Clear()
    {
        curPopup = null;
        popupQueue.Clear();
        hideDic.Clear();

        foreach (var kv in popupDic)
        {
            kv.Value.Trans.parent = null;
            UnityEngine.Object.Destroy(kv.Value.Trans.gameObject);
            ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, kv.Key);
        }
        popupDic.Clear();

        view.EnableCamera = false;
    }

    void OnHidden(string popupName)
    {
        if (string.IsNullOrEmpty(popupName))
        {
            return;
        }
        bool isDestroy;
        // Hides that did not start through Hide, or that were already handled, are ignored.
        if (!hideDic.TryGetValue(popupName, out isDestroy))
        {
            return;
        }
        else
        {
            hideDic.Remove(popupName);
        }
        IPopup popup = null;
        if (popupDic.TryGetValue(popupName, out popup))
        {
            if (isDestroy)
            {
                popup.Trans.parent = null;
                UnityEngine.Object.Destroy(popup.Trans.gameObject);
                ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, popupName);
                popupDic.Remove(popupName);
            }
        }

        // The queue moves on only when the hidden popup is the current one or no popup is current.
        // Hiding some other loaded popup leaves the current one on screen.
        if (null == curPopup || curPopup == popup)
        {
            curPopup = null;
            view.EnableCamera = false;
            ShowPopup();
        }
    }

    IPopup LoadPopup<TCtrl>(string popupName) where TCtrl : MonoBehaviour, IPopup
    {
        if (string.IsNullOrEmpty(popupName))
        {
            return null;
        }

        IPopup ctrl = null;
        // A cached instance is returned unchanged, so OnHidden is subscribed only once per loaded
        // instance.
        if (!popupDic.TryGetValue(popupName, out ctrl) || null == ctrl)
        {
            ctrl = ResourceMgr.LoadAsset<TCtrl>(AssetManage.AssetType.Prefab, popupName);
            if (null != ctrl)
            {
                // Popups are keyed by name, so an instance whose own PopupName differs from the
                // requested key is rejected and its prefab unloaded.
                if (popupName != ctrl.PopupName)
                {
                    Logger.LogWarning("[PopupMgr] param popupName[{0}] don't match IPopup.PopupName[{1}]", popupName, ctrl.PopupName);
                    ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, popupName);
                    return null;
                }
                popupDic[popupName] = ctrl;
                ctrl.Trans.parent = view.transform;
                GlobalFunc.ResetTransform(ctrl.Trans);

                // Without an OnHide list, OnHidden can never run for this popup. A Hide on it
                // would then never finish and would keep the queue blocked while it is current.
                if (null != ctrl.OnHide)
                {
                    ctrl.OnHide.Add(OnHidden);
                }
                else
                {
                    Logger.LogError("Popup [{0}] don't init 'OnHide' property.", popupName);
                }
            }
            else
            {
                Logger.LogWarning("Can't load ctrl for Popup:{0}", popupName);
            }
        }
        return ctrl;
    }

    PopupMgr()
    {
        view = ResourceMgr.LoadAsset<UIPopupView>(AssetManage.AssetType.Prefab, PopupMgrPrefab);
        // The view is kept alive across scene loads, so popup instances parented under it survive
        // as well.
        SpecialObjManager.DontDestroyOnLoad(view, true);

        if (null != view)
        {
            view.EnableCamera = false;
        }
    }
}
