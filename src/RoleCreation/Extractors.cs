using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
    /// <summary>
    /// A loaded model asset split into what dressing needs. AssetName is the loaded file name
    /// ("hair_1.clh"), which the dressing code compares with item resource names.
    /// </summary>
    public class MakeUpExtractor
    {
        public string AssetName;

        public MakeUpExtractor(string assetName)
        {
            AssetName = assetName;
        }

        public virtual void Release()
        {
        }
    }

    /// <summary>
    /// A skinned part: its direct children are the parts bound onto the character's skeleton, and
    /// BoneNames holds, for each part with a renderer, the bone names its mesh is weighted to.
    /// </summary>
    public class SkinExtractor : MakeUpExtractor
    {
        public GameObject RawGameObject;
        public List<GameObject> SkinParts = new List<GameObject>();
        public List<string[]> BoneNames = new List<string[]>();
        public PhysicalSkeletonHolder PhysicalSkeleton;
        public OtomeStringHolder PhyDynamicData;

        public SkinExtractor(string assetName, GameObject raw) : base(assetName)
        {
            RawGameObject = raw;
            PhysicalSkeleton = raw.GetComponentInChildren<PhysicalSkeletonHolder>();
            PhyDynamicData = raw.GetComponent<OtomeStringHolder>();
            for (int i = 0; i < raw.transform.childCount; ++i)
            {
                GameObject part = raw.transform.GetChild(i).gameObject;
                if (PhysicalSkeleton != null && part == PhysicalSkeleton.gameObject)
                {
                    continue;
                }
                SkinParts.Add(part);
                SkinnedMeshRenderer render = part.renderer as SkinnedMeshRenderer;
                if (render == null)
                {
                    continue;
                }
                string[] names = PhyDynamicData != null ? PhyDynamicData.GetStringHolder(part.name) : null;
                if (names == null)
                {
                    Transform[] bones = render.bones ?? new Transform[0];
                    names = new string[bones.Length];
                    for (int j = 0; j < bones.Length; ++j)
                    {
                        names[j] = bones[j] != null ? bones[j].name : string.Empty;
                    }
                }
                BoneNames.Add(names);
            }
        }

        /// <summary>
        /// The parts were moved onto the character, so each is destroyed with the raw object.
        /// </summary>
        public override void Release()
        {
            foreach (GameObject part in SkinParts)
            {
                if (part != null)
                {
                    Object.Destroy(part);
                }
            }
            SkinParts.Clear();
            if (RawGameObject != null)
            {
                Object.Destroy(RawGameObject);
            }
            RawGameObject = null;
        }
    }

    /// <summary>
    /// A whole model hung on one bone (head, wings, hand-held items).
    /// </summary>
    public class ModelExtractor : MakeUpExtractor
    {
        public GameObject TotalModel;

        public ModelExtractor(string assetName, GameObject totalModel) : base(assetName)
        {
            TotalModel = totalModel;
        }

        public override void Release()
        {
            if (TotalModel != null)
            {
                Object.Destroy(TotalModel);
            }
            TotalModel = null;
        }
    }
}
