using UnityEngine;

/// <summary>
/// The full-screen background behind every screen, with the cameras around it: the background
/// camera (orthographic) draws the background texture, the model camera (perspective) the 3D roles,
/// the screen effect camera the touch effects. Built once on first use and kept across scenes.
/// Background textures load from ResourcesType.Texture by name.
/// </summary>
public static class BackgroundManager
{
    const int ModelLayer = 8;

    static GameObject root;
    static UIRoot uiRoot;
    static UITexture background;
    static GameObject antiAdditionTips;
    static Camera backgroundCamera;
    static Camera modelCamera;
    static Camera screenEffectCam;

    public static UIRoot UiRoot
    {
        get { Build(); return uiRoot; }
    }

    public static Camera BackgroundCamera
    {
        get { Build(); return backgroundCamera; }
    }

    public static Camera ModelCamera
    {
        get { Build(); return modelCamera; }
    }

    public static Camera ScreenEffectCam
    {
        get { Build(); return screenEffectCam; }
    }

    public static bool EnableModelCamera
    {
        set { ModelCamera.enabled = value; }
    }

    public static void Show(string bgName)
    {
        SetBackground(bgName);
        background.gameObject.SetActive(true);
    }

    /// <summary>
    /// Changes the texture and leaves the background shown or hidden as it is.
    /// </summary>
    public static void SetBackground(string bgName)
    {
        Build();
        background.mainTexture = ResourceMgr.LoadAsset<Texture>(ResourcesType.Texture, bgName);
    }

    public static void Hide()
    {
        Build();
        background.gameObject.SetActive(false);
    }

    public static void ShowAntiAdditionTips(bool isShow)
    {
        Build();
        antiAdditionTips.SetActive(isShow);
    }

    /// <summary>
    /// How far the model camera moves for a unit of background camera movement, so that the models
    /// standing on the plane keep their place on the background.
    /// </summary>
    public static float GetCameraMoveRatio(Transform modelPlane)
    {
        Build();
        float distance = Mathf.Abs(modelPlane.position.z - modelCamera.transform.position.z);
        float modelHalfHeight = Mathf.Tan(modelCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        return modelHalfHeight / backgroundCamera.orthographicSize;
    }

    static void Build()
    {
        if (null != root)
        {
            return;
        }
        root = new GameObject("BackgroundManager");
        Object.DontDestroyOnLoad(root);
        uiRoot = root.AddComponent<UIRoot>();

        backgroundCamera = NewCamera("BackgroundCamera", -10f);
        backgroundCamera.orthographic = true;
        backgroundCamera.orthographicSize = 1f;
        backgroundCamera.cullingMask = ~(1 << ModelLayer);

        modelCamera = NewCamera("ModelCamera", 0f);
        modelCamera.fieldOfView = 30f;
        modelCamera.cullingMask = 1 << ModelLayer;

        screenEffectCam = NewCamera("ScreenEffectCamera", 10f);
        screenEffectCam.orthographic = true;

        GameObject bg = new GameObject("Background");
        bg.transform.parent = backgroundCamera.transform;
        background = bg.AddComponent<UITexture>();
        bg.SetActive(false);

        antiAdditionTips = new GameObject("AntiAdditionTips");
        antiAdditionTips.transform.parent = root.transform;
        antiAdditionTips.SetActive(false);
    }

    static Camera NewCamera(string name, float depth)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = root.transform;
        Camera camera = go.AddComponent<Camera>();
        camera.depth = depth;
        camera.clearFlags = CameraClearFlags.Depth;
        return camera;
    }
}
