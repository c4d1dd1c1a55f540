using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's tokens at the top of a screen (gold, diamonds, stamina), kept up to date from the
/// attribute events while shown. Subclasses add more of the player's info.
/// </summary>
public class UISamplePlayerInfoCtrl : MonoBehaviour
{
    public static UISamplePlayerInfoCtrl Instance;

    [SerializeField]
    protected UILabel goldLabel;
    [SerializeField]
    protected UILabel diamondLabel;
    [SerializeField]
    protected UILabel staminaLabel;
    [SerializeField]
    protected Transform effectRoot;
    [SerializeField]
    protected List<string> effectNames = new List<string>();

    protected PlayerAttribute mainActorAttr;
    protected AssetNameCache assetCache = new AssetNameCache();
    private EventTag attrTag;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    protected virtual void OnEnable()
    {
        Instance = this;
        mainActorAttr = GameMainController.Instance.MainActorAttr;
        attrTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventPlayerAttrUpdate>>(EventId.Event_PlayerAttrUpdate, HandleEventPlayerAttrUpdate);
        UpdateView();
    }

    protected virtual void OnDisable()
    {
        if (attrTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(attrTag);
            attrTag = null;
        }
    }

    protected virtual void UpdateView()
    {
        goldLabel.text = mainActorAttr.Gold.ToString();
        diamondLabel.text = mainActorAttr.Diamond.ToString();
        staminaLabel.text = mainActorAttr.Stamina.ToString();
    }

    protected virtual void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
    {
        switch (ev.AttrKey)
        {
            case "Gold":
                goldLabel.text = mainActorAttr.Gold.ToString();
                break;
            case "Diamond":
                diamondLabel.text = mainActorAttr.Diamond.ToString();
                break;
            case "Stamina":
                staminaLabel.text = mainActorAttr.Stamina.ToString();
                break;
        }
    }

    /// <summary>
    /// The panel's effects hang under effectRoot; their prefabs are unloaded with the panel.
    /// </summary>
    protected void LoadEffects()
    {
        foreach (string effectName in effectNames)
        {
            GameObject effect = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, effectName);
            if (effect == null)
            {
                continue;
            }
            assetCache.Cache(AssetManage.AssetType.Prefab, effectName);
            effect.transform.parent = effectRoot;
            GlobalFunc.ResetTransform(effect.transform);
        }
    }

    /// <summary>
    /// Stops the panel taking clicks, e.g. while a treasure box opens under it.
    /// </summary>
    public void CloseCameraDetection()
    {
        SetCollidersEnabled(false);
    }

    public void OpenCameraDetection()
    {
        SetCollidersEnabled(true);
    }

    private void SetCollidersEnabled(bool enable)
    {
        foreach (Collider collider in GetComponentsInChildren<Collider>())
        {
            collider.enabled = enable;
        }
    }
}
