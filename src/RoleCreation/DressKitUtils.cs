/*
 * Static helpers that attach loaded clothing to a skeleton. AttachExtraToBone hangs a whole model
 * under a bone at the given offsets. AttachSkinedToBone parents skinned parts to a bone root and
 * rebuilds each renderer's bone array by looking up names. UseLightProbe applies only to models
 * attached by AttachExtraToBone, because AttachSkinedToBone always turns light probes on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RoleCreation
{
    public class DressKitUtils
    {
        public static bool UseLightProbe = true;
        public static SkinnedMeshRenderer[] AttachExtraToBone(ModelExtractor extor, Transform modelRoot, Transform bone, Vector3 offsetPos, Vector3 offsetRot, EGameLayer renderLayer)
        {
            // Returns null without changing anything when CheckField rejects the arguments.
            if (!GlobalFunc.CheckField("DressKitUtils.AttachExtraToBone", extor, modelRoot, bone))
                return null;
            GameObject totalmodel = extor.TotalModel;

            // The model is renamed to its asset name, which HideOtherBodyPart later matches
            // against the item type.
            totalmodel.name = extor.AssetName;
            GlobalFunc.SetLayerRecursion(totalmodel, renderLayer.ToString());
            if (totalmodel.animation != null)
            {
                totalmodel.animation.wrapMode = WrapMode.Loop;
                totalmodel.animation.Play();
            }
            // The bone's pose is saved so it can be restored at the end. Setting transform.parent
            // keeps the world pose, so the model's final local pose is its world pose measured
            // against a bone placed at offsetPos with rotation offsetRot. Restoring the bone then
            // carries the model along. Example: a model at the world origin with offsetPos (0, 1,
            // 0) and zero offsetRot ends with local position (0, -1, 0).
            Vector3 pos = bone.position;
            Quaternion rot = bone.rotation;
            bone.position = offsetPos + modelRoot.position;
            bone.rotation = Quaternion.Euler(Vector3.zero);
            totalmodel.transform.parent = bone;

            SkinnedMeshRenderer[] renders = totalmodel.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer rd in renders)
            {
                rd.useLightProbes = UseLightProbe;
                // Offscreen updating stays on, so the preview renderers keep updating and are not
                // culled by stale bounds.
                rd.updateWhenOffscreen = true;
            }

            totalmodel.transform.parent = null;
            bone.position = offsetPos;
            bone.rotation = Quaternion.Euler(offsetRot);
            totalmodel.transform.parent = bone;

            bone.position = pos;
            bone.rotation = rot;

            return renders;
        }

        public static void AttachSkinedToBone(Transform BoneRootTrans, List<string[]> boneNamesList, List<GameObject> newRenderList)
        {
            if (null == BoneRootTrans || boneNamesList == null || newRenderList == null)
                return;
            Quaternion rot = new Quaternion(0, 0, 0, 0);
            int skinMeshIndex = 0;
            // Example: for parts [A without a renderer, B with one, C with one], B uses bone name
            // set 0 and C uses set 1, while A is matched to a child transform named A.
            for (int iClItmIdx = 0; iClItmIdx < newRenderList.Count; ++iClItmIdx)
            {
                GameObject gameObject = newRenderList[iClItmIdx];
                if (null == gameObject)
                    continue;

                if (gameObject.renderer != null)
                {
                    SkinnedMeshRenderer render = (SkinnedMeshRenderer)gameObject.renderer;
                    if (null != render)
                    {
                        if (render.sharedMesh != null)
                        {
                            // Renderers with a mesh move to the root's local origin; the rotation
                            // is set in world space.
                            render.transform.parent = BoneRootTrans;
                            render.transform.localPosition = Vector3.zero;
                            render.transform.rotation = rot;
                            render.updateWhenOffscreen = true;
                            render.useLightProbes = true;
                            // The guard and the lookup both use skinMeshIndex, which only counts
                            // renderer objects.
                            if (skinMeshIndex < boneNamesList.Count && boneNamesList[skinMeshIndex] != null)
                            {
                                List<Transform> bones = new List<Transform>();

                                foreach (string boneName in boneNamesList[skinMeshIndex])
                                {
                                    // Transform.Find with a plain name searches only the root's
                                    // direct children, so each name must be a child name or a '/'
                                    // path below the root.
                                    Transform child = BoneRootTrans.Find(boneName);
                                    if (child)
                                    {
                                        bones.Add(child);
                                    }
                                    else
                                    {
                                        Logger.LogWarning(string.Format("[DRESS] Can not find bone :{0}", boneName));
                                        // A null entry keeps the later bones at their positions in
                                        // the array, which must line up with the mesh's bind
                                        // poses.
                                        bones.Add(null);
                                    }
                                }
                                if (bones.Count > 0)
                                    render.bones = bones.ToArray();
                            }
                        }
                        else
                        {
                            // A renderer without a mesh is parented and deactivated, and it still
                            // uses up a slot of bone names.
                            render.transform.parent = BoneRootTrans;
                            render.gameObject.SetActive(false);
                        }
                    }
                    ++skinMeshIndex;
                }
                else
                {
                    // An object without a renderer goes under the root child of the same name with
                    // its local transform reset; if there is no such child it stays where it is.
                    Transform trans = BoneRootTrans.Find(gameObject.name);
                    if (trans != null)
                    {
                        gameObject.transform.parent = trans;
                        gameObject.transform.localPosition = Vector3.zero;
                        gameObject.transform.localRotation =  Quaternion.Euler(Vector3.zero);
                        gameObject.transform.localScale = Vector3.one;
                    }
                }

            }
        }
    }

}
