/*
 * Shows a warning highlight on a UI element for one system type. While enabled, it listens for
 * SystemWarnChange messages; when a message concerns its subject, it starts or stops a scale tween
 * and toggles a particle effect. On enable it also applies the current state from
 * SystemWarnNetDatas, so the highlight is correct even before any message arrives.
 */
#region

using UnityEngine;
using Protocols;

#endregion

[RequireComponent(typeof(TweenScale))]
public class UISystemWarn : MonoBehaviour
{
    #region prop

    /// <summary>
    /// 对切换面板感兴趣的对象
    /// </summary>
    [SerializeField]
    private Protocols.ESystemType subject;
    [SerializeField]
    private TweenScale scale;

    [SerializeField]
    private Transform effectParent;

    private Transform EffectParent
    {
        get
        {
            if (effectParent == null)
            {
                return this.transform;
            }
            return effectParent;
        }
    }

    private Transform effectTrans;

    private SystemWarnNetDatas netDatas;


    [SerializeField]
    private string effectName = "effect_ui_13";
    [SerializeField]
    private int effectRendererQ = 3000;

    #endregion

    void OnNotify(Protocols.ESystemType sysType, bool isTrigger)
    {
        // All enabled instances listen to the same message, so updates for other system types are
        // ignored here.
        if (sysType != subject)
        {
            return;
        }

        if (null == scale)
        {
            Logger.LogWarning("UIButtonPingpong.Notify scale is missing.");
            return;
        }

        // Resets to normal size before toggling, so a stopped tween leaves no leftover scale.
        scale.value = Vector3.one;

        ShowEffect(isTrigger);
        scale.enabled = isTrigger;
    }

    void ShowEffect(bool isShow)
    {
        if (isShow && (null == effectTrans))
        {
            // Loaded only on the first trigger and then kept; later calls only toggle its active
            // state.
            effectTrans = ResourceMgr.LoadAsset<Transform>(ResourcesType.Effect, effectName);
            if (null != effectTrans)
            {
                effectTrans.parent = EffectParent;
                effectTrans.localPosition = Vector3.zero;
                RenderDepthUtils.ChangeEffectRendererQ(effectTrans.gameObject, effectRendererQ);
            }
        }

        if (null == effectTrans)
        {
            return;
        }

        effectTrans.gameObject.SetActive(isShow);
    }

    void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so a disabled instance receives no
        // messages.
        Messenger<MsgGlobal>.Listen<ESystemType, bool>(MsgGlobal.SystemWarnChange, OnNotify);

        if (netDatas == null)
        {
            // Fetched once and cached for later enables.
            netDatas = NetDataMgr.GetNetData<SystemWarnNetDatas>();
        }

        OnNotify(subject, netDatas.FetchState(subject));
    }

    void OnDisable()
    {
        Messenger<MsgGlobal>.RemoveListener<ESystemType, bool>(MsgGlobal.SystemWarnChange, OnNotify);
    }


    void Reset()
    {
        scale = GetComponent<TweenScale>();
    }

}
