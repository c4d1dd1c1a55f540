/*
 * Shows one shared dressed-up model, loaded from a prefab on first use and kept in a static field.
 * DisplayClothes either creates and dresses the model or, on later calls, re-dresses it only when
 * the clothes list differs. In both cases it records the camera depth, position and rotation to
 * apply when the work ends. The work runs as coroutines on GameMainController, with isInChanging
 * marking it as in progress and the model camera kept off until ResetActorState enables it. Hide
 * sets isHide so pending work stops early and the camera stays off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoleCreation;

public class ModelDisplayCtrl : MonoBehaviour
{
    private const string prefabName = "ModelDislayCtrl";
    private static ModelDisplayCtrl modelDisplayCtrl = null;

    [SerializeField]
    private float rotateSpeed = 0.4f;
    private Actor suitModelActor = null; 
    private MotionController motionController;
    [SerializeField]
    private MotionData idleMotionData;
    [SerializeField]
    private Camera modelCamera;
    private string modelGirlName = "modelGirl";

    //cache
    private Vector3 TarPlayPos;
    private Vector3 TarPlayRos;
    private int camDeepth;
    private List<int> curEquips;
    private bool isInChanging;
    private bool isHide;
    //cache end

    private bool IsInChangeColths
    {
        get
        {
            return modelDisplayCtrl != null && modelDisplayCtrl.isInChanging;
        }
    }

    public static void Hide()
    {
        if (modelDisplayCtrl != null)
        {
            GameMainController.Instance.StartCoroutine(modelDisplayCtrl.HideModel());
        }
    }

    /// <summary>
    /// The camera goes off at once, but the idle animation stops only after any running creation or
    /// dress change has finished.
    /// </summary>
    private IEnumerator HideModel()
    {
        isHide = true;
        modelDisplayCtrl.modelCamera.enabled = false;
        while (IsInChangeColths)
        {
            yield return null;
        }

        modelDisplayCtrl.motionController.StopIdle();
    }

    public void OnDrag(GameObject go, Vector2 pressPos)
    {
        if (!isInChanging && Input.touchCount <= 1)
        {
            // Turns about the vertical axis against the x value: with the default 0.4, x = 10
            // gives -4 degrees. Ignored during a change or with two or more touches.
            modelDisplayCtrl.suitModelActor.Body.transform.Rotate(0f, -rotateSpeed * pressPos.x, 0f);
        }
    }

    private void OnDestroy()
    {
        if (modelDisplayCtrl != null && modelDisplayCtrl.suitModelActor != null && modelDisplayCtrl.suitModelActor.Body != null)
        {
            RoleManager.Instance.RemoveRole(modelDisplayCtrl.modelGirlName);
            Destroy(modelDisplayCtrl.suitModelActor.Body);
        }

        if (modelDisplayCtrl != null)
        {
            Destroy(modelDisplayCtrl.gameObject);
        }

        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, prefabName);
    }

    /// <summary>
    /// Compares element by element in order, so [1,2] and [2,1] differ. It returns false while
    /// curEquips is null, which holds after creation until a later dress-up records a list.
    /// </summary>
    private bool isListEqual(List<int> newClothes)
    {
        if (curEquips != null && newClothes.Count == curEquips.Count)
        {
            bool rtn = true;
            for (int i = 0; i < newClothes.Count; i++)
            {
                if (newClothes[i] != curEquips[i])
                {
                    rtn = false;
                    break;
                }
            }

            return rtn;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the shared controller, or null when the prefab or its component fails to load.
    /// </summary>
    public static ModelDisplayCtrl DisplayClothes(List<int> clothesInfo, int cameraDeepth, Vector3 pos, Vector3 ros)
    {
        if (modelDisplayCtrl == null)
        {
            GameObject model = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, prefabName);
            if (model != null)
            {
                modelDisplayCtrl = model.GetComponent<ModelDisplayCtrl>();
                if (modelDisplayCtrl != null)
                {
                    modelDisplayCtrl.modelCamera.enabled = false;
                    modelDisplayCtrl.SetModelPosInfo(cameraDeepth, pos, ros);
                    GameMainController.Instance.StartCoroutine(modelDisplayCtrl._CreateModel(clothesInfo));
                }
            }
        }
        else if (modelDisplayCtrl != null)
        {
            modelDisplayCtrl.SetModelPosInfo(cameraDeepth, pos, ros);
            // A new display call undoes an earlier Hide.
            modelDisplayCtrl.isHide = false;
            if (!modelDisplayCtrl.isListEqual(clothesInfo))
            {
                modelDisplayCtrl.modelCamera.enabled = false;
                // Stores the caller's list itself, so later changes to that list affect the next
                // comparison.
                modelDisplayCtrl.curEquips = clothesInfo;
                GameMainController.Instance.StartCoroutine(modelDisplayCtrl._DressUpClothes(clothesInfo));
            }
            else
            {
                // Same clothes: only the new camera depth, position and rotation are applied.
                modelDisplayCtrl.ResetActorState();
            }
        }
        else
        {
            Logger.LogError("[ModelGirl Display ERROR: CANNOT LOAD  Display Model]");
        }

        return modelDisplayCtrl;
    }

    private void SetModelPosInfo(int cameraDeepth, Vector3 pos, Vector3 ros)
    {
        camDeepth = cameraDeepth;
        TarPlayPos = pos;
        TarPlayRos = ros;
    }

    private IEnumerator _CreateModel(List<int> equipIds)
    {
        // Waits a single frame when a change is running, then continues.
        if (isInChanging)
        {
            yield return null;
        }

        // A Hide before creation starts cancels it and leaves isInChanging false.
        if (isHide)
        {
            yield break;
        }

        isInChanging = true;
        CharacterOrder order = new CharacterOrder();
        order.RoleName = modelGirlName;
        order.actorType = CharacterType.Player;
        order.Sex = SexType.Female;
        order.RoleType = RoleType.Assemble;
        order.TranslateCloths(equipIds);
        RoleLoader loader = RoleManager.Instance.CreateRole(order);
        while (loader.MoveNext())
        {
            yield return null;
        }

        suitModelActor = loader.GetRole as Actor;
        if (suitModelActor != null)
        {
            suitModelActor.InitCloths();
        }

        motionController = suitModelActor.Body.GetComponent<MotionController>();
        if (motionController != null)
        {
            motionController.Initialize(idleMotionData);
        }

        ResetActorState();
    }

    private IEnumerator _DressUpClothes(List<int> equipIds)
    {
        if (suitModelActor == null)
        {
            yield break;
        }

        while (isInChanging)
        {
            yield return null;
        }

        if (isHide)
        {
            yield break;
        }

        isInChanging = true;
        // Keyed by item type, so when two ids share a type the later one wins; ids without fitting
        // info are skipped.
        Dictionary<ItemType, FittingItemInfo> fitInfoDic = new Dictionary<ItemType, FittingItemInfo>();
        for (int i = 0; i < equipIds.Count; i++)
        {
            ItemData itdata = ItemDB.Instance.GetItemById(equipIds[i]);
            FittingItemInfo info = GlobalFunc.GetFittingInfo(itdata);
            if (info != null)
            {
                fitInfoDic[info.type] = info;
            }
        }

        IEnumerator itor = suitModelActor.DressTargetCloths(fitInfoDic);
        while (itor.MoveNext())
        {
            yield return null;
        }

        ResetActorState();
    }

    private void ResetActorState()
    {
        // While hidden, isInChanging is cleared but the camera stays off.
        isInChanging = false;
        if (isHide)
        {
            return;
        }

        modelDisplayCtrl.modelCamera.enabled = true;
        modelDisplayCtrl.modelCamera.depth = camDeepth;
        suitModelActor.Body.transform.position = TarPlayPos;
        suitModelActor.Body.transform.rotation = Quaternion.Euler(TarPlayRos);
        motionController.PlayIdle();
    }
}
