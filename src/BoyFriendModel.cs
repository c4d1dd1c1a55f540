/*
 * Wraps one boyfriend character model. It fetches the body from RoleManager by the name built from
 * its id, attaches motion, animation and touch components, and keeps an empty anchor child for a
 * tips bubble. The bubble UI is created lazily by ShowTipsBubble. MoveTipsBubble then places it on
 * each call by projecting the anchor through the model camera onto the UI camera.
 */
using UnityEngine;
using RoleCreation;



/// <summary>
/// 男友模型类
/// </summary>
public class BoyFriendModel
{
    public const string MODEL_NAME_PREFIX = "_BoyFriend_";
    //----------Text-------------
    public const string MODEL_NAME_TMP = "_BoyFriend_{0}";

    Transform tipsBubbleUI;
    public CharacterMotionController MotionCtrl;
    public AnimationController AnimationCtrl;
    //模型身上的触控器
    BoxCollider boxCollider;
    Transform tipsBubbleTrans;

    public BoyFriendModel(int bfId)
    {
        Reinit(bfId);
    }

    public int BoyFriendId { get; private set; }

    //模型GameObject
    public GameObject ModelGo { get; private set; }
    //Object name of boyfriend model
    public  string ModelName { get { return GetModelName(BoyFriendId); } }


    //this method can only be called by data controller to initialize this model
    public void Reinit(int bfId)
    {
        // Ids below 1 are rejected and a repeat of the current id does nothing. Because
        // BoyFriendId starts at 0, the constructor's first call always loads.
        if (bfId < 1)
        {
            Logger.LogError("boyfriendId can't less than 1.");
            return;
        }

        if (bfId == BoyFriendId)
        {
            return;
        }

        BoyFriendId = bfId;
        ModelGo = RoleManager.Instance.GetRoleBody(RoleType.Assemble, GetModelName(bfId));

        if (GlobalFunc.CheckField("BoyFriendModel.Reinit", ModelGo))
        {
            AnimationCtrl = ModelGo.GetComponentInChildren<AnimationController>();
            // Reuses an existing CharacterMotionController or adds one.
            MotionCtrl = ModelGo.GetComponent<CharacterMotionController>() ?? ModelGo.AddComponent<CharacterMotionController>();
            _ResetAnimatorCtrl();

            boxCollider = OtomeCharactorUtils.AddBoxCollider(ModelGo, true);
            boxCollider.gameObject.layer = 11;

            // An empty child placed at the configured TipsBubbleOffset marks the point on the
            // model that the bubble follows.
            tipsBubbleTrans = new GameObject().transform;
            tipsBubbleTrans.parent = ModelGo.transform;
            tipsBubbleTrans.ResetTransform();
            tipsBubbleTrans.localPosition = BoyFriendInfoDBVertical.Instance.GetBoyFriendData(bfId).TipsBubbleOffset;
        }
    }

    public void SetModelPosition(BoyFriendStandData standData)
    {
        if (standData != null)
        {
            ModelGo.transform.position = standData.Position;
            // Placing from stand data also turns the model to a fixed yaw of -180 degrees. The
            // Vector3 overload leaves rotation alone.
            ModelGo.transform.rotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
        }
    }

    public void SetModelPosition(Vector3 pos)
    {
        ModelGo.transform.position = pos;
    }

    /// <summary>
    /// 初始化uiprefab列表
    /// </summary>
    public void ShowTipsBubble(GameObject tmpBubble, Transform parent)
    {
        // The bubble is instantiated once and reused. Later calls only reactivate it, and the
        // parent is applied only when it is created.
        if (tipsBubbleUI == null )
        {

            GameObject bubble = Object.Instantiate(tmpBubble) as GameObject;
            if ( bubble)
            {
                tipsBubbleUI = bubble.transform;
                tipsBubbleUI.parent = parent;
                tipsBubbleUI.ResetTransform();
            }
        }
        tipsBubbleUI.gameObject.SetActive(true);
    }

    public void HideTipsBubble()
    {
        if (tipsBubbleUI != null)
        {
            tipsBubbleUI.gameObject.SetActive(false);
        }
    }

    public Vector2 MoveTipsBubble(Camera modelCamera, Camera uiCamera)
    {
        if (!GlobalFunc.CheckField("BoyFriendModel.ShowTipsBubble", tipsBubbleUI, modelCamera, uiCamera))
        {
            return Vector2.zero;
        }

        // Returns the anchor's viewport position (0 to 1 across the model camera) so callers can
        // tell where it sits, or Vector2.zero when a field is missing.
        Vector2 viewpos = modelCamera.WorldToViewportPoint(tipsBubbleTrans.position);
        SpaceTransform.MatchUi(uiCamera, tipsBubbleUI, viewpos);

        return viewpos;
    }

    public void DestroyModel()
    {
        Object.Destroy(ModelGo);
    }

    void _ResetAnimatorCtrl()
    {
        if (AnimationCtrl != null)
        {
        }
    }

    /// <summary>
    /// Example: id 3 gives the name _BoyFriend_3.
    /// </summary>
    public static string GetModelName(int boyfriendId)
    {
        return string.Format(MODEL_NAME_TMP, boyfriendId);
    }
}
