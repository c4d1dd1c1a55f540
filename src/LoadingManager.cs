using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading screens, on the "Tmp_LoadingManager" prefab and kept across scenes. LoadingViews holds
/// one view per LoadingType (index = the type's value); PosViews one background of the general view
/// per LoadingPos. The general view shows a tip of LoadingTipsDB for the scene being entered and the
/// progress in LoadingPercent. A delayed hide waits HideDelay seconds, and a Show in between keeps it.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public static LoadingManager Instance { get; private set; }

    public List<GameObject> LoadingViews = new List<GameObject>();
    public List<GameObject> PosViews = new List<GameObject>();
    public UILabel TipsLabel;
    public UIProgressBar ProgressBar;
    public float HideDelay = 0.3f;

    List<LoadingType> shownTypes = new List<LoadingType>();
    Dictionary<LoadingType, float> hideTimes = new Dictionary<LoadingType, float>();
    float loadingPercent;

    public LoadingType CurLoadingType
    {
        get { return shownTypes.Count > 0 ? shownTypes[shownTypes.Count - 1] : LoadingType.None; }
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
        foreach (GameObject view in LoadingViews)
        {
            if (null != view)
            {
                view.SetActive(false);
            }
        }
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
        foreach (KeyValuePair<LoadingType, float> pair in new List<KeyValuePair<LoadingType, float>>(hideTimes))
        {
            if (Time.unscaledTime >= pair.Value)
            {
                ForceHide(pair.Key);
            }
        }
    }

    public bool IsLoading()
    {
        return shownTypes.Count > 0;
    }

    public void Show(LoadingType type, LoadingPos pos = LoadingPos.General)
    {
        hideTimes.Remove(type);
        shownTypes.Remove(type);
        shownTypes.Add(type);
        SetViewActive(type, true);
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
        if (!shownTypes.Contains(type))
        {
            return;
        }
        if (isDelay)
        {
            hideTimes[type] = Time.unscaledTime + HideDelay;
        }
        else
        {
            ForceHide(type);
        }
    }

    public void ForceHide(LoadingType type)
    {
        hideTimes.Remove(type);
        shownTypes.Remove(type);
        SetViewActive(type, false);
    }

    void SetViewActive(LoadingType type, bool active)
    {
        int index = (int)type;
        if (index < LoadingViews.Count && null != LoadingViews[index])
        {
            LoadingViews[index].SetActive(active);
        }
    }
}
