/*
 * Builds a Model from a ModelOrder. It queues the body skin and an optional head, waits for all
 * loads, combines them into one body object, gives it an Animator with the ordered controller and
 * hands the model to the loader. Other order types are ignored without a log.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RoleCreation
{
    public class ModelFactory : IRoleFactory
    {
        public System.Collections.IEnumerator Build(RoleOrder roleOrder, RoleLoader loader)
        {
            ModelOrder order = roleOrder as ModelOrder;
            if (order != null)
            {
                Model model = new Model();
                // There is no body yet, so InitRoleInfo stores null; Body is assigned only after
                // the parts are combined.
                model.InitRoleInfo(order, null);
                PrepareModelLoad(order, model);
                System.Collections.IEnumerator itor = LoadModels(model);
                while (itor.MoveNext())
                    yield return null;
                // A null body is logged by AttachComponent, and the model is still added with Body
                // set to null.
                GameObject body = CombinPart(order, model);
                AttachComponent(body, order);
                model.Body = body;
                loader.AddRole(model);
            }
        }

        private GameObject CombinPart(ModelOrder order, Model model)
        {
            return model.CombinKit.CombinPart(order);
        }

        private void AttachComponent(GameObject body, ModelOrder order)
        {
            if (body == null)
            {
                Logger.LogError("Model body load faild the name is " + order.RoleName);
                return;
            }
            Animator animator = body.GetComponent<Animator>();
            // An Animator already on the loaded body is reused; otherwise a new one is added.
            if (!animator)
            {
                animator = body.AddComponent<Animator>();
            }
            UnityEngine.RuntimeAnimatorController ctrl = ResourceMgr.LoadAsset<UnityEngine.RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, order.AnimCtrlName);
            if (ctrl != null)
            {
                animator.runtimeAnimatorController = ctrl;
            }
            else
            {
                Logger.LogError("Model animtor controller load faild the name is " + order.AnimCtrlName);
            }
        }

        private System.Collections.IEnumerator LoadModels(Model model)
        {
            System.Collections.IEnumerator itor = model.CombinKit.LoadModels();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        private void PrepareModelLoad(ModelOrder order, Model model)
        {
            //load the body
            model.CombinKit.PrepareBodyLoad(order.RoleName, ModelResType.Skin);
            //load the head
            if (!string.IsNullOrEmpty(order.HeadResName))
            {
                model.CombinKit.PrepareBodyLoad(order.HeadResName, ModelResType.Model);
            }
        }

    }

    /// <summary>
    /// Order for ModelFactory: RoleName names the body asset, and an empty HeadResName means no
    /// head is loaded.
    /// </summary>
    public class ModelOrder : RoleOrder
    {
        /// <summary>
        /// Model animation controller.
        /// </summary>
        public string AnimCtrlName;

        /// <summary>
        /// Head model resource name.
        /// </summary>
        public string HeadResName;
    }
}
