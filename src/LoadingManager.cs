using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading screens, on the "Tmp_LoadingManager" prefab and kept across scenes. There are two:
/// the waiting mark (LoadingType.Waiting) and the full loading screen, shown as General, Scenario or
/// ScenarioInternal - showing one of these replaces the other, hiding any of them hides the screen.
/// LoadingViews holds one view per LoadingType (index = the type's value); PosViews one background
/// of the general view per LoadingPos. The general view shows a tip of LoadingTipsDB for the scene
/// being entered and the progress in LoadingPercent. A delayed hide waits HideDelay seconds, and a
/// Show in between keeps the screen.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public static LoadingManager Instance { get; private set; }

    public List<GameObject> LoadingViews = new List<GameObject>();
    public List<GameObject> PosViews = new List<GameObject>();
    public UILabel TipsLabel;
    public UIProgressBar ProgressBar;
    public float HideDelay = 0.3f;

    LoadingType screenType = LoadingType.None;
    bool isWaiting;
    float screenHideTime = -1f;
    float waitingHideTime = -1f;
    float loadingPercent;

    public LoadingType CurLoadingType
    {
        get { return screenType != LoadingType.None ? screenType : (isWaiting ? LoadingType.Waiting : LoadingType.None); }
    }

    public float LoadingPercent
    {
        get { return loadingPercent; }
        set
        {
            loadingPercent = value;
            if (null != ProgressBar)
            {
                ProgressBar.value = value;
            }
        }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        UpdateViews();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        if (screenHideTime >= 0f && Time.unscaledTime >= screenHideTime)
        {
            ForceHide(LoadingType.General);
        }
        if (waitingHideTime >= 0f && Time.unscaledTime >= waitingHideTime)
        {
            ForceHide(LoadingType.Waiting);
        }
    }

    public bool IsLoading()
    {
        return CurLoadingType != LoadingType.None;
    }

    public void Show(LoadingType type, LoadingPos pos = LoadingPos.General)
    {
        if (type == LoadingType.Waiting)
        {
            isWaiting = true;
            waitingHideTime = -1f;
        }
        else
        {
            screenType = type;
            screenHideTime = -1f;
        }
        UpdateViews();
        if (type == LoadingType.General)
        {
            for (int i = 0; i < PosViews.Count; i++)
            {
                if (null != PosViews[i])
                {
                    PosViews[i].SetActive(i == (int)pos);
                }
            }
            if (null != TipsLabel && null != LoadingTipsDB.Instance)
            {
                TipsLabel.text = LoadingTipsDB.Instance.GetLoadingTips();
            }
            LoadingPercent = 0f;
        }
    }

    public void Hide(LoadingType type, bool isDelay = false)
    {
        if (!isDelay)
        {
            ForceHide(type);
        }
        else if (type == LoadingType.Waiting)
        {
            if (isWaiting)
            {
                waitingHideTime = Time.unscaledTime + HideDelay;
            }
        }
        else if (screenType != LoadingType.None)
        {
            screenHideTime = Time.unscaledTime + HideDelay;
        }
    }

    public void ForceHide(LoadingType type)
    {
        if (type == LoadingType.Waiting)
        {
            isWaiting = false;
            waitingHideTime = -1f;
        }
        else
        {
            screenType = LoadingType.None;
            screenHideTime = -1f;
        }
        UpdateViews();
    }

    void UpdateViews()
    {
        for (int i = 0; i < LoadingViews.Count; i++)
        {
            if (null != LoadingViews[i])
            {
                LoadingViews[i].SetActive((screenType != LoadingType.None && i == (int)screenType) || (isWaiting && i == (int)LoadingType.Waiting));
            }
        }
    }
}
