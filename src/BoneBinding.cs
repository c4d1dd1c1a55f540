/*
 * Ties one transform to another on a character. At start it looks among the renderer's bones for
 * the one named like boneToBind and, if EnableBoneReplace is set, puts boneSource into that slot.
 * When EnableUpdate is set, each frame copies boneSource's world position and rotation onto
 * boneToBind.
 */
using UnityEngine;

public class BoneBinding : MonoBehaviour 
{
    public Transform boneSource;
    public Transform boneToBind;

    public SkinnedMeshRenderer boneToBindMeshRenderer;

    public bool EnableUpdate;

    public bool EnableBoneReplace;

	void Start () 
	{
        string name = boneToBind.name;
        Logger.Log("Binding bone name: " + name);

        Transform transFromBindMesh;
        //查找boneToBindMesh中可以绑定的骨骼
        for (int i = 0 ; i < boneToBindMeshRenderer.bones.Length ; i++)
        {
            transFromBindMesh = boneToBindMeshRenderer.bones[i];
            if (transFromBindMesh.name == name)
            {
                // Stops at the first bone whose name matches, so any later bone with the same name
                // is left alone.
                Logger.Log("Find the bone need binding! Index is " + i);
                if (EnableBoneReplace)
                {
                    // The bones array is copied, edited and assigned back, because changing the
                    // returned array by itself does not change the renderer.
                    var bones = boneToBindMeshRenderer.bones;
                    bones[i] = boneSource;
                    boneToBindMeshRenderer.bones = bones;
                }
                Logger.Log("Binding Success!");
                return;
            }
        }
        Logger.Log("Can not find bone with name " + name + ". Binding Failed!");
	}

    void Update()
    {
        if (EnableUpdate)
        {
            boneToBind.position = boneSource.position;
            boneToBind.rotation = boneSource.rotation;
        }
    }
}
