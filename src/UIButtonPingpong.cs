/*
 * Highlights a button when its observed property equals a given value. Notify compares the two,
 * then starts or stops a scale tween and shows or hides a particle effect. The effect is loaded on
 * the first activation, parented under EffectParent, and reused afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
public class UIButtonPingpong : MonoStateBase
{
    [SerializeField]
    private TweenScale scale;

    [SerializeField]
    private Transform effectParent;

    /// <summary>
    /// Falls back to this object's own transform when no parent is assigned.
    /// </summary>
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

    [SerializeField]
    private string effectName = "effect_ui_13";
    [SerializeField]
    private int effectRendererQ = 3000;

    public override void Notify(object subjectObj, object val)
    {
        if (null == scale)
        {
            Logger.LogWarning("UIButtonPingpong.Notify scale is missing.");
            return;
        }

        // Converts the stored value to its declared type so Equals compares like types; a null
        // value leaves the button inactive.
        object subjectPropVal = System.Convert.ChangeType(subjectProp.PropertyVal, subjectProp.PropertyType);
        bool isActive = false;

        if (subjectPropVal != null)
        {
            isActive =  subjectPropVal.Equals(val);
        }

        // Resets to normal size before toggling, so a stopped tween leaves no leftover scale.
        scale.value = Vector3.one;

        ShowEffect(isActive);
        scale.enabled = isActive;
    }

    void ShowEffect(bool isShow)
    {
        if (isShow && (null == effectTrans))
        {
            if (string.IsNullOrEmpty(effectName))
            {
                Logger.LogWarning(string.Format("effectName is lost for [{0}]", SubjectPropInfo));
                return;
            }
            effectTrans = ResourceMgr.LoadAsset<Transform>(ResourcesType.Effect, effectName);
            if (null != effectTrans)
            {
                effectTrans.parent = EffectParent;
                effectTrans.localPosition = Vector3.zero;
                RenderDepthUtils.ChangeEffectRendererQ(effectTrans.gameObject, effectRendererQ);
            }
        }

        // Reached when loading failed or the effect was never loaded; a later active call tries
        // the load again.
        if (null == effectTrans)
        {
            return;
        }

        effectTrans.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which fills scale from
    /// the required TweenScale.
    /// </summary>
    void Reset()
    {
        scale = GetComponent<TweenScale>();
    }
}
