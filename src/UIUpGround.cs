/*
 * Shows a level-up popup with old and new levels and their maximum stamina recovery, playing a
 * scale tween. ShowUpGround loads the template prefab once into a static field and reuses it. A
 * blank click runs the supplied callback and hides the popup. Destroying it unloads the template
 * asset.
 */
using UnityEngine;
using System;

public class UIUpGround : MonoBehaviour
{
    [SerializeField]
    private UILabel levelBefore;

    [SerializeField]
    private UILabel levelAfter;

    [SerializeField]
    private UILabel staminaBefore;

    [SerializeField]
    private UILabel staminaAfter;

    [SerializeField]
    private TweenScale tweenScale;

    private Action onFinish;

    private static UIUpGround mUIUpGround;
    public static void ShowUpGround(int levelbefore, int levelafter, Action onfinish = null)
    {
        // Unity's overloaded null check is also true for a destroyed object, so after a destroy
        // the template is loaded again.
        if (mUIUpGround == null)
        {
            mUIUpGround = ResourceMgr.LoadAsset<UIUpGround>(AssetManage.AssetType.Prefab, "Template_UpGround");
        }
        // Both values come from StaminaDB, keyed by level, using the RecoveryMax of each entry.
        int staminabefore = StaminaDB.Instance.GetStaminaById(levelbefore).RecoveryMax;
        int staminaafter = StaminaDB.Instance.GetStaminaById(levelafter).RecoveryMax;
        mUIUpGround.Show(levelbefore, levelafter, staminabefore, staminaafter, onfinish);
    }

    public void Show(int lb, int la, int eb, int ea, Action of)
    {
        this.gameObject.SetActive(true);
        this.levelBefore.text = lb.ToString();
        this.levelAfter.text = la.ToString();
        this.staminaBefore.text = eb.ToString();
        this.staminaAfter.text = ea.ToString();
        // Only the latest callback is kept; each Show replaces the previous one.
        this.onFinish = of;
        // The tween is rewound first so that every Show replays the scale from the start.
        this.tweenScale.ResetToBeginning();
        this.tweenScale.PlayForward();
    }

    public void OnClickBlank()
    {
        // The callback runs before the popup is hidden.
        if (this.onFinish != null) onFinish();
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "Template_UpGround");
    }
}
