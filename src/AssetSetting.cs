/*
 * Holds per-platform asset settings on a component: texture import entries in AssetCfg records,
 * plus two name lists that decide which assets are culled for iOS or Android. Both public culling
 * checks go through one substring test, so a list entry matches anywhere inside an asset name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetSetting : MonoBehaviour
{
    [SerializeField]
    public AssetCfg[] Cfgs;
    public string[] CullNamesIOS;
    public string[] CullNamesAndroid;

    public bool IsCulledAndroid(string assetName)
    {
        return IsCulled(CullNamesAndroid, assetName);
    }

    public bool IsCulledIOS(string assetName)
    {
        return IsCulled(CullNamesIOS, assetName);
    }

    /// <summary>
    /// Returns true as soon as any entry occurs as a substring of assetName, and a null list culls
    /// nothing. Example: the entry "_hd" culls "icon_hd.png" but not "icon.png".
    /// </summary>
    private bool IsCulled(string[] cullList, string assetName)
    {
        if (cullList == null)
            return false;

        for (int i = cullList.Length - 1; i >= 0; --i)
        {
            if (assetName.Contains(cullList[i]))
                return true;
        }

        return false;
    }
}

/// <summary>
/// Serializable record that pairs an asset path and file filters with a target platform and texture
/// import settings; it holds no logic of its own.
/// </summary>
[Serializable]
public class AssetCfg
{
    public string Tag;
    public BuildTarget Platform;
    public string AssetPath;
    public List<string> FileFilter;
    public bool ContainSub;
    public TextureImporterType ImporterType;
    public TextureImporterFormat Format;

    public enum BuildTarget
    {
        StandaloneOSXUniversal = 2,
        StandaloneOSXIntel = 4,
        StandaloneWindows = 5,
        iPhone = 9,
        Android = 13,
        StandaloneWindows64 = 19
    }

    // For AssetImporter, what kind of asset is contained within.
    public enum TextureImporterType
    {
        Image = 0,
        Bump = 1,
        GUI = 2,
        Reflection = 3,
        Cookie = 4,
        Advanced = 5,
        Lightmap = 6,
        Cursor = 7,
        Sprite = 8
    }

    // When importing an image, how should it be uploaded to graphic card memory - quality / size / storage format and so on.
    public enum TextureImporterFormat
    {
        Alpha8 = 1,
        ARGB16 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB16 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA16 = 13,
        PVRTC_RGB2 = 30,
        PVRTC_RGBA2 = 31,
        PVRTC_RGB4 = 32,
        PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34,
        ETC2_RGB4 = 45,
        ETC2_RGB4_PUNCHTHROUGH_ALPHA = 46,
        ETC2_RGBA8 = 47
    }
}
