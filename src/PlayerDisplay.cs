/*
 * Creates, dresses, places and removes one player character shown through ModelCamera. CreateModel
 * asks RoleManager for a role built from an item id list, or from the default equipment, then
 * parents it under the camera through ResetPosition. ShowModel re-dresses an existing character,
 * and SimpleShow picks between the two before starting an idle motion. IsProcessing is true while
 * either coroutine runs, and DestroyModel waits for it to drop before removing the role. The worn
 * items are kept as rawClothes and exposed, filtered and sorted by type, through SortedClothes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RoleCreation;

public class PlayerDisplay : MonoBehaviour
{
    public Camera ModelCamera;
    public SerializeTransform ModelTrans;

    public bool IsCreated
    {
        get;
        private set;
    }

    public bool IsProcessing
    {
        get;
        private set;
    }

    /// <summary>
    /// True only when a character exists and its body object is itself active; HideModel makes this
    /// false without destroying anything.
    /// </summary>
    public bool IsPlayerShowing
    {
        get
        {
            return player != null && null != player.Body && player.Body.activeSelf;
        }
    }

    private Actor player;
    private MotionController motionCtrl;
    private MotionData motionData;

    /// <summary>
    /// Write-only. Re-initializes the motion controller only for a non-null value that differs from
    /// the current one while a controller exists; null keeps the previous motion.
    /// </summary>
    public MotionData Motion
    {
        set
        {
            if (null != value && null != motionCtrl && motionData != value)
            {
                motionData = value;
                motionCtrl.Initialize(value);
            }
        }
    }

    private Dictionary<ItemType, FittingItemInfo> rawClothes;
    private CharacterOrder order = new CharacterOrder()
    {
        Sex = SexType.Female,
    };
    /// <summary>
    /// Cache for SortedClothes, rebuilt from rawClothes whenever it is empty; ShowModel clears it
    /// so the next read reflects the new clothes.
    /// </summary>
    public SortedDictionary<ItemType, ItemData> sortedClothes = new SortedDictionary<ItemType, ItemData>();
    #region public functions
    public SortedDictionary<ItemType, ItemData> SortedClothes
    {
        get
        {
            // With no clothes yet, returns the emptied cache rather than null.
            if (rawClothes == null)
            {
                sortedClothes.Clear();
                return sortedClothes;
            }

            // Items with an id below 10 are left out, so a list holding only such items leaves the
            // cache empty and it is rebuilt on every read.
            if (sortedClothes.Count == 0)
            {
                ItemData it = null;
                foreach (var d in rawClothes)
                {
                    it = d.Value.GetItemData;
                    if (it != null)
                    {
                        if (it.id < 10)
                            continue;
                        sortedClothes[d.Key] = it;
                    }
                }
            }
            return sortedClothes;
        }
    }

    /// <summary>
    /// 创建模型，完成初始化工作
    /// </summary>
    /// <param name="clothes"></param>
    /// <returns></returns>
    public IEnumerator CreateModel(string modelObjectName, List<int> clothes)
    {
        // Set first so DestroyModel, which waits on this flag, cannot remove the role while it is
        // being built.
        IsProcessing = true;

        order.RoleName = modelObjectName; 
        // A null list falls back to DefaultClothes.
        order.TranslateCloths(clothes ?? DefaultClothes); 

        var loader = RoleManager.Instance.CreateRole(order);
        // Each step of RoleManager's loader becomes one yielded frame.
        while (loader.MoveNext())
        {
            yield return null;
        }

        // On success the same id list is turned into the dress dictionary given to the actor and
        // read by SortedClothes; on failure the half-made role is removed from RoleManager by type
        // and name.
        player = loader.GetRole as Actor;
        if (player != null)
        {
            rawClothes = GlobalFunc.TranslateToDressDic(clothes ?? DefaultClothes);
            player.CurrentCloths = rawClothes;
            motionCtrl = player.Body.GetComponent<MotionController>();
            ResetPosition();
            IsCreated = true;
        }
        else
        {
            IsCreated = false;
            Logger.LogWarning("[PlayerDisplay] CreateModel Failed.");
            RoleManager.Instance.RemoveRole(order.RoleType, order.RoleName);
        }

        IsProcessing = false;
    }

    /// <summary>
    /// 展示选中的衣服
    /// </summary>
    /// <param name="clothes"></param>
    /// <returns></returns>
    public IEnumerator ShowModel(List<int> clothes)
    {
        // Needs a character from CreateModel; otherwise it logs and ends without touching
        // IsProcessing.
        if (player == null)
        {
            Logger.LogWarning("[PlayerDisplay.ShowModel] player is null.");
            yield break;
        }
        IsProcessing = true;
        sortedClothes.Clear();
        rawClothes = GlobalFunc.TranslateToDressDic(clothes);
        // Shows the body again, in case HideModel hid it, before dressing.
        player.Body.SetActive(true);
        var enumerator = player.DressTargetCloths(rawClothes);
        while (enumerator.MoveNext())
        {
            yield return null;
        }
        IsProcessing = false;
    }

    /// <summary>
    /// 隐藏模型
    /// </summary>
    public void HideModel()
    {
        if (player != null)
        {
            player.Body.SetActive(false);
        }
    }

    /// <summary>
    /// 删除模型，用完之后要删除，否则可能会报错
    /// </summary>
    public IEnumerator DestroyModel()
    {
        // Waits until a running CreateModel or ShowModel has finished, so the role is not removed
        // mid-load.
        while (IsProcessing)
        {
            yield return null;
        }
        if(player == null || order == null)
        {
            yield break;
        }
        // RoleManager removes the role by the same type and name it was created with; without a
        // manager instance, the actor's own Destroy is used.
        if (RoleManager.Instance != null)
        {
            RoleManager.Instance.RemoveRole(order.RoleType, order.RoleName);
        }
        else
        {
            player.Destroy();
        }
        // Clearing these makes SimpleShow create a new character next time and lets the motion
        // methods return early.
        player = null;
        motionCtrl = null;
        motionData = null;
        IsCreated = false;
    }

    /// <summary>
    /// 重置位置到相机的中心点
    /// </summary>
    public void ResetPosition()
    {
        // Falls back to a Camera on this same object.
        if (null == ModelCamera) { ModelCamera = this.GetComponent<Camera>(); }
        if(null == ModelCamera)
        {
            Logger.LogWarning("[PlayerDisplay.ResetPosition] ModelCamera is null.");
            return;
        }
        if (player == null || null == player.Body)
        {
            return;
        }

        //模型跟随相机移动
        player.Body.transform.parent = ModelCamera.transform;
        // An all-zero scale would collapse the model, so it is replaced with one before the stored
        // local position, rotation and scale are applied relative to the camera.
        if (ModelTrans.Scale == Vector3.zero)
        {
            ModelTrans.Scale = Vector3.one;
        }
        ModelTrans.SetLocalTransform(player.Body.transform);
    }

    /// <summary>
    /// 让模型展示使用自定义动作
    /// </summary>
    public void PlayMotion()
    {
        if (null == motionCtrl)
        {
            return;
        }

        motionCtrl.PlayIdle();
    }

    /// <summary>
    /// 让模型展示使用自定义动作
    /// </summary>
    public void PlayeMotion(string motion)
    {
        if (null == motionCtrl)
        {
            return;
        }

        motionCtrl.PlayMotion(motion, true);
    }

    /// <summary>
    /// 让模型停止自定义展示动作
    /// </summary>
    public void StopMotion()
    {
        if (null == motionCtrl)
        {
            return;
        }

        motionCtrl.StopIdle();
    }

    /// <summary>
    /// Re-dresses an existing character, otherwise creates one; then sets the motion, which keeps
    /// the previous one when null, and starts the idle.
    /// </summary>
    public IEnumerator SimpleShow(string modelObjectName, List<int> clothes, MotionData motion = null)
    {
        var itor = player == null ?
            CreateModel(modelObjectName, clothes) :
            ShowModel(clothes);
        while(itor.MoveNext())
        {
            yield return null;
        }
        Motion = motion;
        PlayMotion();
    }
    #endregion //public functions
    #region private functions
    /// <summary>
    /// Builds a new list on each read from DefaultEquipDB's default items, keeping their order.
    /// </summary>
    private List<int> DefaultClothes
    {
        get
        {
            List<int> ans = new List<int>();
            foreach (var d in DefaultEquipDB.Instance.DefaultCloths)
            {
                ans.Add(d.ItemId);
            }
            return ans;
        }
    }
    #endregion //private functions
}
