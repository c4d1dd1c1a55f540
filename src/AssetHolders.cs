using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI atlases by name, from the prefabs "Atlas/&lt;name&gt;" in Resources (kept once loaded).
/// </summary>
public static class AtlasHolder
{
    const string AtlasDir = "Atlas/";
    static Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();

    public static UIAtlas GetAtlas(string atlasName)
    {
        UIAtlas atlas;
        if (!atlases.TryGetValue(atlasName, out atlas) || null == atlas)
        {
            atlas = Resources.Load<UIAtlas>(AtlasDir + atlasName);
            atlases[atlasName] = atlas;
        }
        return atlas;
    }
}

/// <summary>
/// The skeleton prefabs the characters are built on, "Bones/&lt;name&gt;" in Resources.
/// </summary>
public static class BonesHolder
{
    const string BonesDir = "Bones/";

    public static Object GetBone(string boneName)
    {
        return Resources.Load<GameObject>(BonesDir + boneName);
    }
}

/// <summary>
/// The skin materials a character wears where no cloth or make-up brings its own.
/// </summary>
public static class DefaultSkinHolder
{
    const string SkinDir = "Materials/Skin/";
    static Material[] defaultHeadMats;

    public static Material[] DefaultHeadMats
    {
        get
        {
            if (null == defaultHeadMats || null == defaultHeadMats[0])
            {
                defaultHeadMats = new Material[] { Resources.Load<Material>(SkinDir + "DefaultHead") };
            }
            return defaultHeadMats;
        }
    }

    public static Material GetDefaultLegSkinMat(bool isMale)
    {
        return Resources.Load<Material>(SkinDir + (isMale ? "DefaultLegMale" : "DefaultLegFemale"));
    }
}

/// <summary>
/// Marks the root of the physics-driven bones (skirt, hair) inside a skin model.
/// </summary>
public class PhysicalSkeletonHolder : MonoBehaviour
{
}

/// <summary>
/// Puts the player's renderers on the model layer, which the model camera draws; Disable takes the
/// last player drawn back off it.
/// </summary>
public static class ShaderHelper
{
    const int ModelLayer = 8;
    static GameObject player;

    public static void Draw2Player(GameObject playerBody)
    {
        player = playerBody;
        if (null != player)
        {
            NGUITools.SetLayer(player, ModelLayer);
        }
    }

    public static void Disable()
    {
        if (null != player)
        {
            NGUITools.SetLayer(player, 0);
        }
        player = null;
    }
}
