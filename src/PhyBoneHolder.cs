/*
 * Records physics bones under a model, with each bone's local pose and its parent's path from the
 * hierarchy root.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhyBoneHolder : MonoBehaviour
{
    [System.Serializable]
    public class BoneInfo
    {
        public string PareantName;
        public Transform PhyBone;
        public Vector3 Pos = Vector3.zero;
        public Quaternion Rot = Quaternion.identity;
    }

    public List<BoneInfo> PhyBoneInfos = new List<BoneInfo>();

    public void SaveBones(Transform phyBone)
    {
        BoneInfo info = new BoneInfo();
        // phyBone must have a parent, because the path walk reads the parent's name.
        info.PareantName = GetTransfromPathName(phyBone.parent);
        info.PhyBone = phyBone;
        info.Pos = phyBone.localPosition;
        info.Rot = phyBone.localRotation;
        PhyBoneInfos.Add(info);
    }

    /// <summary>
    /// Builds a slash-joined path that leaves out the root. For root R with children A, B and t,
    /// the result is "A/B/t". For a root transform, the result is just its own name.
    /// </summary>
    public static string GetTransfromPathName(Transform t)
    {
        string path = t.name;
        Transform rootT = t.parent;
        while (rootT != null && t.root != rootT)
        {
            path = rootT.name + "/" + path;
            rootT = rootT.parent;
        }
        return path;
    }
}
