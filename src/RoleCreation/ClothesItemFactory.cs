/*
 * Builds a ModelDisplayActor from a CharacterOrder. It creates an empty body object, puts an
 * instantiated bone object with an Animator under it, adds a MotionController, then waits for the
 * actor's dress kit to load before handing the actor to the loader. Any other order type logs an
 * error and adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
    using RuntimeAnimatorController = UnityEngine.RuntimeAnimatorController;

    public class ClothesItemFactory : IRoleFactory
    {
        private RoleFactoryDB factoryDB;

        public ClothesItemFactory()
        {
        }

        public System.Collections.IEnumerator Build(RoleOrder order, RoleLoader loader)
        {
            CharacterOrder actorOrder = order as CharacterOrder;
            if (actorOrder != null)
            {
                 // factoryDB is set before AssembleBody, which reads it in AttachComponent.
                 factoryDB = RoleFactoryDB.Instance;
                 ModelDisplayActor modelActor = new ModelDisplayActor();
                 // The body is built before InitRoleInfo, because the dress kit created there
                 // looks up the ModelConfig in the body's children.
                 GameObject body = AssembleBody(actorOrder);
                 modelActor.InitRoleInfo(actorOrder, body);
                 System.Collections.IEnumerator itor = modelActor.InitDressKit();
                 while (itor.MoveNext())
                     yield return null;
                 //Loading Finish
                 loader.AddRole(modelActor);
            }
            else
            {
                Logger.LogError("The factory can't process this order !");
            }
        }

        private GameObject AssembleBody(CharacterOrder order)
        {
            GameObject body = new GameObject(order.RoleName);
            // The body starts at world (0, -10, 0), and the bone is later placed at the body's
            // local origin, so it sits there too.
            body.transform.position = new Vector3(0, -10, 0);
            AttachComponent(order, body);
            SpecialObjManager.DontDestroyOnLoad(body, true);
            return body;
        }

        private void AttachComponent(CharacterOrder order, GameObject body)
        {
            GameObject rolBone = GetRoleBone(order.actorType);
            Animator animator = rolBone.GetComponent<Animator>();
            if (animator == null)
            {
                animator = rolBone.AddComponent<Animator>();
            }
            // A missing controller name or a failed load is logged, and the build goes on with an
            // Animator that has no controller.
            string actionContrlName = factoryDB.GetAnimCtrlName(order.actorType);
            if (!string.IsNullOrEmpty(actionContrlName))
            {
                RuntimeAnimatorController ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, actionContrlName);
                if (ctrl)
                {
                    animator.runtimeAnimatorController = ctrl;
                }
                else
                {
                    Logger.LogError("Animator Controller load faild name is : " + actionContrlName);
                }
            }
            else
            {
                Logger.LogError("Animation controller is null !");
            }

            MotionController controller = body.AddComponent<MotionController>();
            // The MotionController on the body drives the Animator on the bone child, not one on
            // the body itself.
            controller.mBodyAnim = animator;

            // The bone is parented after its components are set up, and it is zeroed locally so it
            // sits at the body's position.
            rolBone.transform.parent = body.transform;
            rolBone.transform.localPosition = Vector3.zero;
        }

        private GameObject GetRoleBone(CharacterType type)
        {
            // Returns a new instance of the bone object registered for the type. The result is
            // null when the type has no bone name, which is logged, or when BonesHolder has no
            // object under that name, which is not logged.
            string boneName = RoleFactoryDB.Instance.GetBoneNameByType(type);
            if (!string.IsNullOrEmpty(boneName))
            {
                Object sbObj = BonesHolder.GetBone(boneName);
                if (sbObj)
                {
                    return GameObject.Instantiate(sbObj) as GameObject;
                }
            }
            else
            {
                Logger.LogError("Bone name is null which the type is " + type);
            }
            return null;
        }
    }

}
