using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the game between its systems (GameScene). A switch shows loading, finalizes the current
/// controller, loads an empty level named after the scene (which drops every object of the old screen
/// not kept by DontDestroyOnLoad), loads the scene's bundles and controller prefab from SceneDB, runs
/// the controller's (or its decorator's) InitAsync/InitSync with the transmitted data, hides loading
/// unless the controller keeps it, and broadcasts MsgGlobal.AfterSceneChange.
/// CurScene is set before the prefab is loaded, so UiLogicBase.Start leaves the init to this class.
/// A system saves its RuntimeSceneData on a stack before it is left; BackToPrevSystem/PopStack take
/// the top entry back and hand it to that system's init through GetRuntimeSceneData.
/// </summary>
public class SceneManager : MonoBehaviour
{
    static SceneManager instance;

    public static GameScene CurScene { get; set; }
    public static GameScene PrevScene { get; private set; }
    public static GameScene TargetScene { get; private set; }

    public static SceneManager Instance
    {
        get
        {
            if (null == instance)
            {
                GameObject go = new GameObject("SceneManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SceneManager>();
            }
            return instance;
        }
    }

    public UiLogicBase CurSystemCtrl { get; private set; }
    public object[] TransmitDatas { get; set; }

    IModuleInOutCtrl curModule;
    LoadingType curLoadingType = LoadingType.General;
    Coroutine switching;
    int switchId;
    List<RuntimeSceneData> systemStack = new List<RuntimeSceneData>();
    RuntimeSceneData restoreData;
    bool restoring;

    public bool IsHaveOriginalData
    {
        get { return systemStack.Count > 0; }
    }

    public static void ClearDatas()
    {
        if (null != instance)
        {
            instance.systemStack.Clear();
            instance.restoreData = null;
            instance.TransmitDatas = null;
        }
    }

    public void ShowScene(GameScene scene, params object[] args)
    {
        ShowScene(scene, LoadingType.General, args);
    }

    public void ShowScene(GameScene scene, LoadingType loadingType, params object[] args)
    {
        StartSwitch(scene, loadingType, null, null, args);
    }

    public void ShowSceneWithCtrl<T>(GameScene scene, AbsModuleInOutDecorator decorator, params object[] args) where T : UiLogicBase
    {
        ShowSceneWithCtrl<T>(scene, decorator, true, args);
    }

    /// <summary>
    /// The decorator wraps the new controller (found as T) and runs its enter and exit steps.
    /// isSaveSystem saves the current system for restoring, so its Back returns here.
    /// </summary>
    public void ShowSceneWithCtrl<T>(GameScene scene, AbsModuleInOutDecorator decorator, bool isSaveSystem, params object[] args) where T : UiLogicBase
    {
        if (isSaveSystem && null != CurSystemCtrl)
        {
            CurSystemCtrl.SaveSystemInfo(true);
        }
        StartSwitch(scene, LoadingType.General, decorator, typeof(T), args);
    }

    public void SaveSystemData(RuntimeSceneData data)
    {
        if (null == data)
        {
            return;
        }
        // Saving a system that is already on the stack means the path came back to it.
        int index = systemStack.FindIndex(m => m.Scene == data.Scene);
        if (index >= 0)
        {
            systemStack.RemoveRange(index, systemStack.Count - index);
        }
        systemStack.Add(data);
    }

    /// <summary>
    /// Takes the top system off the stack; its data is what the next scene init reads.
    /// </summary>
    public RuntimeSceneData PopStack()
    {
        if (systemStack.Count == 0)
        {
            return null;
        }
        restoreData = systemStack[systemStack.Count - 1];
        systemStack.RemoveAt(systemStack.Count - 1);
        restoring = true;
        return restoreData;
    }

    public void BreakStack()
    {
        systemStack.Clear();
        restoreData = null;
    }

    public void BackToPrevSystem()
    {
        RuntimeSceneData data = PopStack();
        ShowScene(null != data ? data.Scene : GameScene.Hall);
    }

    /// <summary>
    /// True when the system is entered again through the stack and saved itself to be restored.
    /// </summary>
    public bool GetRuntimeSceneData<T>(GameScene scene, ref T data) where T : RuntimeSceneData
    {
        if (null == restoreData || restoreData.Scene != scene || !restoreData.IsRestore || !(restoreData is T))
        {
            return false;
        }
        data = (T)restoreData;
        return true;
    }

    public object GetTransmitData(int index)
    {
        if (null == TransmitDatas || index < 0 || index >= TransmitDatas.Length)
        {
            return null;
        }
        return TransmitDatas[index];
    }

    public void HideLoading(bool isDelay = false)
    {
        if (null != LoadingManager.Instance)
        {
            LoadingManager.Instance.Hide(curLoadingType, isDelay);
        }
    }

    void StartSwitch(GameScene scene, LoadingType loadingType, AbsModuleInOutDecorator decorator, System.Type ctrlType, object[] args)
    {
        // A newer switch replaces one still running; whatever controller it reached is finalized.
        if (null != switching)
        {
            StopCoroutine(switching);
        }
        switching = StartCoroutine(SwitchScene(scene, loadingType, decorator, ctrlType ?? typeof(UiLogicBase), args));
    }

    IEnumerator SwitchScene(GameScene scene, LoadingType loadingType, AbsModuleInOutDecorator decorator, System.Type ctrlType, object[] args)
    {
        int id = ++switchId;
        TargetScene = scene;
        PrevScene = CurScene;
        CurScene = scene;
        TransmitDatas = args;
        curLoadingType = loadingType;
        // A switch not begun by PopStack drops an earlier restore's data; the restored system keeps
        // it while shown, as its init may wait for the server (SociatyCtrl.OnGuildInfoRsp).
        if (!restoring)
        {
            restoreData = null;
        }
        restoring = false;
        if (null != LoadingManager.Instance)
        {
            LoadingManager.Instance.Show(loadingType, LoadingPos.General);
        }

        IModuleInOutCtrl oldModule = curModule;
        curModule = null;
        CurSystemCtrl = null;
        if (null != oldModule)
        {
            yield return StartCoroutine(oldModule.FinilizeAsync());
            oldModule.FinilizeSync();
            if (id != switchId)
            {
                yield break;
            }
        }

        yield return Application.LoadLevelAsync(scene.ToString());

        if (scene != GameScene.None)
        {
            UiLogicBase ctrl = null;
            IEnumerator itor = LoadScene(scene, ctrlType, c => ctrl = c);
            while (itor.MoveNext())
            {
                yield return itor.Current;
            }
            CurSystemCtrl = ctrl;
            if (null != ctrl)
            {
                if (null != decorator)
                {
                    decorator.DecorateModule(ctrl);
                }
                curModule = (IModuleInOutCtrl)decorator ?? ctrl;
                // One frame lets the controller's Start register its network handlers first.
                yield return null;
                yield return StartCoroutine(curModule.InitAsync(args));
                curModule.InitSync(args);
                // The init may itself have started another switch.
                if (id != switchId)
                {
                    yield break;
                }
                if (curModule.CanHideLoading && ctrl.CanHideLoading)
                {
                    HideLoading(curModule.IsDelayHideLoading && ctrl.IsDelayHideLoading);
                }
            }
            else
            {
                HideLoading();
            }
        }
        else
        {
            HideLoading();
        }

        TargetScene = GameScene.None;
        switching = null;
        Messenger<MsgGlobal>.Broadcast<GameScene>(MsgGlobal.AfterSceneChange, scene);
    }

    /// <summary>
    /// Loads the scene's bundles, then its controller prefab (instanced), and hands back the
    /// controller on it.
    /// </summary>
    IEnumerator LoadScene(GameScene scene, System.Type ctrlType, System.Action<UiLogicBase> onLoaded)
    {
        SceneDB db = SceneDB.Instance;
        List<SAssetBundle> bundles = null != db ? db.GetSceneBundles(scene) : null;
        if (null != bundles)
        {
            foreach (SAssetBundle bundle in bundles)
            {
                IEnumerator itor = ResourceMgr.LoadAssetAsync<Object>(bundle.ResType, bundle.ResName, null);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        string prefabName = null != db ? db.GetScenePrefab(scene) : SceneDB.DefaultPrefabDir + scene;
        GameObject sceneGo = null;
        IEnumerator load = ResourceMgr.LoadAssetAsync<GameObject>(ResourcesType.Prefabs, prefabName, go => sceneGo = go);
        while (load.MoveNext())
        {
            yield return null;
        }
        if (null == sceneGo)
        {
            Logger.LogError("Can't load scene {0} from prefab {1}.", scene, prefabName);
            yield break;
        }
        Component[] ctrls = sceneGo.GetComponentsInChildren(ctrlType, true);
        UiLogicBase ctrl = ctrls.Length > 0 ? ctrls[0] as UiLogicBase : null;
        if (null == ctrl)
        {
            Logger.LogError("Scene {0} has no {1}.", scene, ctrlType.Name);
        }
        onLoaded(ctrl);
    }
}

/// <summary>
/// Scene states. SubSystem names the systems entered from a hub screen's menu; UnDefine is "none
/// chosen".
/// </summary>
public static class SceneFSM
{
    public static class SubSystem
    {
        public const GameScene UnDefine = GameScene.None;
    }
}
