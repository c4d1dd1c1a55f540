/*
 * Loads a body skin and an optional head model for a Model and combines them. PrepareBodyLoad
 * queues one loader per asset, LoadModels steps all queued loaders together until each finishes,
 * and CombinPart then picks the body by asset name and parents the head under the body's head
 * bone. ReleaseModel releases every loaded extractor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RoleCreation
{
    public class ModelCombinKit
    {
        private const string HEAD_BONE_NAME = "Bip01 Head";
        /// <summary>
        /// Head children whose names contain this text are deactivated once the head is attached.
        /// </summary>
        private const string HIDE_FACE_BONE_NAME = "Head_";

        /// <summary>
        /// Extractors that exchange information, including mesh, material.
        /// </summary>
        private List<MakeUpExtractor> extractors = new List<MakeUpExtractor>();
        /// <summary>
        /// Loader enumerators still running; LoadModels removes each as it finishes.
        /// </summary>
        private List<System.Collections.IEnumerator> loadItors = new List<System.Collections.IEnumerator>();
        public ModelCombinKit(Model model) { }

        public System.Collections.IEnumerator LoadModels()
        {
            while (true)
            {
                // Walking backwards lets a finished loader be removed without skipping the next
                // one. Each pass steps every remaining loader once and then waits a frame, so the
                // loads run side by side. With nothing queued, LoadModels ends without yielding.
                for (int i = loadItors.Count - 1; i >= 0; i--)
                {
                    if (!loadItors[i].MoveNext())
                        loadItors.RemoveAt(i);
                }
                if (loadItors.Count == 0)
                    break;
                yield return null;
            }
        }

        public void PrepareBodyLoad(string strFileName, ModelResType modelType)
        {
            // The suffix is added here; IsBodyPart compares AssetName with the role name plus the
            // same ".clh".
            strFileName += ".clh";
            string urlPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + strFileName, GameFileUseType.NoLogRead);

            // A missing resource is logged and replaced by a fixed fallback asset; if that is
            // missing too, nothing is queued.
            if (string.IsNullOrEmpty(urlPath))
            {
                Logger.LogError("NoExists Res: " + strFileName);
                strFileName = "pet_1.clh";
                urlPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + strFileName, GameFileUseType.NoLogRead);
                if (string.IsNullOrEmpty(urlPath))
                    return;
            }
            System.Collections.IEnumerator itor = ResourceMgr.LoadModelAsset(modelType, urlPath, (extractor) =>
                {
                    // A failed load adds nothing, so CombinPart only sees extractors that loaded.
                    if (extractor == null)
                        return;
                    extractors.Add(extractor); 
                });
            loadItors.Add(itor);
        }

        public GameObject CombinPart(ModelOrder order)
        {
            GameObject body = null;
            GameObject headModel = null;
            foreach (MakeUpExtractor extractor in extractors)
            {
                // Any other ModelExtractor is taken as the head when the order names a head
                // resource. With several, the last one wins.
                if (IsBodyPart(extractor, order.RoleName))
                {
                    body = (extractor as SkinExtractor).RawGameObject;
                }
                else if (!string.IsNullOrEmpty(order.HeadResName) && extractor is ModelExtractor)
                {
                    headModel = (extractor as ModelExtractor).TotalModel;
                }
            }
            // The head is handled only when both body and head exist. If no head bone is found,
            // the head stays unparented but its face-named children are still hidden.
            if (headModel && body)
            {
                Transform boneParent = GetHeadBoneTransform(body.transform, HEAD_BONE_NAME);
                if (boneParent)
                    headModel.transform.parent = boneParent;
                //If body contains head part, we may close them. 
                for (int i = 0; i < headModel.transform.childCount; ++i)
                {
                    if (headModel.transform.GetChild(i).name.Contains(HIDE_FACE_BONE_NAME))
                        headModel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (body)
                body.name = order.RoleName;
            return body;
        }

        private Transform GetHeadBoneTransform(Transform obj, string name)
        {
            // This is a depth-first search that checks the node itself first and returns the first
            // match.
            if(obj.name == name)
                return obj;
            for (int i = 0; i < obj.childCount; ++i)
            {
                Transform child = GetHeadBoneTransform(obj.GetChild(i), name);
                if (null != child)
                    return child;
            }
            return null;
        }

        private bool IsBodyPart(MakeUpExtractor loader, string resName)
        {
            return (loader.AssetName == resName + ".clh");
        }

        public void ReleaseModel()
        {
            // Each extractor is released and removed from the end backwards, and pending loaders
            // are dropped without being run further.
            for (int i = extractors.Count - 1; i >= 0; i--)
            {
                extractors[i].Release();
                extractors.RemoveAt(i);
            }
            loadItors.Clear();
        }
    }
}
