/*
 * Categories of loadable assets; None is 0, which is the value an unassigned field of this type
 * holds.
 */
namespace AssetManage
{
    public enum AssetType
    {
        None = 0,
        Prefab = 1,
        AssetPrefab = 2,
        Texture = 3,
        AnimeCtrl = 4,
        AnimeClip = 5,
        Material = 6,
        Audio = 7,
        Scene = 8,
        Shader = 9,
        Single = 10,
    }
}
