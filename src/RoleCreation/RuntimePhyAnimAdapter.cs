using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
    /// <summary>
    /// Keeps the physics bones of the worn parts on the character's skeleton: each part's physical
    /// skeleton hangs under the bone of the same name as its parent had, and leaves with the part.
    /// </summary>
    public class RuntimePhyAnimAdapter : MonoBehaviour
    {
        private Transform m_BoneRoot;
        private List<PhysicalSkeletonHolder> m_Skeletons = new List<PhysicalSkeletonHolder>();
        private Dictionary<SkinExtractor, OtomeStringHolder> m_DynamicRefs = new Dictionary<SkinExtractor, OtomeStringHolder>();
        private bool m_Enable = true;

        public void Init(Transform boneRoot)
        {
            m_BoneRoot = boneRoot;
        }

        public void BindPhysicalBone(PhysicalSkeletonHolder skeleton)
        {
            if (skeleton == null || m_Skeletons.Contains(skeleton))
            {
                return;
            }
            Transform parent = skeleton.transform.parent;
            Transform bone = parent != null ? m_BoneRoot.Find(parent.name) : null;
            skeleton.transform.parent = bone != null ? bone : m_BoneRoot;
            skeleton.gameObject.SetActive(m_Enable);
            m_Skeletons.Add(skeleton);
        }

        public void UnbindPhysicalBone(PhysicalSkeletonHolder skeleton)
        {
            if (!m_Skeletons.Remove(skeleton))
            {
                return;
            }
            foreach (SkinExtractor extractor in new List<SkinExtractor>(m_DynamicRefs.Keys))
            {
                if (extractor.PhysicalSkeleton == skeleton)
                {
                    m_DynamicRefs.Remove(extractor);
                }
            }
            if (skeleton != null)
            {
                Destroy(skeleton.gameObject);
            }
        }

        /// <summary>
        /// Remembers the bone name table of a part so its bones can be found again by name.
        /// </summary>
        public void BindDynamicBoneRef(SkinExtractor extractor, OtomeStringHolder data)
        {
            if (data != null)
            {
                m_DynamicRefs[extractor] = data;
            }
        }

        public void EnablePhyAnimation(bool enable)
        {
            m_Enable = enable;
            foreach (PhysicalSkeletonHolder skeleton in m_Skeletons)
            {
                if (skeleton != null)
                {
                    skeleton.gameObject.SetActive(enable);
                }
            }
        }
    }
}
