/*
 * Shows one item on a display character in front of ModelCamera and keeps the character moving
 * each frame. InitModelInfo must run first to store the character's Transform, display actor and
 * body Animator. ModelItemDisplay then plays a pose for the item type, has the actor dress the
 * item, measures the resulting mesh and moves the character toward the camera's viewport centre at
 * a size-dependent depth. The item type also picks a display mode, and Update reads that shared
 * mode every frame to float, spin or swing the character. Entries in specialConfig can replace the
 * computed placement for a given item type and extra type.
 */
using UnityEngine;
using RoleCreation;
using System.Collections;
using System.Collections.Generic;

public class ModelShowFixCamera : AutoImportDatabase
{
    /// <summary>
    /// State names passed to bodyAnimator.Play by _ShowPose, chosen by item type.
    /// </summary>
    public const string HandPartAnim = "ModelShow_Arm_01";
    public const string LegPartAnim = "ModelShow_Leg_01";
    public const string AnimDefault = "ani_girlpos2";

    public const string LegAntAnim = "LegPart_001";
    public const string AnkletAntAnim = "Ankletpose_002";

    public UnityEngine.Camera ModelCamera;
    private ItemData curShowItem;
    private ModelDisplayActor modelDisplayActor;
    private Transform roleTrans;                            // 展示角色的Transform组件
    private Animator bodyAnimator;                          // 展示角色的Animator组件
    private SkinnedMeshRenderer curMeshRenderer;            // 展示角色使用的MeshRenderer组件
    private ModelDisplayMode displayMode;
    /// <summary>
    /// Upper and lower world Y bounds for FloatModel, both set by _ModifyModelPosition as the
    /// placed Y plus and minus floatOffset.
    /// </summary>
    private float floatYTarget;
    private float originPosY;

    /// <summary>
    /// Per item type and extra type placements that replace the computed camera-relative position;
    /// looked up by _GetSpecialConf.
    /// </summary>
    [DbField(DbFieldType.List)]
    [SerializeField]
    private List<ModelTransConfig> specialConfig = new List<ModelTransConfig>();
    /// <summary>
    /// Item types shown in Rotate mode; any type not listed, other than Makeup and Face, floats.
    /// </summary>
    [SerializeField]
    private List<ItemType> rotateItemTypes = new List<ItemType>();
    /// <summary>
    /// Depth tuning for _ModifyModelPosition: the item's measured size minus midHeight is scaled by
    /// positiveOffset when above zero and by negativeOffset when below, then added to baseDistance.
    /// </summary>
    [SerializeField]
    private float midHeight = 0.5f;
    [SerializeField]
    private float negativeOffset = 3.0f;
    [SerializeField]
    private float positiveOffset = 1.0f;

    [SerializeField]
    private float baseDistance = 3.0f;
    [SerializeField]
    private float rotateSpeed = 10.0f;
    [SerializeField]
    private float floatOffset = 0.15f;
    [SerializeField]
    private float floatSpeed = 0.1f;
    /// <summary>
    /// Direction of the float; together with the sign of floatSpeed it flips at each bound and
    /// carries over from one item to the next.
    /// </summary>
    private bool isUp = true;

    /// <summary>
    /// Yaw range in degrees for PingPongRotateModel; its midpoint, -180, matches the facing set in
    /// InitModelInfo.
    /// </summary>
    [SerializeField]
    private float fromAngle = -140.0f;
    [SerializeField]
    private float toAngle = -220.0f;
    [SerializeField]
    [Range(0f, 1f)]
    private float pingPongRotateSpeed = 0.1f;
    /// <summary>
    /// Position between fromAngle (0) and toAngle (1); reset to 0.5 for each Makeup or Face item so
    /// the swing starts from yaw -180.
    /// </summary>
    private float pingPongFactor = 0.5f;

    /// <summary>
    /// Must run before ModelItemDisplay, since _ShowPose and ModelItemDisplay use bodyAnimator and
    /// modelDisplayActor without null checks. Turns the character to yaw -180 and puts it at a
    /// fixed start point; bodyAnimator stays unset when the object has no MotionController.
    /// </summary>
    public void InitModelInfo(GameObject roleGo, ModelDisplayActor modelActor)
    {
        roleTrans = roleGo.transform;
        modelDisplayActor = modelActor;

        roleTrans.rotation = Quaternion.Euler(new Vector3(0, -180.0f, 0));

        MotionController MCComponent = roleGo.GetComponent<MotionController>();
        if (MCComponent != null)
        {
            bodyAnimator = MCComponent.mBodyAnim;
        }

        roleTrans.position = new Vector3(4.0f, -3.0f, 5.0f);
    }

    /// <summary>
    /// Coroutine the caller must step to completion; each step of the actor's DisplayItemInfo
    /// becomes one yielded frame here. For Bangle, Gloves, Anklet and Leglet, one extra frame
    /// passes after the pose starts and before the item is dressed.
    /// </summary>
    public IEnumerator ModelItemDisplay(ItemData itemData)
    {
        _ShowPose(itemData.type);
        if (itemData.type == ItemType.Bangle
            || itemData.type == ItemType.Gloves
            || itemData.type == ItemType.Anklet
            || itemData.type == ItemType.Leglet)
        {
            yield return null;
        }

        curShowItem = itemData;

        var itor = modelDisplayActor.DisplayItemInfo(new FittingItemInfo(itemData));
        while (itor.MoveNext())
        {
            yield return null;
        }
        // The mesh is read only after dressing finishes, because its bounds drive placement and
        // rotation. When it is null the coroutine waits a frame and carries on, and
        // _ModifyModelPosition then leaves the position unchanged.
        curMeshRenderer = modelDisplayActor.GetCurDisplayMeshRender();
        if (curMeshRenderer == null)
        {
            yield return null;
        }

        // Facing is reset before placement so each item is measured and placed from the same yaw,
        // whatever the previous mode left.
        roleTrans.rotation = Quaternion.Euler(new Vector3(0, -180.0f, 0));
        if (itemData.type == ItemType.Makeup || itemData.type == ItemType.Face)
        {
            displayMode = ModelDisplayMode.PinpongRotate;
            pingPongFactor = 0.5f;
        }
        else if (rotateItemTypes.Contains(itemData.type))
        {
            displayMode = ModelDisplayMode.Rotate;
        }
        else
        {
            displayMode = ModelDisplayMode.Float;
        }
        // Runs last so originPosY and floatYTarget come from the final placed position.
        _ModifyModelPosition();
    }

    public void HideAllModels()
    {
        modelDisplayActor.DoDisplayNothing();
    }

    /// <summary>
    /// Bangle and Gloves use the arm pose, Socks and Anklet the leg pose, Leglet its own pose, and
    /// every other type the default pose.
    /// </summary>
    private void _ShowPose(ItemType itemType)
    {
        if (itemType == ItemType.Bangle || itemType == ItemType.Gloves)
        {
            bodyAnimator.Play(HandPartAnim);
        }
        else if (itemType == ItemType.Socks || itemType == ItemType.Anklet)
        {
            bodyAnimator.Play(LegPartAnim);
        }
        else if (itemType == ItemType.Leglet)
        {
            bodyAnimator.Play(LegAntAnim);
        }
        else
        {
            bodyAnimator.Play(AnimDefault);
        }
    }

    /// <summary>
    /// Size that sets the display depth: for Coat, Shoes and Pants the larger of the mesh bounds'
    /// height and width, e.g. a coat 0.8 wide and 0.6 tall gives 0.8; for other types the height
    /// alone. Returns 0 with no mesh.
    /// </summary>
    private float _GetDisplayMaxWidth(ItemType displayType)
    {
        if (curMeshRenderer == null)
        {
            return 0;
        }

        switch (displayType)
        {
            case ItemType.Coat:
            case ItemType.Shoes:
            case ItemType.Pants:
                return curMeshRenderer.bounds.size.y >= curMeshRenderer.bounds.size.x ?
                    curMeshRenderer.bounds.size.y : curMeshRenderer.bounds.size.x;
            default:
                return curMeshRenderer.bounds.size.y;
        }
    }

    /// <summary>
    /// 修改整个展示的位置
    /// </summary>
    private void _ModifyModelPosition()
    {
        if(curMeshRenderer == null)
        {
            return;
        }
        // 如果有特殊设置
        var trans = _GetSpecialConf(curShowItem.type, curShowItem.ExtraType); //拿到特殊的设置
        // Without a special config, the character is shifted so the dress position lands on the
        // point MatchWorldSpace gives for the viewport centre, then its world Z is set from the
        // item size.
        if (trans == null)
        {
            Vector3 modelCenter = OtomeCharactorUtils.DressWorldPos(curMeshRenderer);
            Vector3 center = SpaceTransform.MatchWorldSpace(ModelCamera, modelCenter,
                new Vector2(0.5f, 0.5f));
            roleTrans.position += (center - modelCenter);
            Vector3 rolePos = roleTrans.position;
            float localHeight = _GetDisplayMaxWidth(curShowItem.type) - midHeight;
            // Example with the defaults midHeight 0.5, positiveOffset 1, negativeOffset 3,
            // baseDistance 3: size 1.5 gives 1.0 and Z = camera Z + 4; size 0.2 gives -0.3 * 3 =
            // -0.9 and Z = camera Z + 2.1, so smaller items come closer.
            if(localHeight != 0)
            {
                localHeight *= localHeight > 0 ? positiveOffset : negativeOffset;
            }
            rolePos.z = ModelCamera.transform.position.z + baseDistance + localHeight;
            roleTrans.position = rolePos;
        }
        else
        {
            trans.SetTransform(roleTrans);
        }

        // The float bounds straddle the placed Y by floatOffset, e.g. Y 1.0 gives 0.85 and 1.15.
        originPosY = roleTrans.position.y - floatOffset;
        floatYTarget = roleTrans.position.y + floatOffset;
    }

    /// <summary>
    /// 获得特殊配置
    /// </summary>
    private SerializeTransform _GetSpecialConf(ItemType itemType, int extraType)
    {
        // Face items share Makeup's special placements.
        if (itemType == ItemType.Face)
        {
            itemType = ItemType.Makeup;
        }

        // The first entry matching both the item type and the extra type wins; with none, the
        // caller computes the position.
        var config = specialConfig.Find(item => {
            return item.ApplyItemType == itemType && item.ExtraType == extraType;
        });
        if(config != null)
        {
            return config.ModelTrans;
        }
        return null;
    }

    /// <summary>
    /// Spins the character about its own up axis through the mesh bounds centre at rotateSpeed
    /// degrees per second, so the item turns in place rather than around the character's origin.
    /// </summary>
    private void RotateModel()
    {
        if (roleTrans != null && curMeshRenderer != null)
        {
            roleTrans.RotateAround(curMeshRenderer.bounds.center, roleTrans.up, rotateSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Moves the local position by floatSpeed per second while comparing world Y against the
    /// bounds; at each bound the sign of floatSpeed flips, so the character bobs between originPosY
    /// and floatYTarget.
    /// </summary>
    private void FloatModel()
    {
        if(roleTrans != null)
        {
            (roleTrans as Transform).localPosition += new Vector3(0, 1.0f, 0) * floatSpeed * Time.deltaTime;
            if (isUp)
            {
                if (roleTrans.position.y >= floatYTarget)
                {
                    isUp = false;
                    floatSpeed = -floatSpeed;
                }
            }
            else
            {
                if (roleTrans.position.y <= originPosY)
                {
                    isUp = true;
                    floatSpeed = -floatSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Bounces pingPongFactor between 0 and 1 and maps it to a yaw between fromAngle and toAngle.
    /// An overshoot is reflected back, 1.03 becoming 0.97 and -0.02 becoming 0.02, each time
    /// reversing pingPongRotateSpeed. The X and Z angles of the current rotation are kept.
    /// </summary>
    private void PingPongRotateModel()
    {
        if(roleTrans != null)
        {
            pingPongFactor += pingPongRotateSpeed * Time.deltaTime;
            if(pingPongFactor > 1.0f)
            {
                pingPongFactor = 1.0f - (pingPongFactor - Mathf.Floor(pingPongFactor));
                pingPongRotateSpeed = -pingPongRotateSpeed;
            }
            else if(pingPongFactor < 0.0f)
            {
                pingPongFactor = -(pingPongFactor);
                pingPongFactor -= Mathf.Floor(pingPongFactor);
                pingPongRotateSpeed = -pingPongRotateSpeed;
            }

            Vector3 eulerAngle = roleTrans.eulerAngles;
            // Factor 0.5 gives Lerp(-140, -220, 0.5) = -180, the facing every item starts from.
            eulerAngle.y = Mathf.Lerp(fromAngle, toAngle, pingPongFactor);
            roleTrans.localRotation = Quaternion.Euler(eulerAngle);
        }
    }

    /// <summary>
    /// Each frame, applies the motion of the mode chosen by the last ModelItemDisplay.
    /// </summary>
    private void Update()
    {
        if(displayMode == ModelDisplayMode.Float)
        {
            FloatModel();
        }
        else if(displayMode == ModelDisplayMode.Rotate)
        {
            RotateModel();
        }
        else if(displayMode == ModelDisplayMode.PinpongRotate)
        {
            PingPongRotateModel();
        }
    }
}
