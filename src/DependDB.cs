/*
 * Stores asset bundle dependency trees: each node names a main asset with its type and lists its
 * direct dependencies. GetNode finds a tree by name and type through the instance set in Awake and
 * cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;
using AssetManage;
using UnityEngine;

[Serializable]
public class BundleTreeNode : BundleDependNode
{
    public List<BundleDependNode> DirectDependence = new List<BundleDependNode>();
}

[Serializable]
public class BundleDependNode
{
    public string Name;
    public AssetType MainAssetType;
}

public class DependDB : MonoBehaviour
{
    public static DependDB Instance;

    public List<BundleTreeNode> Trees = new List<BundleTreeNode>();

    public DependDB()
    {
    }

    public BundleTreeNode GetNode(string assetName, AssetType assetType)
    {
        BundleTreeNode result = null;

        // Scanning from the end means a later duplicate entry wins over an earlier one; no match
        // returns null.
        for (var i = Trees.Count - 1; i >= 0; i--)
        {
            result = Trees[i];
            if (result.MainAssetType != assetType)
                continue;

            if (result.Name == assetName)
            {
                return result;
            }
        }

        return null;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
