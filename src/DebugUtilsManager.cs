using UnityEngine;

/// <summary>
/// Switches that testers flip through the debug tools (the "DebugUtilsController" prefab, made only
/// when the build carries it). Their defaults are the game's normal behaviour.
/// </summary>
public class DebugUtilsManager
{
    public const string DebugUtilsPrefab = "DebugUtilsController";

    static DebugUtilsManager instance;

    public static DebugUtilsManager Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new DebugUtilsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// High-heeled shoes lift the actor.
    /// </summary>
    public bool EnableHighHeel = true;

    public static void CreateDebugUtil()
    {
        GameObject prefab = Resources.Load<GameObject>(GameConfig.Path_Prefabs + DebugUtilsPrefab);
        if (null != prefab)
        {
            Object.DontDestroyOnLoad(Object.Instantiate(prefab));
        }
    }
}
