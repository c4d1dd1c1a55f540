using UnityEngine;

/// <summary>
/// The notice bar on the "NoticeUI" prefab, kept over every screen; screens that need the whole
/// view hide it for a while.
/// </summary>
public class NoticeController : MonoBehaviour
{
    public static NoticeController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }
}
