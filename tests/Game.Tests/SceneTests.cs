/*
 * Drives SceneManager through scene prefabs written to a temporary project. SceneTestCtrl stands
 * in for a scene's controller: it records the arguments and the number of InitSync calls, whether
 * the manager held saved data for its scene, and it saves that data on request. InitHost must run
 * first in each test, as it writes the prefabs, points the engine at them and clears scene data;
 * each test then shows scenes and advances the engine clock before checking the current
 * controller.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTestCtrl : UiLogicBase
{
    public GameScene Scene;
    public object[] InitArgs;
    public int Inits;
    public bool Restored;

    /// <summary>
    /// Scene is filled from each prefab's fields, so this one class serves as both the Mall and the
    /// Bag controller.
    /// </summary>
    protected override GameScene CurLogicScene
    {
        get { return Scene; }
    }

    public override void InitSync(object[] args)
    {
        InitArgs = args;
        Inits++;
        // The data itself is dropped; only GetRuntimeSceneData's result is kept, as Restored.
        RuntimeSceneData data = null;
        Restored = SceneManager.Instance.GetRuntimeSceneData(Scene, ref data);
    }

    public override void SaveSystemInfo(bool isRestore = false)
    {
        SceneManager.Instance.SaveSystemData(new RuntimeSceneData(Scene, isRestore));
    }
}

[Collection("EngineHost")]
public class SceneTests
{
    static void InitHost()
    {
        string root = Path.Combine(Path.GetTempPath(), "SceneTests-" + Guid.NewGuid().ToString("N"));
        string prefabs = Path.Combine(root, "Assets", "Resources", "Prefabs");
        Directory.CreateDirectory(Path.Combine(prefabs, "Test"));
        Directory.CreateDirectory(Path.Combine(prefabs, "Scenes"));
        // Only Mall has a SceneDB entry, naming its prefab under Test; Bag's prefab is written
        // under Scenes and is still expected to load.
        File.WriteAllText(Path.Combine(prefabs, "SceneDB.prefab"),
            "{\"name\":\"SceneDB\",\"components\":[{\"type\":\"SceneDB\",\"fields\":{\"Scenes\":[{\"Scene\":\"Mall\",\"PrefabName\":\"Test/MallScene\"}]}}]}");
        File.WriteAllText(Path.Combine(prefabs, "Test", "MallScene.prefab"),
            "{\"name\":\"MallScene\",\"components\":[{\"type\":\"SceneTestCtrl\",\"fields\":{\"Scene\":\"Mall\"}}]}");
        File.WriteAllText(Path.Combine(prefabs, "Scenes", "Bag.prefab"),
            "{\"name\":\"BagScene\",\"components\":[{\"type\":\"SceneTestCtrl\",\"fields\":{\"Scene\":\"Bag\"}}]}");
        EngineHost.PersistentDataPath = Path.Combine(root, "data");
        EngineHost.Init(root);
        EngineHost.Reset();
        SceneManager.ClearDatas();
    }

    [Fact]
    public void ShowSceneLoadsPrefabAndInitsControllerOnceWithTransmittedData()
    {
        InitHost();
        SceneManager.Instance.ShowScene(GameScene.Mall, "gift", 7);
        EngineHost.RunFor(1f);

        SceneTestCtrl ctrl = SceneManager.Instance.CurSystemCtrl as SceneTestCtrl;
        Assert.NotNull(ctrl);
        Assert.Equal("MallScene", ctrl.gameObject.name);
        Assert.Equal(new object[] { "gift", 7 }, ctrl.InitArgs);
        Assert.Equal(1, ctrl.Inits);
        Assert.Equal(GameScene.Mall, SceneManager.CurScene);
    }

    [Fact]
    public void BackToPrevSystemRestoresSavedSystemAndDropsOldScreen()
    {
        InitHost();
        SceneManager.Instance.ShowScene(GameScene.Mall);
        EngineHost.RunFor(1f);
        SceneTestCtrl mall = (SceneTestCtrl)SceneManager.Instance.CurSystemCtrl;
        // Mall's data is saved with isRestore true before leaving, so the way back can find it;
        // Bag has none, hence its Restored is false.
        mall.SaveSystemInfo(true);
        SceneManager.Instance.ShowScene(GameScene.Bag);
        EngineHost.RunFor(1f);
        SceneTestCtrl bag = (SceneTestCtrl)SceneManager.Instance.CurSystemCtrl;
        Assert.Equal(GameScene.Bag, bag.Scene);
        Assert.False(bag.Restored);
        // UnityEngine.Object's == reports a destroyed object as null, so this checks the Mall
        // screen was destroyed when Bag was shown.
        Assert.True(mall == null);

        SceneManager.Instance.BackToPrevSystem();
        EngineHost.RunFor(1f);
        SceneTestCtrl back = (SceneTestCtrl)SceneManager.Instance.CurSystemCtrl;
        Assert.Equal(GameScene.Mall, back.Scene);
        Assert.True(back.Restored);
        Assert.Equal(GameScene.Bag, SceneManager.PrevScene);
        Assert.False(SceneManager.Instance.IsHaveOriginalData);
    }
}
