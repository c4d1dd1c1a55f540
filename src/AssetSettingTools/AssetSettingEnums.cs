/*
 * Enumerations for asset import settings: the asset kind, the target platform, the role a texture
 * plays, and the texture format to produce.
 */
namespace AssetSettingTools
{
    /// <summary>
    /// This shares its name with the AssetType in AssetManage, so a file that imports both
    /// namespaces must qualify the name or the compiler reports it as ambiguous.
    /// </summary>
    public enum AssetType
    {
        Texture = 0,
        Audio = 1,
    }

    public enum PlatformType
    {
        Windos64 = 0,
        Iphone = 1,
        Android = 2,
    }

    public enum TextureAssetType
    {
        None = 0,
        Model = 1,
        Atlas = 2,
        Scene = 3,
        Background = 4,
        Sprite = 5,
        Effect = 6,
    }

    public enum TextureFormatType
    {
        RGB_DXT1 = 0,
        RGBA_DXT5 = 1,
        RGB_ETC_4BIT = 2,
        RGB_PVRTC_4BIT = 3,
        RGBA_PVRTC_4BIT = 4,
        RGB_16BIT = 5,
        RGBA_16BIT = 6,
        RGBA_32BIT = 7,
    }
}
