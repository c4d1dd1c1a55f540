/*
 * Loads clothing item previews onto a display body and shows them. InitKit loads three auxiliary
 * pieces in turn (a leg model, a makeup mesh and a head model), attaches them under the
 * ModelConfig transform and hides them. LoadItemPart releases the previous item, loads the new one
 * as a skinned or whole model depending on ModelConfig, attaches it and shows it. For socks and
 * makeup the item's material is copied onto the matching auxiliary piece, for hair the head is
 * shown, and item parts whose names lack the type name are deactivated. UnloadAssets releases the
 * current item and every auxiliary extractor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
    public class ClothesItemDresskit
    {
        /// <summary>
        /// Asset name of the makeup mesh; LoadMakeupModel appends ".clh" and loads it from the
        /// Materials folder.
        /// </summary>
        private const string MakeUpModelName = "toumo_hair_1";

        #region Display Field

        private GameObject headGameObject;
        private GameObject SockDisGameobject;
        private string headName = "toumo_girl_1";
        private string SocksName = "modeldisplay_leg";
        private ModelConfig modelConfig;
        /// <summary>
        /// Extractors of the leg, makeup and head pieces, kept so UnloadAssets can release them;
        /// each of the three loaders adds at most one entry.
        /// </summary>
        private List<MakeUpExtractor> auxModelExtors = new List<MakeUpExtractor>(3);

        #endregion

        #region Cur display info

        /// <summary>
        /// Objects that _RemovePhyBone detaches, destroys and clears when a skinned item is
        /// released.
        /// </summary>
        private List<GameObject> mBodyPhyBoneList = new List<GameObject>();

        private GameObject displayBody;
        /// <summary>
        /// Transform of the body's ModelConfig; it is the root that skinned parts bind to and the
        /// parent of the head and makeup models.
        /// </summary>
        private Transform modelBoneTrans;

        /// <summary>
        /// Extractor of the item on display; it is null when nothing is selected, and
        /// GetCurDisplayMeshRender then reports no mesh.
        /// </summary>
        public MakeUpExtractor curMakeUpExtrator;
        public SkinnedMeshRenderer CurDisplayMesh;
        /// <summary>
        /// Type of the item on display. LoadItemPart sets it before loading, so the attach and
        /// display steps in the load callback use the new type, and the next release uses the type
        /// that matches curMakeUpExtrator.
        /// </summary>
        private ItemType curDisplayItemType = ItemType.ItemPartBegin;

        private MeshRenderer makeupRenderer;
        /// <summary>
        /// Materials the makeup mesh had when it was loaded; DisplayDefaultMakeUp puts them back
        /// for face items.
        /// </summary>
        private Material[] makeUpDefaultMatrials;

        /// <summary>
        /// When false, physical skeletons of skinned items are neither bound nor unbound.
        /// </summary>
        public bool EnablePhyicalAnim = true;

        /// <summary>
        /// True while LoadItemPart runs, so an overlapping call waits instead of releasing and
        /// loading at the same time.
        /// </summary>
        private bool isInProgress;
        #endregion

        public ClothesItemDresskit(ModelDisplayActor modelActor)
        {
            displayBody = modelActor.Body;
            // The body must carry a ModelConfig on itself or a child; its transform is read at
            // once.
            modelConfig = displayBody.GetComponentInChildren<ModelConfig>();
            modelBoneTrans = modelConfig.transform;
        }

        /// <summary>
        /// For skinned types this returns the extractor's SkinParts list. For extra types it builds
        /// a new list with the whole model first, followed by its direct children. It returns null
        /// when nothing is selected or when the extractor is not the kind the type calls for.
        /// </summary>
        private List<GameObject> GetBodyRenderers(ItemType itmeType)
        {
            if (curMakeUpExtrator == null)
            {
                return null;
            }

            List<GameObject> gameObjects = null;
            if (!modelConfig.IsExtraType(itmeType))
            {
                SkinExtractor skinExtor = curMakeUpExtrator as SkinExtractor;
                if (skinExtor != null)
                {
                    gameObjects = skinExtor.SkinParts;
                }
            }
            else
            {
                ModelExtractor modelExtor = curMakeUpExtrator as ModelExtractor;
                if (modelExtor != null)
                {
                    gameObjects = new List<GameObject>();
                    GameObject totalModel = modelExtor.TotalModel;
                    gameObjects.Add(totalModel);
                    for (int iChld = 0; iChld < totalModel.transform.childCount; ++iChld)
                    {
                        // Children with "Bip" in their name are left out, so HideOtherBodyPart
                        // never deactivates them.
                        if (totalModel.transform.GetChild(iChld).name.Contains("Bip"))
                            continue;
                        gameObjects.Add(totalModel.transform.GetChild(iChld).gameObject);
                    }
                }
            }
            return gameObjects;
        }

        /// <summary>
        /// Loads the leg/sock display model. The first skin part becomes the sock preview object.
        /// </summary>
        private System.Collections.IEnumerator LoadLegModel()
        {
            string legAssetPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + SocksName + ".clh", GameFileUseType.Read);
            System.Collections.IEnumerator itor = ResourceMgr.LoadModelAsset(ModelResType.Skin, legAssetPath, 
                (makeUpExtractor)=> 
                {
                    SkinExtractor skinExtractor = makeUpExtractor as SkinExtractor;
                    if (skinExtractor != null)
                    {
                        List<GameObject> renders = skinExtractor.SkinParts;
                        // All parts are bound to the bone root, and then only the first is kept as
                        // the sock preview.
                        DressKitUtils.AttachSkinedToBone(modelBoneTrans, skinExtractor.BoneNames, renders);
                        if (renders.Count > 0)
                        {
                            SockDisGameobject = renders[0];
                        }
                        else
                        {
                            Logger.LogWarning("ModelDisplayKit Dont Load Success!");
                        }
                        // The extractor is recorded even when it yielded no parts, so UnloadAssets
                        // still releases it.
                        auxModelExtors.Add(skinExtractor);
                    }
                });
            // Each step of the loader costs one frame here, and InitKit moves on only after this
            // loader finishes.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Loads the head model, synchronously, and parents it to the bone root.
        /// </summary>
        private void LoadHeadModel()
        {
            string headAssetPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + headName + ".clh", GameFileUseType.Read);
            // This overload returns the extractor directly, so the head is ready as soon as the
            // call returns.
            MakeUpExtractor extractor = ResourceMgr.LoadModelAsset(ModelResType.Model, headAssetPath);
            ModelExtractor modelExtractor = extractor as ModelExtractor;
            if (modelExtractor != null)
            {
                headGameObject = modelExtractor.TotalModel;
                ChangeModelPos(headGameObject.transform);
                auxModelExtors.Add(modelExtractor);
            }
        }

        private System.Collections.IEnumerator LoadMakeupModel()
        {
            string modelPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + MakeUpModelName + ".clh", GameFileUseType.Read);
            // An empty path ends the coroutine before loading. makeupRenderer then stays null, and
            // DisplayDefaultMakeUp and HideAuxModels skip it.
            if (string.IsNullOrEmpty(modelPath))
                yield break;
            System.Collections.IEnumerator itor = ResourceMgr.LoadModelAsset(ModelResType.Model, modelPath,
                (extractor) =>
                {
                    ModelExtractor modelExtractor = extractor as ModelExtractor;
                    if (modelExtractor == null)
                    {
                        Logger.LogWarning("Can't load {0}", modelPath);
                        return; 
                    }
                    auxModelExtors.Add(modelExtractor);
                    
                    // Only a MeshRenderer on the loaded model's root is used; any other renderer
                    // leaves makeupRenderer null.
                    makeupRenderer = modelExtractor.TotalModel.renderer as MeshRenderer;
                    if (null != makeupRenderer)
                    {
                        ChangeModelPos(makeupRenderer.transform);
                        makeUpDefaultMatrials = makeupRenderer.sharedMaterials;
                    }
                });
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        private void ChangeModelPos(Transform model)
        {
            // The head and makeup models both go through here, so they share the same placement:
            // the bone root's origin with a -90 degree X rotation.
            model.parent = modelBoneTrans;
            model.localPosition = Vector3.zero;
            model.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        }

        /// <summary>
        /// The leg and makeup loads are awaited one after the other, and the head loads
        /// synchronously. HideAuxModels runs last, once all three pieces exist.
        /// </summary>
        public System.Collections.IEnumerator InitKit()
        {
            System.Collections.IEnumerator itor = LoadLegModel();
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = LoadMakeupModel();
            while (itor.MoveNext())
            {
                yield return null;
            }
            LoadHeadModel();
            HideAuxModels();
        }

        private void HideAuxModels()
        {
            // The head and sock objects are deactivated, but for the makeup mesh only its renderer
            // is disabled, so its object stays active.
            if (headGameObject != null)
            {
                headGameObject.SetActive(false);
            }

            if (SockDisGameobject != null)
            {
                SockDisGameobject.SetActive(false);
            }

            if (null != makeupRenderer)
            {
                makeupRenderer.enabled = false;
            }
        }

        public void DoSelectNothing()
        {
            // The previous item is released before the references to it are cleared.
            ReleasePreSkinMesh();
            curMakeUpExtrator = null;
            CurDisplayMesh = null;
            HideAuxModels();
        }

        public System.Collections.IEnumerator LoadItemPart(ItemType itemType, string resName)
        {
            // The wait comes before the empty-name check, so even an empty request waits for a
            // running load. An empty name then leaves the current item as it is.
            while (isInProgress)
                yield return null;
            if (string.IsNullOrEmpty(resName))
                yield break;
            isInProgress = true;
            // The previous item is released before curDisplayItemType changes, because
            // ReleasePreSkinMesh picks how to release from the old type.
            HideAuxModels();
            ReleasePreSkinMesh();
            curDisplayItemType = itemType;
            string resPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + resName, GameFileUseType.NoLogRead);
            if (string.IsNullOrEmpty(resPath))
            {
                // The previous item has already been released, so nothing new is shown.
                Logger.LogWarning("NoExists Res: {0} Type: {1}", resName, itemType);
            }
            else
            {
                // Extra types load as whole models and others as skins; AttachMeshToBone and
                // GetBodyRenderers cast the extractor by the same test.
                ModelResType resType = modelConfig.IsExtraType(itemType) ? ModelResType.Model : ModelResType.Skin;
                System.Collections.IEnumerator itor = ResourceMgr.LoadModelAsset(resType, resPath, 
                    (extor)=>
                    {
                        AttachAndShow(extor);
                    });
                while (itor.MoveNext())
                    yield return null;
            }
            isInProgress = false;
        }

        private void AttachAndShow(MakeUpExtractor extor)
        {
            AttachMeshToBone(extor);
            DisplaySingleItem(extor);
        }
        
        private void AttachMeshToBone(MakeUpExtractor newExtractor)
        {
            // An extra type without a config entry is loaded but not attached to any bone.
            if (modelConfig.IsExtraType(curDisplayItemType))
            {
                ModelConfigData modelConfigData = null;
                modelConfigData = modelConfig.GetModelConfig(curDisplayItemType);
                if (modelConfigData != null)
                {
                    DressKitUtils.AttachExtraToBone(newExtractor as ModelExtractor, displayBody.transform, modelConfigData.BoneTrans, modelConfigData.OffsetPos, modelConfigData.OffsetRot, EGameLayer.Default);
                }
            }
            else
            {
                // A non-skin extractor casts to null, and AttachClothesToBone then returns without
                // doing anything.
                AttachClothesToBone(newExtractor as SkinExtractor);
            }
        }

        private SkinnedMeshRenderer GetFstRenderer(List<GameObject> rendererGOs)
        {
            if (rendererGOs != null && rendererGOs.Count > 0)
            {
                // This gives null when the first part's renderer is not a SkinnedMeshRenderer.
                return rendererGOs[0].renderer as SkinnedMeshRenderer;
            }
            return null;
        }
        // Single item Display 
        private void DisplaySingleItem(MakeUpExtractor newExtractor)
        {
            // The new extractor becomes current first, because GetBodyRenderers reads it.
            curMakeUpExtrator = newExtractor;
            List<GameObject> skinRenderList = GetBodyRenderers(curDisplayItemType);
            if (curDisplayItemType == ItemType.Socks)
            {
                // The sock preview object takes on the material of the item's first renderer.
                DisplaySock(GetFstRenderer(skinRenderList));
            }
            else if (curDisplayItemType == ItemType.Makeup)
            {
                DisplayMakeup(GetFstRenderer(skinRenderList));
            }
            else if(curDisplayItemType == ItemType.Hair)
            {
                // Hair previews only show the head model; the item's own parts are hidden
                // below unless their names match the type.
                if (headGameObject != null)
                    headGameObject.SetActive(true);
            }
            else if (curDisplayItemType == ItemType.Face)
            {
                // Face items put back the makeup mesh's materials from load time.
                DisplayDefaultMakeUp();
            }

            // This runs for every type, including those without a branch above.
            HideOtherBodyPart(curDisplayItemType, skinRenderList);
        }

        // Display Sock 
        private void DisplaySock(SkinnedMeshRenderer renderer)
        {
            // The method goes on only when both the item renderer and the sock preview object pass
            // CheckField.
            if (!GlobalFunc.CheckField("ClothesItemDresskit.DisplaySock", renderer, SockDisGameobject))
                return;
            SockDisGameobject.renderer.sharedMaterial = renderer.sharedMaterial;
            SockDisGameobject.SetActive(true);
        }

        // Display MakeUp
        private void DisplayMakeup(SkinnedMeshRenderer renderer)
        {
            if (!GlobalFunc.CheckField("ClothesItemDresskit.DisplayMakeup", renderer, makeupRenderer))
                return;
            // Slots are walked from last to first. Each empty slot, or each slot whose material
            // name contains "makeup", takes the item's materials in order until they run out.
            // Example: slots [skin, makeupA, makeupB] with item materials [m0, m1] become [skin,
            // m1, m0], since slot 2 is filled first. The array is assigned back at the end to
            // apply the changes.
            Material[] targetMaterials = makeupRenderer.sharedMaterials;
            Material[] newMaterials = renderer.sharedMaterials;
            int iNewMatIdx = 0;
            for (int iMatIdx = targetMaterials.Length -1; iMatIdx >= 0; --iMatIdx)
            {
                if (null == targetMaterials[iMatIdx] || targetMaterials[iMatIdx].name.Contains("makeup"))
                {
                    if(iNewMatIdx >= newMaterials.Length)
                        continue;
                    targetMaterials[iMatIdx] = newMaterials[iNewMatIdx++];
                }
            }

            makeupRenderer.sharedMaterials = targetMaterials;
            makeupRenderer.enabled = true;
        }

        private void DisplayDefaultMakeUp()
        {
            if (null == makeupRenderer)
                return;
            // The default array from load time is reassigned as a whole, which undoes any slots
            // DisplayMakeup replaced.
            makeupRenderer.sharedMaterials = makeUpDefaultMatrials;
            makeupRenderer.enabled = true;
        }

        // Attach skin to Bone.
        private void AttachClothesToBone(SkinExtractor extor)
        {
            if (extor == null)
                return;
            // The physical skeleton is bound before the skin parts are bound to the bone root.
            _AddPhysicalSkeleton(extor);
            DressKitUtils.AttachSkinedToBone(modelBoneTrans, extor.BoneNames, extor.SkinParts);
        }

        //Avoiding visual confusion 
        private void HideOtherBodyPart(ItemType itemType, List<GameObject> skinRenderList)
        {
            // Each part whose name does not contain the lowercase type name is deactivated, and
            // the renderer of the last matching part becomes CurDisplayMesh. Example: for Socks
            // only names containing "socks" stay active. For extra items the whole model is in the
            // list too, so if its name lacks the type name the entire model is hidden.
            if (skinRenderList != null)
            {
                GameObject gameObject = null;
                for (int iGoIdx = 0; iGoIdx < skinRenderList.Count; iGoIdx++)
                {
                    gameObject = skinRenderList[iGoIdx];
                    if (null == gameObject)
                        continue;
                    if (!gameObject.name.Contains(itemType.ToString().ToLower()))
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        CurDisplayMesh = gameObject.renderer as SkinnedMeshRenderer;
                    }
                }
            }

            // For socks, the displayed mesh is the sock preview rather than the item's own part.
            if (null != SockDisGameobject && itemType == ItemType.Socks)
            {
                CurDisplayMesh = SockDisGameobject.renderer as SkinnedMeshRenderer;
            }

        }

        private void _AddPhysicalSkeleton(SkinExtractor extractor)
        {
            // Unbinding in _RemovePhysicalSkeleton checks the same flag, so changing it while an
            // item is shown leaves binding and unbinding out of step.
            if (!EnablePhyicalAnim)
                return;
            PhysicalSkeletonHolder _skeleton = extractor.PhysicalSkeleton;
            if (null == _skeleton)
                return;
            RuntimePhyAnimAdapter adapter = _GetRuntimePhysicalAnimationAdapter();
            if (null == adapter)
            {
                Logger.LogWarning("[PHY] Can not find RuntimPhyAnimAdapter!");
                return;
            }
            adapter.BindPhysicalBone(_skeleton);
        }

        private RuntimePhyAnimAdapter _GetRuntimePhysicalAnimationAdapter()
        {
            // The body's adapter is reused. If there is none, one is added and initialised with
            // the bone root once. The method returns null after UnloadAssets has cleared
            // displayBody.
            if (null != displayBody)
            {
                RuntimePhyAnimAdapter adapter = displayBody.GetComponent<RuntimePhyAnimAdapter>();
                if (null == adapter)
                {
                    adapter = displayBody.AddComponent<RuntimePhyAnimAdapter>();
                    adapter.Init(modelBoneTrans);
                }
                return adapter;
            }
            return null;
        }

        private void _RemovePhysicalSkeleton(SkinExtractor extractor)
        {
            if (!EnablePhyicalAnim)
                return;
            // An extra item's extractor casts to null, so this is how non-skinned items skip
            // unbinding.
            if (extractor == null)
                return;
            PhysicalSkeletonHolder _skeleton = extractor.PhysicalSkeleton;
            if (null == _skeleton)
                return;
            RuntimePhyAnimAdapter adapter = _GetRuntimePhysicalAnimationAdapter();
            if (null == adapter)
            {
                Logger.LogWarning("[PHY] Can not find RuntimPhyAnimAdapter!");
                return;
            }
            adapter.UnbindPhysicalBone(_skeleton);
        }

        private void ReleasePreSkinMesh()
        {
            if (curMakeUpExtrator != null)
            {
                // Phys bones are removed only for skinned types. Skeleton unbinding is tried for
                // any type and ends early when the cast gives null. curMakeUpExtrator is not
                // cleared here; the callers replace it or set it to null.
                if (!modelConfig.IsExtraType(curDisplayItemType))
                {
                    _RemovePhyBone(curMakeUpExtrator as SkinExtractor);
                }
                _RemovePhysicalSkeleton(curMakeUpExtrator as SkinExtractor);
                curMakeUpExtrator.Release();
            }
        }

        private void _RemovePhyBone(SkinExtractor extor)
        {
            GameObject gameObject = null;
            for (int iGoIdx = 0; iGoIdx < mBodyPhyBoneList.Count; iGoIdx++)
            {
                gameObject = mBodyPhyBoneList[iGoIdx];
                // Each object is unparented before Object.Destroy, because Unity destroys it only
                // at the end of the frame; unparenting takes it out of the hierarchy at once.
                gameObject.transform.parent = null;
                Object.Destroy(gameObject);
            }
            mBodyPhyBoneList.Clear();
        }


        public void UnloadAssets()
        {
            // The current item is released first. The auxiliary extractors are then released from
            // last added to first, and the body references are dropped.
            DoSelectNothing();
            
            MakeUpExtractor extor = null;
            for (int iMMExIdx = auxModelExtors.Count - 1; iMMExIdx >= 0; iMMExIdx--)
            {
                extor = auxModelExtors[iMMExIdx];
                if(extor != null)
                    extor.Release();
            }
            headGameObject = null;
            SockDisGameobject = null;
            
            displayBody = null;
            modelBoneTrans = null;
            makeupRenderer = null;
        }
    }
}
