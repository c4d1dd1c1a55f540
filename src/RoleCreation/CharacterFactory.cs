/*
 * Builds an Actor from a CharacterOrder as a coroutine. It creates a root object and instantiates
 * the bone rig under it with an animator. It then queues the order's cloths plus defaults for the
 * empty slots on the actor's DressUpKit, loads them frame by frame and binds them to the bones.
 * Finally it registers the actor with the loader and schedules leg hiding. An order of any other
 * type is only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetManage;

namespace RoleCreation
{
    public class CharacterFactory : IRoleFactory
    {
        private  RoleFactoryDB factoryDB;
        private  DefaultEquipDB defaultEquipDB;
        #region Public
        /// <summary>
        /// Keep these steps in order: InitRoleInfo creates role.DressUp, AddEquipBody queues
        /// prepared loads on it, LoadParts loads them, and AttachToBone binds the loaded parts.
        /// </summary>
        public IEnumerator Build(RoleOrder order, RoleLoader loader)
        {
            CharacterOrder actorOrder = order as CharacterOrder;
            if (actorOrder != null)
            {
                factoryDB = RoleFactoryDB.Instance;
                defaultEquipDB = SingletonVirtualDataBase<DefaultEquipDB>.Instance;
                IEnumerator itor = null;
                Actor role = new Actor();
                GameObject body = AssembleBody(actorOrder);
                role.InitRoleInfo(actorOrder, body);
                AddEquipBody(actorOrder, role);
                itor = role.DressUp.LoadParts();
                while (itor.MoveNext())
                {
                    yield return null;
                }
                AttachToBone(actorOrder, role);
                loader.AddRole(role);
                role.TryHidePart();
            }
            else
            {
                Logger.LogError("The factory can't process this order !");
            }
        }
        #endregion
        #region Private
        GameObject AssembleBody(CharacterOrder order)
        {
            GameObject body = new GameObject(order.RoleName);
            // The new root starts at (0, -10, 0) and is registered with SpecialObjManager to
            // survive scene loads.
            body.transform.position = new Vector3(0, -10, 0);
            AttachComponent(order, body);
            SpecialObjManager.DontDestroyOnLoad(body, true);
            return body;
        }
        /// <summary>
        /// Returns early when no bone is found, so the body then gets neither a rig nor a
        /// MotionController. Otherwise it adds an Animator if the rig lacks one, loads the
        /// controller named for the actor type, and hands the animator to a new MotionController.
        /// </summary>
        void AttachComponent(CharacterOrder order, GameObject body)
        {
            GameObject bone = GetRoleBone(order.actorType);
            if (null == bone)
            {
                return;
            }
            Animator anim = bone.GetComponent<Animator>();
            if (anim == null)
            {
                anim = bone.AddComponent<Animator>();
            }
            string aniName = factoryDB.GetAnimCtrlName(order.actorType);
            if (!string.IsNullOrEmpty(aniName))
            {
                RuntimeAnimatorController ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetType.AnimeCtrl, aniName);
                if (ctrl && anim)
                {
                    anim.runtimeAnimatorController = ctrl;
                }
                else
                {
                    Logger.LogError("Animator Controller load faild name is : " + aniName);
                }
            }
            else
            {
                Logger.LogError("Animation controller is null !");
            }

            MotionController mc = body.AddComponent<MotionController>();
            mc.mBodyAnim = anim;

            bone.transform.parent = body.transform;
            bone.transform.localPosition = Vector3.zero;

        }

        GameObject GetRoleBone(CharacterType type)
        {
            string boneName = RoleFactoryDB.Instance.GetBoneNameByType(type);
            if (!string.IsNullOrEmpty(boneName))
            {
                Object bone = null;
                // The assignment also acts as a Unity null test, since a null or destroyed object
                // converts to false.
                if (bone = BonesHolder.GetBone(boneName))
                {
                    return Object.Instantiate(bone) as GameObject;
                }
            }
            else
            {
                Logger.LogError("Bone name is null which the type is " + type);
            }
            return null;
        }


        /// <summary>
        /// Order cloths are queued first. Defaults then fill every slot the order leaves empty,
        /// except Coat and Pants when the order has a Dress. Example: an order holding only a dress
        /// queues that dress plus every default except coat and pants.
        /// </summary>
        void AddEquipBody(CharacterOrder order, Actor role)
        {
            bool hasDress = AddOrderCloths(order, role);
            foreach (var cloth in defaultEquipDB.DefaultCloths)
            {
                if (order.IsContainsType(cloth.Type) || (hasDress && (cloth.Type == ItemType.Coat || cloth.Type == ItemType.Pants)))
                {
                    continue;
                }
                string name = defaultEquipDB.GetDefaultClothName(cloth.Type);
                if (!string.IsNullOrEmpty(name))
                {                    
                    role.DressUp.PrepareBodyLoad(name, cloth.Type);
                    continue;
                }
            }
        }
        bool AddOrderCloths(CharacterOrder order, Actor role)
        {
            bool hasDress = false;
            foreach (ItemType type in System.Enum.GetValues(typeof(ItemType)))
            {
                // ItemPartEnd itself is included here, while the Actor loops stop before
                // ItemPartCount.
                if (type > ItemType.ItemPartEnd)
                {
                    continue;
                }
                string itemData = order.GetItemDataByType(type);
                if (!string.IsNullOrEmpty(itemData))
                {
                    Logger.Log(string.Format("[RoleCreate] Loading item {0}", itemData));
                    // A cloth name n is queued as n.clh.
                    itemData += ".clh";
                    role.DressUp.PrepareBodyLoad(itemData, type);
                    if (type == ItemType.Dress)
                    {
                        hasDress = true;
                    }
                    continue;
                }
            }
            return hasDress;
        }

        void AttachToBone(CharacterOrder order, Actor role)
        {
            role.DressUp.AttachToBoneAndChangeSkin(order);
        }
        #endregion
    }
}
