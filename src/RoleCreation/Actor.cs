/*
 * Holds one dressed character's wardrobe state and drives its clothing changes through the
 * DressUpKit created in InitRoleInfo. It keeps four maps keyed by item type: defaults from
 * DefaultEquipDB, the player's Free and Scenario outfits from PlayerAttribute, and currentCloths,
 * which SyncEquipInfos rebuilds from what DressUpKit reports as loaded after each change.
 * TryOnCloth, TryOffCloth and DressTargetCloths are coroutines that step DressUpKit iterators one
 * frame per step and then resync. TryOnCloth and TryOffCloth then schedule _TryHidePart, which
 * shows or hides the leg mesh. InitCloths must run before dressing, because currentCloths stays
 * null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetManage;

namespace RoleCreation
{
    public class Actor : Role
    {
        public int SkinId;
        public DressUpKit DressUp;
        /// <summary>
        /// Transform path under Body to the leg mesh whose SkinnedMeshRenderer _TryHidePart
        /// disables and re-enables.
        /// </summary>
        public static string LEG_NAME = "Bones_girl(Clone)/g_legs_1";

        /// <summary>
        /// Null until InitCloths runs. Destroy and IsHasCloth check for that, while SyncEquipInfos,
        /// GetCurCloth and GetCurEquip assume it is set. A value is null for a slot with nothing
        /// worn.
        /// </summary>
        private Dictionary<ItemType, FittingItemInfo> currentCloths;
        private Dictionary<ItemType, FittingItemInfo> defaultCloths = new Dictionary<ItemType, FittingItemInfo>();
        private Dictionary<ItemType, FittingItemInfo> freeCloths = new Dictionary<ItemType, FittingItemInfo>();
        private Dictionary<ItemType, FittingItemInfo> scenarioCloths = new Dictionary<ItemType, FittingItemInfo>();

        /// <summary>
        /// Source of the Free and Scenario outfits. When it is null at InitCloths, the defaults
        /// fill the free outfit and scenarioCloths stays empty.
        /// </summary>
        private PlayerAttribute mAttr;

        /// <summary>
        /// Chooses the outfit that GetRelateName, GetOrigialCloths and HandleEventPlayerAttrUpdate
        /// work on. It changes only through SetDressUpMode.
        /// </summary>
        private PlayerEquipMode dressUpMode;

        /// <summary>
        /// True while this actor has the leg renderer disabled, so _TryHidePart re-enables the leg
        /// only if it hid it.
        /// </summary>
        private bool HidingLeg = false;

        /// <summary>
        /// Records whether the 0.04 upward offset for high-heel shoes is in place, so the offset is
        /// added once and removed once.
        /// </summary>
        private bool IsHighHeel = false;

        /// <summary>
        /// Lets only one DressTargetCloths batch run at a time; later callers wait one frame at a
        /// time until it clears.
        /// </summary>
        private bool isDressingBatch = false;

        /// <summary>
        /// Invoked with the item after each completed TryOnCloth or TryOffCloth.
        /// </summary>
        private System.Action<FittingItemInfo> dressUpFinished;
        public event System.Action<FittingItemInfo> DressUpFinished
        {
            add { dressUpFinished += value; }
            remove { dressUpFinished -= value; }
        }
        #region Public
        public PlayerEquipMode CurDressUpMode
        {
            get { return dressUpMode; }
        }
        public PlayerAttribute RoleAttribute
        {
            get { return mAttr; }
            set { mAttr = value; }
        }

        /// <summary>
        /// DressUp is created here, so CharacterFactory must call this before it prepares any body
        /// loads. The order must be a CharacterOrder, because its SkinId is read through the cast.
        /// </summary>
        public override void InitRoleInfo(RoleOrder order, GameObject body)
        {
            base.InitRoleInfo(order, body);
            CharacterOrder Corder = order as CharacterOrder;
            SkinId = Corder.SkinId;
            DressUp = new DressUpKit(this);
        }

        public override void Destroy()
        {
            // Skipped when InitCloths never ran, since no parts were recorded.
            if (currentCloths != null)
            {
                DressUp.UnloadBodyParts(currentCloths.Keys);
            }
            base.Destroy();
        }

        /// <summary>
        /// Call once per actor: Dictionary.Add throws on a key that is already present, and every
        /// map here is filled with Add.
        /// </summary>
        public void InitCloths()
        {
            FittingItemInfo itemInfo = null;
            foreach (DefaultDressData ddd in SingletonVirtualDataBase<DefaultEquipDB>.Instance.DefaultCloths)
            {
                itemInfo = new FittingItemInfo(ddd.ItemId);
                defaultCloths.Add(ddd.Type, itemInfo);
            }
            itemInfo = null;
            // Every slot below ItemPartCount gets an entry in freeCloths, possibly null, so later
            // lookups by type find a key.
            foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
            {
                if (it >= ItemType.ItemPartCount)
                {
                    continue;
                }
                if (mAttr != null)
                {
                    itemInfo = mAttr.GetFittingInfo(PlayerEquipMode.Scenario, it);
                    scenarioCloths.Add(it, itemInfo);
                    itemInfo = mAttr.GetFittingInfo(PlayerEquipMode.Free, it);
                }
                else
                {
                    // Without player attributes the free outfit is the default one; TryGetValue
                    // leaves itemInfo null for a type with no default.
                    defaultCloths.TryGetValue(it, out itemInfo);
                }

                freeCloths.Add(it, itemInfo);
            }

            // A new dictionary holding the same item objects, so replacing entries in
            // currentCloths leaves freeCloths as it was.
            currentCloths = new Dictionary<ItemType, FittingItemInfo>(freeCloths);
        }

        public void SetDressUpMode(PlayerEquipMode mode)
        {
            dressUpMode = mode;
        }
        public Dictionary<ItemType, FittingItemInfo> FreeCloths
        {
            get { return freeCloths; }
            set { freeCloths = value; }
        }
        public Dictionary<ItemType, FittingItemInfo> DefaultCloths
        {
            get { return defaultCloths; }
            set { defaultCloths = value; }
        }
        public Dictionary<ItemType, FittingItemInfo> ScenarioCloths
        {
            get { return scenarioCloths; }
            set { scenarioCloths = value; }
        }

        public Dictionary<ItemType, FittingItemInfo> CurrentCloths
        {
            get { return currentCloths; }
            set { currentCloths = value; }
        }
        /// <summary>
        /// Loads one item onto the body unless the same itemid is already worn in its slot. Each
        /// step of the DressUp iterator takes one frame here, and whatever the iterator yields is
        /// not passed on.
        /// </summary>
        public IEnumerator TryOnCloth(FittingItemInfo item)
        {
            if (IsOnCloth(item))
            {
                yield break;
            }
            var itor = DressUp.LoadBodyPart(SkinId, item.type, item.resName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            // Resync runs before listeners are notified, so handlers see currentCloths with the
            // new item.
            SyncEquipInfos();
            DressUpFeedback(item);
            // Only with the debug flag on: three listed shoe ids count as high heels. Switching
            // between heels and flat shoes moves the object named girl up or down by 0.04, and
            // wearing a second pair of heels adds nothing more.
            if (item.type == ItemType.Shoes && DebugUtilsManager.Instance.EnableHighHeel)
            {
                if (_IsHighHeelItem(item.itemid) && !IsHighHeel)
                {
                    IsHighHeel = true;
                    GameObject.Find("girl").transform.position += new Vector3(0, 0.04f, 0);
                }
                else if (!_IsHighHeelItem(item.itemid) && IsHighHeel)
                {
                    IsHighHeel = false;
                    GameObject.Find("girl").transform.position -= new Vector3(0, 0.04f, 0);
                }
            }
            DressUp.AddEffect(item.type, item.GetItemData.id);
            TryHidePart();
        }

        /// <summary>
        /// Started by TryHidePart and run after the frame ends. If any worn item has a nonzero
        /// HideLeg, the leg renderer is disabled and the loop stops at that first item. Otherwise a
        /// leg this actor hid earlier is shown again.
        /// </summary>
        IEnumerator _TryHidePart()
        {
            yield return new WaitForEndOfFrame();
            if (currentCloths == null)
            {
                yield break;
            }
            foreach (var info in currentCloths.Values)
            {
                if (info == null)
                {
                    continue;
                }
                var data = info.GetItemData;
                if (data != null && data.HideLeg != 0)
                {
                    var tf = Body.transform.FindChild(LEG_NAME);
                    if (null != tf)
                    {
                        SkinnedMeshRenderer render = tf.gameObject.GetComponent<SkinnedMeshRenderer>();
                        render.enabled = false;
                        // Set only when the leg was actually found.
                        HidingLeg = true;
                        Logger.Log("Hide leg for {0}", data.id);
                    }
                    else
                    {
                        Logger.LogWarning("Can not find leg to hide: " + LEG_NAME);
                    }
                    yield break;
                }
            }
            // Reached only when no worn item hides the leg.
            if (HidingLeg)
            {
                var tf = Body.transform.FindChild(LEG_NAME);
                if (null != tf)
                {
                    var render = tf.gameObject.GetComponent<SkinnedMeshRenderer>();
                    render.enabled = true;
                    Logger.Log(string.Format("Show leg "));
                }
                HidingLeg = false;
            }
            yield return null;
        }
        /// <summary>
        /// Only these item ids count as high-heel shoes; every other id counts as flat.
        /// </summary>
        bool _IsHighHeelItem(int itemID)
        {
            switch (itemID)
            {
                case 72003:
                case 72007:
                case 72022:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        void DressUpFeedback(FittingItemInfo item)
        {
            if (dressUpFinished != null)
            {
                dressUpFinished(item);
            }
        }

        /// <summary>
        /// Returns null when there is no default for the type.
        /// </summary>
        FittingItemInfo GetDefaultFit(ItemType type)
        {
            FittingItemInfo info = null;
            defaultCloths.TryGetValue(type, out info);
            return info;
        }
        /// <summary>
        /// Acts only when the same itemid is worn in that slot. It unloads the part, resyncs,
        /// removes the slot's effect, notifies listeners and re-checks leg hiding.
        /// </summary>
        public IEnumerator TryOffCloth(FittingItemInfo item)
        {
            if (IsOnCloth(item))
            {

                var itor = DressUp.UnloadBodyPart(item.type, true);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                SyncEquipInfos();
                DressUp.RemoveEffect(item.type);
                DressUpFeedback(item);
                TryHidePart();
            }
        }
        public void TryHidePart()
        {
            Timer.StartCoroutine(_TryHidePart());
        }

        /// <summary>
        /// Rebuilds currentCloths from the resource names DressUp reports for each slot below
        /// ItemPartCount. An existing entry is kept only when its resName equals the loaded name,
        /// which preserves its itemid. A different or missing entry is replaced by a
        /// FittingItemInfo built from the name. Example: if Coat reports the same name as the
        /// current entry, the entry stays; if it reports a new name, a new entry replaces it. A
        /// slot with no name becomes null.
        /// </summary>
        void SyncEquipInfos()
        {
            Dictionary<ItemType, string> clothes = DressUp.CurDressInfo;
            string cloth = null;
            FittingItemInfo itemInfo = null;
            foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
            {
                if (it >= ItemType.ItemPartCount)
                {
                    continue;
                }

                if (clothes.TryGetValue(it, out cloth) && !string.IsNullOrEmpty(cloth))
                {
                    if (!currentCloths.TryGetValue(it, out itemInfo))
                    {
                        currentCloths[it] = new FittingItemInfo(cloth);
                        continue;
                    }
                    if (itemInfo == null)
                    {
                        currentCloths[it] = new FittingItemInfo(cloth);
                        continue;
                    }
                    if (itemInfo.resName != null && itemInfo.resName == cloth)
                    {
                        continue;
                    }
                    currentCloths[it] = new FittingItemInfo(cloth);
                }
                else
                {
                    currentCloths[it] = null;
                }
            }
        }

        /// <summary>
        /// True only when a non-null default exists for the type.
        /// </summary>
        bool HasDefaultEquip(ItemType type)
        {
            FittingItemInfo itemInfo = null;
            if (defaultCloths.TryGetValue(type, out itemInfo))
            {
                if (itemInfo != null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Matches by slot and itemid, not by resource name.
        /// </summary>
        public bool IsOnCloth(FittingItemInfo item)
        {
            return IsHasCloth(currentCloths, item);
        }

        public bool IsDefaultCloth(FittingItemInfo item)
        {
            FittingItemInfo itemInfo = null;
            defaultCloths.TryGetValue(item.type, out itemInfo);
            if (itemInfo != null && itemInfo.itemid == item.itemid)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns false for a null dictionary or item, so it can be used before InitCloths.
        /// </summary>
        bool IsHasCloth(Dictionary<ItemType, FittingItemInfo> dic, FittingItemInfo item)
        {
            if (dic != null && item != null)
            {
                FittingItemInfo itemInfo = null;
                dic.TryGetValue(item.type, out itemInfo);
                if (itemInfo != null && itemInfo.itemid == item.itemid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resource name for a slot taken from the active outfit (Scenario, otherwise Free). It
        /// falls back to the default when the slot is missing or null, and returns null if neither
        /// has one.
        /// </summary>
        public string GetRelateName(ItemType type)
        {
            FittingItemInfo itemInfo = null;
            Dictionary<ItemType, FittingItemInfo> dic = null;
            if (dressUpMode != PlayerEquipMode.Scenario)
            {
                dic = freeCloths;
            }
            else
            {
                dic = scenarioCloths;
            }
            if (!dic.TryGetValue(type, out itemInfo) || itemInfo == null)
            {
                defaultCloths.TryGetValue(type, out itemInfo);
            }
            if(itemInfo == null)
            {
                Logger.Log("get resource failed the name is null");
                return null;
            }
            return itemInfo.resName;
        }

        public string GetDefaultName(ItemType type)
        {
            FittingItemInfo itemInfo = null;
            defaultCloths.TryGetValue(type, out itemInfo);
            if (itemInfo == null)
            {
                return null;
            }
            return itemInfo.resName;
        }

        /// <summary>
        /// onFinished runs once the batch iterator ends, including when DressTargetCloths returned
        /// early.
        /// </summary>
        public IEnumerator DressDefaultCloths(System.Action onFinished = null)
        {
            var itor = DressTargetCloths(defaultCloths);
            while (itor.MoveNext())
            {
                yield return null;
            }

            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// Returns the live dictionary, so a caller that edits it edits the actor's outfit.
        /// </summary>
        public Dictionary<ItemType, FittingItemInfo> GetOrigialCloths()
        {
            if (dressUpMode == PlayerEquipMode.Scenario)
            {
                return scenarioCloths;
            }
            
            return freeCloths;
        }
        /// <summary>
        /// TryHidePart runs on both branches, after dressing or after the warning.
        /// </summary>
        public IEnumerator DressOrigialCloths(System.Action onFinished = null)
        {
            Dictionary<ItemType, FittingItemInfo> dic = GetOrigialCloths();
            if (dic != null)
            {
                var itor = DressTargetCloths(dic);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                if (onFinished != null)
                {
                    onFinished();
                }
            }
            else
            {
                Logger.LogWarning("Dress origial cloths faild !");
            }
            TryHidePart();
        }
        /// <summary>
        /// Moves the body toward the given outfit in one DressUp.ProcessBody call. Hand and Head
        /// are skipped here and set only through the Gloves default logic, and slots already
        /// wearing the same itemid are left alone. An empty slot is cleared only when it has no
        /// default. An empty Gloves slot restores the default hand, and an empty Shoes slot reloads
        /// the default shoes.
        /// </summary>
        public IEnumerator DressTargetCloths(Dictionary<ItemType, FittingItemInfo> equips)
        {
            if (!GlobalFunc.CheckField("Actor.DressTargetCloths", new object[] { equips }))
            {
                yield break;
            }
            // Coroutines run on the main thread, so this flag is enough to serialize batches.
            while (isDressingBatch)
            {

                yield return null;
            }
            isDressingBatch = true;
            List<ItemType> unloadTypes = new List<ItemType>();
            var itor = null as IEnumerator;
            FittingItemInfo info = null;
            bool hasDressType = false;
            foreach (ItemType type in System.Enum.GetValues(typeof(ItemType)))
            {
                if (type >= ItemType.ItemPartCount)
                {
                    continue;
                }
                if (type == ItemType.Hand || type == ItemType.Head)
                {
                    continue;
                }
                // TryGetValue resets info to null on a miss, so an item from the previous slot
                // never carries over.
                equips.TryGetValue(type, out info);
                if (info != null)
                {
                    if (type == ItemType.Dress)
                    {
                        hasDressType = true;
                    }
                    if (IsOnCloth(info))
                    {
                        continue;
                    }
                    DressUp.PrepareBodyLoad(info.resName, type);
                    // A replaced slot goes into unloadTypes as well as being prepared for load.
                    unloadTypes.Add(type);
                }
                else
                {
                    if (!HasDefaultEquip(type))
                    {
                        unloadTypes.Add(type);
                    }
                    if (type == ItemType.Gloves)
                    {
                        if (!IsOnCloth(GetDefaultFit(ItemType.Hand)))
                        {
                            DressUp.PrepareBodyLoad(GetDefaultName(ItemType.Hand), ItemType.Hand);
                        }
                    }
                    else if (type == ItemType.Shoes)
                    {
                        DressUp.PrepareBodyLoad(GetDefaultName(ItemType.Shoes), ItemType.Shoes);
                    }
                }
            }
            // When the outfit has a Dress, Coat and Pants are queued for unload whatever the
            // outfit says about them.
            if (hasDressType)
            {
                unloadTypes.Add(ItemType.Coat);
                unloadTypes.Add(ItemType.Pants);
            }
            List<SkinnedMeshRenderer> skinRenderList = new List<SkinnedMeshRenderer>();
            itor = DressUp.ProcessBody(unloadTypes, skinRenderList);
            while (itor.MoveNext())
            {
                yield return null;
            }
            // The flag clears only after the resync, so a waiting batch sees the updated
            // currentCloths.
            SyncEquipInfos();
            isDressingBatch = false;
        }

        bool HasDressType(List<ItemType> loaders)
        {
            foreach (var it in loaders)
            {
                if (it == ItemType.Dress)
                {
                    return true;
                }
            }
            return false;
        }
        public FittingItemInfo GetCurCloth(ItemType type)
        {
            FittingItemInfo info = null;
            currentCloths.TryGetValue(type, out info);
            return info;
        }
        /// <summary>
        /// Refreshes one slot of the active outfit from mAttr, which must be set. The slot is the
        /// first type in enum order whose name occurs in AttrKey. currentCloths is not touched.
        /// </summary>
        public void HandleEventPlayerAttrUpdate(EventPlayerAttrUpdate ev)
        {
            if (ev != null)
            {
                foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
                {
                    if (it >= ItemType.ItemPartCount)
                    {
                        continue;
                    }
                    if (ev.AttrKey.Contains(it.ToString()))
                    {
                        if (dressUpMode == PlayerEquipMode.Free)
                        {
                            freeCloths[it] = mAttr.GetFittingInfo(dressUpMode, it);
                        }
                        else
                        {
                            scenarioCloths[it] = mAttr.GetFittingInfo(dressUpMode, it);
                        }
                        break;
                    }
                }
            }
            else
            {
                Logger.LogWarning("HandleEventPlayerAttrUpdate's parameter 'ev' is null in PlayerInfo.");
            }

        }
        /// <summary>
        /// Neat means neither the worn coat nor the worn pants is the default one by resource name;
        /// an empty slot counts as neat.
        /// </summary>
        public bool IsNeatlyDressed()
        {
            FittingItemInfo coat = GetCurEquip(ItemType.Coat);
            FittingItemInfo pants = GetCurEquip(ItemType.Pants);
            if (coat != null && IsDefaultEquip(coat))
            {
                return false;
            }
            if (pants != null && IsDefaultEquip(pants))
            {
                return false;
            }
            return true;
        }

        FittingItemInfo GetCurEquip(ItemType type)
        {
            FittingItemInfo itemInfo = null;
            currentCloths.TryGetValue(type, out itemInfo);
            return itemInfo;
        }
        /// <summary>
        /// Compares resName, whereas IsDefaultCloth compares itemid.
        /// </summary>
        public bool IsDefaultEquip(FittingItemInfo info)
        {
            if (info != null)
            {
                FittingItemInfo defaultInfo = null;
                if (defaultCloths.TryGetValue(info.type, out defaultInfo))
                {
                    if (defaultInfo != null && defaultInfo.resName == info.resName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
        /// <summary>
        /// Does nothing until InitRoleInfo has created DressUp.
        /// </summary>
        public void EnableRuntimePhyAnim(bool enable)
        {
        	if (DressUp != null)
        	{
        		DressUp.EnableRuntimePhyAnim(enable);
        	}
        }
    }

}
