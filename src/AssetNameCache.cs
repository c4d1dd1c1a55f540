using System.Collections.Generic;
using AssetManage;

/// <summary>
/// Remembers the assets an owner loaded, by kind and name, so that it can unload them all when it
/// goes away. A name cached twice is unloaded once.
/// </summary>
public class AssetNameCache
{
    List<KeyValuePair<AssetType, string>> assets = new List<KeyValuePair<AssetType, string>>();

    public void Cache(AssetType type, string name)
    {
        KeyValuePair<AssetType, string> asset = new KeyValuePair<AssetType, string>(type, name);
        if (!assets.Contains(asset))
        {
            assets.Add(asset);
        }
    }

    public void UnloadAll()
    {
        foreach (KeyValuePair<AssetType, string> asset in assets)
        {
            ResourceMgr.UnloadAsset(asset.Key, asset.Value);
        }
        assets.Clear();
    }
}
