/*
 * Dresses a character body at runtime by loading clothing parts and binding them to its skeleton.
 * PrepareBodyLoad queues asset-load enumerators in loadItors, and their callbacks put each loaded
 * extractor into cachedExtractors. LoadParts steps those enumerators. ProcessBody then releases
 * parts that conflict and calls AttachToBone, which moves each cached extractor into extractors,
 * replacing and releasing the one attached before. Renderers using the skin shader are kept in
 * mSkinRenderList and tinted by ChangeBodySkin. The lockProcess flag makes the async load and
 * unload coroutines run one at a time.
 */
using AssetManage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
	public class DressUpKit
	{
		private const string PLAYER_LAYER = "Player";

		private const string SKIN_SHADER_NAME = "Otome/Charactor/Skin";

		private const string SKIN = "skin";

		private const string COLOR = "_Color";

		/// <summary>
		/// Parts currently attached to the body, keyed by slot. CurDressInfo and IsPartLoaded read
		/// this map.
		/// </summary>
		private Dictionary<ItemType, MakeUpExtractor> extractors;

		/// <summary>
		/// Parts that have loaded but are not attached yet. Load callbacks fill it and AttachToBone
		/// empties it.
		/// </summary>
		private Dictionary<ItemType, MakeUpExtractor> cachedExtractors;

		/// <summary>
		/// Pending load enumerators. They do nothing until LoadParts steps them.
		/// </summary>
		private List<IEnumerator> loadItors;

		/// <summary>
		/// Scene objects of each attached non-extra part. DetachFromBone and the leg material swaps
		/// look parts up here.
		/// </summary>
		private Dictionary<ItemType, List<GameObject>> mBodyRenderLists;

		/// <summary>
		/// Renderers with at least one skin-shader material. These are the ones ChangeBodySkin
		/// tints.
		/// </summary>
		private List<SkinnedMeshRenderer> mSkinRenderList;

		/// <summary>
		/// First skinned renderer of the attached head. Makeup materials are written onto it.
		/// </summary>
		private SkinnedMeshRenderer headSkin;

		private ModelConfig modelConfig;

		private PlayerEffect playerEffect;

		private GameObject roleBody;

		private Transform roleBoneTrans;

		private Actor target;

		/// <summary>
		/// Leg material currently applied to dress, pants and shoes. Null means the default leg
		/// skin is in place.
		/// </summary>
		private Material legMaterial;

		private RoleFactoryDB factoryDB;

		/// <summary>
		/// Set while LoadBodyPartAsync or UnloadBodyPartAsync runs; the other coroutines spin until
		/// it clears.
		/// </summary>
		private bool lockProcess;

		/// <summary>
		/// Builds a new map on each read and lists only attached parts, not ones still waiting in
		/// cachedExtractors.
		/// </summary>
		public Dictionary<ItemType, string> CurDressInfo
		{
			get
			{
				Dictionary<ItemType, string> dictionary = new Dictionary<ItemType, string>();
				foreach (KeyValuePair<ItemType, MakeUpExtractor> extractor in this.extractors)
				{
					dictionary[extractor.Key] = extractor.Value.AssetName;
				}
				return dictionary;
			}
		}

		/// <summary>
		/// The body must hold a ModelConfig in its children, because its transform becomes the bone
		/// root. PlayerEffect may be missing, and the effect methods check for that.
		/// </summary>
		public DressUpKit(Actor role)
		{
			this.extractors = new Dictionary<ItemType, MakeUpExtractor>();
			this.cachedExtractors = new Dictionary<ItemType, MakeUpExtractor>();
			this.loadItors = new List<IEnumerator>();
			this.mBodyRenderLists = new Dictionary<ItemType, List<GameObject>>();
			this.mSkinRenderList = new List<SkinnedMeshRenderer>();
			this.target = role;
			this.roleBody = role.Body;
			this.modelConfig = this.roleBody.GetComponentInChildren<ModelConfig>();
			this.roleBoneTrans = this.modelConfig.transform;
			this.playerEffect = this.roleBoneTrans.GetComponent<PlayerEffect>();
			this.factoryDB = RoleFactoryDB.Instance;
		}

		private int GetRenderLayer()
		{
			return LayerMask.NameToLayer("Player");
		}

		/// <summary>
		/// Clearing the list first means only renderers from parts attached in this call stay
		/// tracked for tinting. The order is passed through so a head can get its face animator.
		/// </summary>
		public void AttachToBoneAndChangeSkin(CharacterOrder order)
		{
			this.mSkinRenderList.Clear();
			// The keys are copied into a new list because AttachToBone removes entries from
			// cachedExtractors while it loops.
			this.AttachToBone(new List<ItemType>(this.cachedExtractors.Keys), this.mSkinRenderList, order);
			this.ChangeBodySkin(order.SkinId, this.mSkinRenderList);
			ShaderHelper.Draw2Player(this.roleBody);
		}

		private bool IsMale()
		{
			return this.target.Sex == SexType.Male;
		}

		/// <summary>
		/// Extra parts are rigid models placed under a configured bone with a position and rotation
		/// offset. For a head, this also sets up the face animator and records its first renderer
		/// so makeup can replace its materials.
		/// </summary>
		private void AttachExtraToBone(ItemType clothType, ModelExtractor extor, Transform bone, Vector3 offsetPos, Vector3 offsetRot, CharacterOrder order)
		{
			SkinnedMeshRenderer[] array = DressKitUtils.AttachExtraToBone(extor, this.roleBody.transform, bone, offsetPos, offsetRot, EGameLayer.Player);
			if (extor != null && clothType == ItemType.Head)
			{
				this.AddHeadAnimator(order, extor.TotalModel);
			}
			if (clothType == ItemType.Head)
			{
				if (array != null && array.Length > 0)
				{
					this.headSkin = array[0];
				}
				else
				{
					Logger.LogWarning("Head don't have SkinnedMeshRenderer component.");
				}
			}
		}

		/// <summary>
		/// Runs only when the head model has an Animator and the factory DB gives a face controller
		/// name. It ensures the body has a MotionController and hands it the animator. If the
		/// controller asset loads as null, the animator keeps its current controller.
		/// </summary>
		private void AddHeadAnimator(CharacterOrder order, GameObject newExtra)
		{
			if (!GlobalFunc.CheckField("DressUpKit.AddHeadAnimator", order))
			{
				return;
			}
			Animator component = newExtra.GetComponent<Animator>();
			if (component)
			{
				string faceCtrlName = this.factoryDB.GetFaceCtrlName(order.actorType);
				if (!string.IsNullOrEmpty(faceCtrlName))
				{
					MotionController motionController = this.roleBody.GetComponent<MotionController>();
					if (motionController == null)
					{
						motionController = this.roleBody.AddComponent<MotionController>();
					}
					motionController.mFaceAnim = component;
					RuntimeAnimatorController runtimeAnimatorController = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, faceCtrlName);
					if (runtimeAnimatorController != null)
					{
						component.runtimeAnimatorController = runtimeAnimatorController;
					}
				}
			}
		}

		/// <summary>
		/// Skinned parts are reparented under the bone root and their bones are remapped by name.
		/// Other objects are moved onto the bone that shares their name. Afterwards the leg and
		/// head materials are updated to suit the slot.
		/// </summary>
		private void AttachBodyToBone(ItemType clothType, SkinExtractor extor, List<SkinnedMeshRenderer> skinRenderList)
		{
			if (extor == null)
			{
				return;
			}
			Quaternion localRotation = new Quaternion(0f, 0f, 0f, 0f);
			int renderLayer = this.GetRenderLayer();
			List<string[]> boneNames = extor.BoneNames;
			List<GameObject> skinParts = extor.SkinParts;
			// The part's objects are recorded before the loop so DetachFromBone can find them
			// later.
			this.mBodyRenderLists[clothType] = skinParts;
			// Physics bones are bound before the renderers are set up.
			this._AddPhysicalSkeleton(extor);
			// The num counter advances only for objects with a renderer, so boneNames lines up
			// with renderers and not with every part object. For example, with parts [rendererA,
			// boneObj, rendererB], A uses boneNames[0] and B uses boneNames[1].
			int num = 0;
			for (int i = 0; i < skinParts.Count; i++)
			{
				GameObject gameObject = skinParts[i];
				if (gameObject.renderer != null)
				{
					SkinnedMeshRenderer component = (SkinnedMeshRenderer)gameObject.renderer;
					if (component.sharedMesh != null)
					{
						component.transform.parent = this.roleBoneTrans;
						component.transform.localPosition = Vector3.zero;
						component.transform.rotation = localRotation;
						component.updateWhenOffscreen = true;
						component.useLightProbes = DressKitUtils.UseLightProbe;
						component.gameObject.layer = renderLayer;
						// Bone remapping is skipped when there is no name list for this renderer.
						if (boneNames != null && num < boneNames.Count && boneNames[num] != null)
						{
							List<Transform> list = new List<Transform>();
							string[] array = boneNames[num];
							for (int j = 0; j < array.Length; j++)
							{
								string name = array[j];
								Transform transform = this.roleBoneTrans.Find(name);
								if ((bool)transform)
								{
									list.Add(transform);
								}
								else
								{
									Logger.LogWarning(string.Format("[DRESS] Can not find bone :{0}", name));
									// A null entry keeps each later bone at the index the mesh
									// weights expect.
									list.Add(null);
								}
							}
							if (list.Count > 0)
							{
								component.bones = list.ToArray();
							}
						}
					}
					else
					{
						// A renderer with no mesh is kept under the bone root but hidden.
						component.transform.parent = this.roleBoneTrans;
						component.gameObject.SetActive(false);
					}
					// Only renderers whose materials use the skin shader are added, so later
					// tinting touches just those.
					if (this.HasSkinRenderer(component))
					{
						skinRenderList.Add(component);
					}
					num++;
				}
				else
				{
					Transform bone = this.roleBoneTrans.Find(gameObject.name);
					if (bone != null)
					{
						gameObject.transform.parent = bone;
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
						gameObject.transform.localScale = Vector3.one;
						gameObject.layer = renderLayer;
					}
				}
			}
			// Socks make the sock material the leg material on dress, pants and shoes. Other
			// clothing re-applies any current sock material to itself.
			if (clothType == ItemType.Socks)
			{
				this.ReplaceLegMatsUseSock(skinParts);
			}
			else
			{
				this.ReplaceLegMatUseCloth(clothType);
			}
			if (clothType == ItemType.Makeup)
			{
				this.ReplaceHeadMatUseMakeup(skinParts);
			}
		}

		/// <summary>
		/// The first makeup renderer's shared materials become the head's materials.
		/// </summary>
		private void ReplaceHeadMatUseMakeup(List<GameObject> makeupRenders)
		{
			if (makeupRenders == null || makeupRenders.Count < 1)
			{
				return;
			}
			Renderer renderer = makeupRenders[0].renderer;
			this.ReplaceHeadMat(renderer.sharedMaterials);
		}

		private void ResetHeadMats()
		{
			this.ReplaceHeadMat(DefaultSkinHolder.DefaultHeadMats);
		}

		/// <summary>
		/// Null materials fall back to the default head set. Nothing happens if no head is
		/// attached.
		/// </summary>
		private void ReplaceHeadMat(Material[] mats)
		{
			if (null == this.headSkin)
			{
				return;
			}
			this.headSkin.sharedMaterials = (mats ?? DefaultSkinHolder.DefaultHeadMats);
		}

		/// <summary>
		/// Copies the first sock renderer's material, sets its _Cutoff to 0 and uses the copy as
		/// the leg material on dress, pants and shoes.
		/// </summary>
		private void ReplaceLegMatsUseSock(List<GameObject> sockRenders)
		{
			if (sockRenders == null || sockRenders.Count < 1)
			{
				return;
			}
			Renderer renderer = sockRenders[0].renderer;
			Material material = (Material)UnityEngine.Object.Instantiate(renderer.material);
			material.SetFloat("_Cutoff", 0f);
			this.ReplaceLegMats(material);
		}

		/// <summary>
		/// Applies only to dress, pants and shoes, and only when a non-default leg material is in
		/// use. The default leg skin on the newly attached part is then swapped for legMaterial.
		/// </summary>
		private void ReplaceLegMatUseCloth(ItemType itemType)
		{
			switch (itemType)
			{
			case ItemType.Dress:
			case ItemType.Pants:
			case ItemType.Shoes:
			{
				Material defaultLegSkinMat = DefaultSkinHolder.GetDefaultLegSkinMat(this.IsMale());
				if (this.legMaterial != null && defaultLegSkinMat != this.legMaterial)
				{
					this.ReplaceLegMat(defaultLegSkinMat, itemType);
					List<GameObject> value = null;
					if (this.mBodyRenderLists.TryGetValue(itemType, out value) && value != null)
					{
						this.ReplaceRendererMat(value, defaultLegSkinMat, this.legMaterial);
					}
				}
				break;
			}
			}
		}

		/// <summary>
		/// Passing null restores the default leg skin on all three slots and leaves legMaterial
		/// null, which the rest of the code reads as the default being in place. The early return
		/// stops repeat work.
		/// </summary>
		private void ReplaceLegMats(Material mat)
		{
			if (this.legMaterial == mat)
			{
				return;
			}
			this.ReplaceLegMat(mat, ItemType.Dress);
			this.ReplaceLegMat(mat, ItemType.Pants);
			this.ReplaceLegMat(mat, ItemType.Shoes);
			this.legMaterial = mat;
		}

		/// <summary>
		/// Only the one slot's renderers are changed; legMaterial itself is not updated here. A
		/// null target means the default skin. A null current material is taken to be the default.
		/// </summary>
		private void ReplaceLegMat(Material mat, ItemType itemType)
		{
			if (this.legMaterial == mat)
			{
				return;
			}
			if (mat == null)
			{
				mat = DefaultSkinHolder.GetDefaultLegSkinMat(this.IsMale());
			}
			if (this.legMaterial == null)
			{
				this.legMaterial = DefaultSkinHolder.GetDefaultLegSkinMat(this.IsMale());
			}
			List<GameObject> value = null;
			if (this.mBodyRenderLists.TryGetValue(itemType, out value) && value != null)
			{
				this.ReplaceRendererMat(value, this.legMaterial, mat);
			}
		}

		/// <summary>
		/// Materials are matched by their name containing the source name rather than by reference,
		/// so a copy whose name extends the source name also matches. The edited array is written
		/// back because sharedMaterials returns a copy.
		/// </summary>
		private void ReplaceRendererMat(List<GameObject> renderGos, Material src, Material dst)
		{
			if (renderGos == null)
			{
				return;
			}
			SkinnedMeshRenderer skinnedMeshRenderer = null;
			Material[] array = null;
			foreach (GameObject renderGo in renderGos)
			{
				if (!(null == renderGo))
				{
					skinnedMeshRenderer = (renderGo.renderer as SkinnedMeshRenderer);
					if (!(null == skinnedMeshRenderer))
					{
						array = skinnedMeshRenderer.sharedMaterials;
						if (array != null)
						{
							for (int i = 0; i < array.Length; i++)
							{
								if (!(src == null) && !(array[i] == null))
								{
									if (array[i].name.Contains(src.name))
									{
										array[i] = dst;
										UnityEngine.Object.Destroy(skinnedMeshRenderer.materials[i]);
									}
								}
							}
							skinnedMeshRenderer.sharedMaterials = array;
						}
					}
				}
			}
		}

		/// <summary>
		/// Null material slots are logged and skipped. The shader name is matched by substring.
		/// </summary>
		private bool HasSkinRenderer(SkinnedMeshRenderer meshRender)
		{
			Material[] sharedMaterials = meshRender.sharedMaterials;
			Material[] array = sharedMaterials;
			foreach (Material material in array)
			{
				if (material == null)
				{
					Logger.Log(meshRender.name + ": material is missing");
				}
				else if (material.shader.name.Contains("Otome/Charactor/Skin"))
				{
					return true;
				}
			}
			return false;
		}

		private void ChangeBodySkin(int skinId, List<SkinnedMeshRenderer> skinRenderList)
		{
			Color skinColorBySkinId = this.GetSkinColorBySkinId(skinId);
			this.ChangeBodySkin(skinColorBySkinId, skinRenderList);
		}

		/// <summary>
		/// An unknown skin id gives white.
		/// </summary>
		private Color GetSkinColorBySkinId(int skinId)
		{
			Color result = Color.white;
			SkinData skinById = ItemDB.Instance.GetSkinById(skinId);
			if (skinById != null)
			{
				result = skinById.color;
			}
			return result;
		}

		/// <summary>
		/// Works on per-renderer materials and picks any shader whose name contains "skin" in any
		/// case. This is broader than the exact shader test in HasSkinRenderer.
		/// </summary>
		private void ChangeBodySkin(Color skinColor, List<SkinnedMeshRenderer> skinRenderList)
		{
			foreach (SkinnedMeshRenderer skinRender in skinRenderList)
			{
				Material[] materials = skinRender.materials;
				Material[] array = materials;
				foreach (Material material in array)
				{
					if (material.shader.name.IndexOf("skin", StringComparison.OrdinalIgnoreCase) >= 0)
					{
						material.SetColor("_Color", skinColor);
					}
				}
			}
		}

		/// <summary>
		/// Compares against attached parts only. An empty name never counts as loaded.
		/// </summary>
		private bool IsPartLoaded(ItemType type, string resName)
		{
			MakeUpExtractor value = null;
			if (this.extractors.TryGetValue(type, out value) && value != null)
			{
				return !string.IsNullOrEmpty(resName) && value.AssetName == resName;
			}
			return false;
		}

		/// <summary>
		/// Skips empty names and parts already attached with the same asset. The load is only
		/// queued here and runs when LoadParts steps it.
		/// </summary>
		public void PrepareBodyLoad(string resName, ItemType type)
		{
			if (string.IsNullOrEmpty(resName) || this.IsPartLoaded(type, resName))
			{
				return;
			}
			string resPath = GameFileUtil.GetWWWLoadPath(GameFileType.AssetBundles, "Materials/" + resName, GameFileUseType.NoLogRead);
			if (string.IsNullOrEmpty(resPath))
			{
				Logger.LogError("NoExists Res: {0} Type: {1}", resName, type);
			}
			else
			{
				// Extra slots load as model resources; all other slots load as skinned body
				// resources.
				ModelResType resType = (!this.modelConfig.IsExtraType(type)) ? ModelResType.Body : ModelResType.Model;
				IEnumerator iEnumerator = ResourceMgr.LoadModelAsset(resType, resPath, delegate(MakeUpExtractor extor)
				{
					if (extor == null)
					{
						Logger.LogWarning("load res failed for " + resPath);
					}
					else
					{
						// A later load for the same slot overwrites the earlier cached one. A
						// failed load leaves nothing cached.
						this.cachedExtractors[type] = extor;
					}
				});
				this.loadItors.Add(iEnumerator);
			}
		}

		/// <summary>
		/// Queues the actor's default asset for the slot. It returns false when there is none, so
		/// callers release the slot instead.
		/// </summary>
		private bool PrepareDefaultBody(ItemType clothType)
		{
			string defaultName = this.target.GetDefaultName(clothType);
			if (!string.IsNullOrEmpty(defaultName))
			{
				this.PrepareBodyLoad(defaultName, clothType);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The order matters: every load finishes first, then conflicting parts are released, then
		/// all cached parts attach. The new skin renderers join the tracked list last.
		/// </summary>
		public IEnumerator ProcessBody(List<ItemType> releaseList, List<SkinnedMeshRenderer> skinRenderList)
		{
			IEnumerator itor = this.LoadParts();
			while (itor.MoveNext())
			{
				yield return null;
			}
			this.UnloadBodyParts(releaseList);
			yield return null;
			// No character order is passed here.
			this.AttachToBone(new List<ItemType>(this.cachedExtractors.Keys), skinRenderList, null);
			this.mSkinRenderList.AddRange(skinRenderList);
			ShaderHelper.Draw2Player(this.roleBody);
		}

		/// <summary>
		/// For each slot, the cached part is taken and the attached one is detached. The new part
		/// is then bound as an extra or a body part, the old part is released, and the new one is
		/// recorded. Every slot must be present in cachedExtractors, or the indexer throws.
		/// </summary>
		private void AttachToBone(IList<ItemType> attachTypes, List<SkinnedMeshRenderer> skinRenderList, CharacterOrder order)
		{
			if (!GlobalFunc.CheckField("DressUpKit.AttachToBone", attachTypes, this.modelConfig))
			{
				return;
			}
			MakeUpExtractor makeUpExtractor = null;
			MakeUpExtractor attachedExtractor = null;
			for (int i = 0; i < attachTypes.Count; i++)
			{
				ItemType itemType = attachTypes[i];
				makeUpExtractor = this.cachedExtractors[itemType];
				this.extractors.TryGetValue(itemType, out attachedExtractor);
				this.cachedExtractors.Remove(itemType);
				this.DetachFromBone(itemType, attachedExtractor);
				if (this.modelConfig.IsExtraType(itemType))
				{
					ModelConfigData modelConfig = this.modelConfig.GetModelConfig(itemType);
					if (modelConfig != null)
					{
						this.AttachExtraToBone(itemType, makeUpExtractor as ModelExtractor, modelConfig.BoneTrans, modelConfig.OffsetPos, modelConfig.OffsetRot, order);
					}
				}
				else
				{
					this.AttachBodyToBone(itemType, makeUpExtractor as SkinExtractor, skinRenderList);
				}
				this.ReleaseBodyPart(itemType, attachedExtractor);
				// ReleaseBodyPart has already removed the old entry, so this records the new part.
				this.extractors[itemType] = makeUpExtractor;
			}
		}

		/// <summary>
		/// Steps every pending load once per frame. It walks backwards so RemoveAt does not skip an
		/// entry. It ends at once when nothing is queued.
		/// </summary>
		public IEnumerator LoadParts()
		{
			while (true)
			{
				for (int i = this.loadItors.Count - 1; i >= 0; i--)
				{
					if (!this.loadItors[i].MoveNext())
					{
						this.loadItors.RemoveAt(i);
					}
				}
				if (this.loadItors.Count == 0)
				{
					yield break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Null does nothing. A slot with nothing attached still goes through DetachFromBone, so
		/// socks or makeup defaults are restored.
		/// </summary>
		public void UnloadBodyParts(IEnumerable<ItemType> unloadParts)
		{
			if (unloadParts == null)
			{
				return;
			}
			MakeUpExtractor extor = null;
			foreach (ItemType unloadPart in unloadParts)
			{
				this.extractors.TryGetValue(unloadPart, out extor);
				this.DetachFromBone(unloadPart, extor);
				this.ReleaseBodyPart(unloadPart, extor);
			}
		}

		/// <summary>
		/// A null extractor leaves the map unchanged.
		/// </summary>
		private void ReleaseBodyPart(ItemType partType, MakeUpExtractor extor)
		{
			if (extor == null)
			{
				return;
			}
			this.extractors.Remove(partType);
			extor.Release();
		}

		/// <summary>
		/// Restores the default legs or head for socks or makeup. It then drops the part's skin
		/// renderers from tinting, forgets its objects and unbinds its physics skeleton.
		/// </summary>
		private void DetachFromBone(ItemType partType, MakeUpExtractor extor)
		{
			if (partType == ItemType.Socks)
			{
				this.ReplaceLegMats(null);
			}
			else if (partType == ItemType.Makeup)
			{
				this.ResetHeadMats();
			}
			List<GameObject> value = null;
			if (this.mBodyRenderLists.TryGetValue(partType, out value) && value != null)
			{
				foreach (GameObject item in value)
				{
					if (!(item == null) && !(item.renderer == null))
					{
						SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)item.renderer;
						if (skinnedMeshRenderer != null && this.HasSkinRenderer(skinnedMeshRenderer))
						{
							this.mSkinRenderList.Remove(skinnedMeshRenderer);
						}
					}
				}
				this.mBodyRenderLists.Remove(partType);
			}
			if (extor != null)
			{
				// Parts that are not skin extractors become null here, and the physics removal
				// then does nothing.
				this._RemovePhysicalSkeleton(extor as SkinExtractor);
			}
		}

		/// <summary>
		/// A skin change only re-tints the tracked renderers straight away. Any other slot runs the
		/// async load to completion.
		/// </summary>
		public IEnumerator LoadBodyPart(int skinId, ItemType partType, string partResName)
		{
			if (partType == ItemType.Skin)
			{
				this.LoadBodySkinSync(skinId);
			}
			else
			{
				IEnumerator itor = this.LoadBodyPartAsync(partType, partResName);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}

		private void LoadBodySkinSync(int skinId)
		{
			this.ChangeBodySkin(skinId, this.mSkinRenderList);
		}

		/// <summary>
		/// Waits for the lock, then queues the part and works out which slots conflict. For
		/// example, loading pants while a dress is on releases the dress and queues the default
		/// coat. The pants and coat then attach together, and the new skin renderers are tinted
		/// with the actor's skin id.
		/// </summary>
		private IEnumerator LoadBodyPartAsync(ItemType partType, string partResName)
		{
			while (this.lockProcess)
			{
				yield return null;
			}
			this.lockProcess = true;
			List<ItemType> releaseParts = new List<ItemType>();
			this.PrepareBodyLoad(partResName, partType);
			MakeUpExtractor extor = null;
			if (partType == ItemType.Coat || partType == ItemType.Pants)
			{
				if (this.extractors.TryGetValue(ItemType.Dress, out extor) && extor != null)
				{
					releaseParts.Add(ItemType.Dress);
					// Queues the default for whichever of coat and pants was not requested.
					this.PrepareDefaultBody((partType != ItemType.Coat) ? ItemType.Coat : ItemType.Pants);
				}
			}
			else if (partType == ItemType.Dress)
			{
				if (this.extractors.TryGetValue(ItemType.Coat, out extor) && extor != null)
				{
					releaseParts.Add(ItemType.Coat);
				}
				if (this.extractors.TryGetValue(ItemType.Pants, out extor) && extor != null)
				{
					releaseParts.Add(ItemType.Pants);
				}
			}
			else if (partType == ItemType.Gloves && this.extractors.TryGetValue(ItemType.Hand, out extor) && extor != null)
			{
				releaseParts.Add(ItemType.Hand);
			}
			List<SkinnedMeshRenderer> skinRenderList = new List<SkinnedMeshRenderer>();
			IEnumerator itor = this.ProcessBody(releaseParts, skinRenderList);
			while (itor.MoveNext())
			{
				yield return null;
			}
			this.ChangeBodySkin(this.target.SkinId, skinRenderList);
			ShaderHelper.Draw2Player(this.roleBody);
			this.lockProcess = false;
		}

		/// <summary>
		/// For the skin slot, the actor's skin id is re-applied only when isReinit is set.
		/// </summary>
		public IEnumerator UnloadBodyPart(ItemType clothType, bool isReinit)
		{
			if (clothType == ItemType.Skin)
			{
				if (isReinit)
				{
					this.ChangeBodySkin(this.target.SkinId, this.mSkinRenderList);
				}
			}
			else
			{
				IEnumerator itor = this.UnloadBodyPartAsync(clothType);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Acts only on an attached slot. When the slot has a default, that default is queued and
		/// replaces the part through AttachToBone. Otherwise the part is released. Removing a dress
		/// then queues default coat and pants, and removing gloves queues the default hand. The
		/// lock is cleared on both paths.
		/// </summary>
		public IEnumerator UnloadBodyPartAsync(ItemType clothType)
		{
			while (this.lockProcess)
			{
				yield return null;
			}
			this.lockProcess = true;
			MakeUpExtractor extor = null;
			if (this.extractors.TryGetValue(clothType, out extor) && extor != null)
			{
				List<ItemType> releaseTypes = new List<ItemType>();
				if (!this.PrepareDefaultBody(clothType))
				{
					releaseTypes.Add(clothType);
					if (clothType == ItemType.Dress)
					{
						this.PrepareDefaultBody(ItemType.Coat);
						this.PrepareDefaultBody(ItemType.Pants);
					}
					else if (clothType == ItemType.Gloves)
					{
						this.PrepareDefaultBody(ItemType.Hand);
					}
				}
				List<SkinnedMeshRenderer> skinRenderList = new List<SkinnedMeshRenderer>();
				IEnumerator itor = this.ProcessBody(releaseTypes, skinRenderList);
				while (itor.MoveNext())
				{
					yield return null;
				}
				this.ChangeBodySkin(this.target.SkinId, skinRenderList);
			}
			this.lockProcess = false;
		}

		/// <summary>
		/// Looks up the item's effect level data for each effect mount of the slot and parents a
		/// loaded effect at that mount. The collected list goes to PlayerEffect even when it is
		/// empty.
		/// </summary>
		public void AddEffect(ItemType itemType, int itemId)
		{
			if (null != this.playerEffect)
			{
				List<GameObject> effects = new List<GameObject>();
				List<Transform> effectTransformByPart = this.playerEffect.GetEffectTransformByPart(itemType);
				foreach (Transform item in effectTransformByPart)
				{
					Item itemById = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
					if (itemById != null)
					{
						EffectLevelEntry effectLevelData = ManufactureEffectDB.Instance.GetEffectLevelData(itemById.EffectData.Id, itemById.EffectData.Position, itemById.EffectData.Level);
						if (effectLevelData != null)
						{
							GameObject gameObject = effectLevelData.LoadEffect();
							if ((bool)gameObject)
							{
								gameObject.SetActive(false);
								gameObject.transform.parent = item;
								gameObject.transform.localPosition = Vector3.zero;
								gameObject.SetActive(true);
								effects.Add(gameObject);
							}
						}
					}
				}
				this.playerEffect.AddEffect(itemType, effects);
			}
		}

		public void RemoveEffect(ItemType type)
		{
			if (null != this.playerEffect)
			{
				this.playerEffect.RemoveEffect(type);
			}
		}

		public void ClearAllEffect()
		{
			if (null != this.playerEffect)
			{
				this.playerEffect.ClearAllEffect();
			}
		}

		/// <summary>
		/// Does nothing when the part has no physical skeleton. Otherwise it binds the skeleton and
		/// the part's dynamic bone data to the body's adapter.
		/// </summary>
		private void _AddPhysicalSkeleton(SkinExtractor extractor)
		{
			PhysicalSkeletonHolder physicalSkeleton = extractor.PhysicalSkeleton;
			if (null == physicalSkeleton)
			{
				return;
			}
			RuntimePhyAnimAdapter runtimePhyAnimAdapter = this._GetRuntimePhysicalAnimationAdapter();
			if (null == runtimePhyAnimAdapter)
			{
				Logger.LogWarning("[PHY] Can not find RuntimPhyAnimAdapter!");
			}
			else
			{
				runtimePhyAnimAdapter.BindPhysicalBone(physicalSkeleton);
				runtimePhyAnimAdapter.BindDynamicBoneRef(extractor, extractor.PhyDynamicData);
			}
		}

		private void _RemovePhysicalSkeleton(SkinExtractor extractor)
		{
			if (extractor == null)
			{
				return;
			}
			PhysicalSkeletonHolder physicalSkeleton = extractor.PhysicalSkeleton;
			if (null == physicalSkeleton)
			{
				return;
			}
			RuntimePhyAnimAdapter runtimePhyAnimAdapter = this._GetRuntimePhysicalAnimationAdapter();
			if (null == runtimePhyAnimAdapter)
			{
				Logger.LogWarning("[PHY] Can not find RuntimPhyAnimAdapter!");
			}
			else
			{
				runtimePhyAnimAdapter.UnbindPhysicalBone(physicalSkeleton);
			}
		}

		/// <summary>
		/// Adds the adapter to the body when it is missing and initialises it with the bone root.
		/// </summary>
		private RuntimePhyAnimAdapter _GetRuntimePhysicalAnimationAdapter()
		{
			if (null != this.roleBody)
			{
				RuntimePhyAnimAdapter runtimePhyAnimAdapter = this.roleBody.GetComponent<RuntimePhyAnimAdapter>();
				if (null == runtimePhyAnimAdapter)
				{
					runtimePhyAnimAdapter = this.roleBody.AddComponent<RuntimePhyAnimAdapter>();
					runtimePhyAnimAdapter.Init(this.roleBoneTrans);
				}
				return runtimePhyAnimAdapter;
			}
			return null;
		}

		/// <summary>
		/// Searches children and never creates an adapter. It only logs when none is found.
		/// </summary>
		public void EnableRuntimePhyAnim(bool enable)
		{
			RuntimePhyAnimAdapter componentInChildren = this.roleBody.GetComponentInChildren<RuntimePhyAnimAdapter>();
			if (null != componentInChildren)
			{
				componentInChildren.EnablePhyAnimation(enable);
			}
			else
			{
				Logger.LogWarning("[PHY] Can not find RuntimPhyAnimAdapter!");
			}
		}
	}
}
