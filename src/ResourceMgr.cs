/*
 * Maps two asset-kind enums to Resources folders and loads assets, either at once or in a
 * coroutine, through one path-keyed cache. When the caller asks for a GameObject, Object or
 * Component, a prefab comes back as a fresh instance. LoadAsset and LoadAssetAsync resolve the
 * path through FolderOf, read or fill loadedAssets through Load or Keep, then pass the source to
 * Instance. Model bundles take a separate WWW route that wraps one instantiated model in an
 * extractor and reports it through a callback, with a blocking wrapper that pumps the same
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AssetManage;
using RoleCreation;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's assets from Resources, each kind from its own folder (see FolderOf). A prefab
/// asked for as a GameObject, a Component or a plain Object comes back as a new instance (named like
/// the prefab), or as the component T on it; other assets come back as they are. Loaded assets are
/// cached by path, so the same asset may be unloaded through either enum.
/// Character models (.clh) are asset bundles read through WWW into Skin/Model extractors.
/// </summary>
public static class ResourceMgr
{
    /// <summary>
    /// Keyed by folder plus name. A destroyed Unity object compares equal to null, so such an entry
    /// is loaded again rather than returned.
    /// </summary>
    static Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();

    /// <summary>
    /// An unlisted value yields an empty folder, so the name is read from the Resources root.
    /// </summary>
    static string FolderOf(ResourcesType type)
    {
        switch (type)
        {
            case ResourcesType.Scene: return "Scenes/";
            case ResourcesType.Prefabs: return GameConfig.Path_Prefabs;
            case ResourcesType.Texture: return GameConfig.s_TextureDir;
            case ResourcesType.Effect: return "Effects/";
            case ResourcesType.ChangeClothEffect: return "Effects/ChangeCloth/";
            case ResourcesType.ExtraModel: return "Models/";
            case ResourcesType.Exprossion: return "Expressions/";
            case ResourcesType.BGM: return GameConfig.s_BGMDir;
            case ResourcesType.Voice: return GameConfig.s_VoiceDir;
            case ResourcesType.Sound: return GameConfig.s_SoundDir;
        }
        return string.Empty;
    }

    static string FolderOf(AssetType type)
    {
        switch (type)
        {
            case AssetType.Prefab:
            case AssetType.AssetPrefab: return GameConfig.Path_Prefabs;
            case AssetType.Texture: return GameConfig.s_TextureDir;
            case AssetType.AnimeCtrl: return GameConfig.Path_AniController;
            case AssetType.AnimeClip: return "Animations/";
            case AssetType.Material: return GameConfig.MaterialDir;
            case AssetType.Audio: return GameConfig.s_AudioDir;
            case AssetType.Scene: return "Scenes/";
            case AssetType.Shader: return "Shaders/";
        }
        return string.Empty;
    }

    public static T LoadAsset<T>(ResourcesType type, string name) where T : Object
    {
        return Instance<T>(Load(FolderOf(type) + name, typeof(T)));
    }

    public static T LoadAsset<T>(AssetType type, string name) where T : Object
    {
        return Instance<T>(Load(FolderOf(type) + name, typeof(T)));
    }

    /// <summary>
    /// The instance is made even when nobody takes it (onLoaded null).
    /// </summary>
    public static IEnumerator LoadAssetAsync<T>(ResourcesType type, string name, Action<T> onLoaded) where T : Object
    {
        string path = FolderOf(type) + name;
        Object asset;
        // Same cache test as Load. On a hit nothing is yielded, so onLoaded runs on the first
        // MoveNext.
        if (!loadedAssets.TryGetValue(path, out asset) || null == asset)
        {
            ResourceRequest request = Resources.LoadAsync(path, LoadType(typeof(T)));
            while (!request.isDone)
            {
                yield return null;
            }
            // A failed load is logged and not cached; Instance then gives null, so onLoaded
            // receives null.
            asset = Keep(path, request.asset);
        }
        T result = Instance<T>(asset);
        if (null != onLoaded)
        {
            onLoaded(result);
        }
    }

    public static void UnloadAsset(AssetType type, string name)
    {
        Unload(FolderOf(type) + name, true);
    }

    /// <summary>
    /// Drops the loaded source only; what was made from it stays.
    /// </summary>
    public static void UnloadMirroring(AssetType type, string name)
    {
        Unload(FolderOf(type) + name, false);
    }

    public static bool ResourceExists(GameFileType type, string name)
    {
        return null != GameFileUtil.GetFilePath(type, name, GameFileUseType.NoLogRead);
    }

    /// <summary>
    /// Loads a model bundle (a file:// path of a .clh) at once.
    /// </summary>
    public static MakeUpExtractor LoadModelAsset(ModelResType type, string wwwPath)
    {
        MakeUpExtractor result = null;
        IEnumerator itor = LoadModelAsset(type, wwwPath, extractor => result = extractor);
        // Pumps the coroutine on the calling thread: each yield comes straight back here, so this
        // loops until the WWW reports done and the callback has set result.
        while (itor.MoveNext())
        {
        }
        return result;
    }

    /// <summary>
    /// onLoaded gets null when the bundle can't be read.
    /// </summary>
    public static IEnumerator LoadModelAsset(ModelResType type, string wwwPath, Action<MakeUpExtractor> onLoaded)
    {
        MakeUpExtractor extractor = null;
        if (!string.IsNullOrEmpty(wwwPath))
        {
            using (WWW www = new WWW(wwwPath))
            {
                while (!www.isDone)
                {
                    yield return null;
                }
                // An error text, or a bundle whose main asset is not a GameObject, leads to the
                // warning branch, and onLoaded still runs with null.
                AssetBundle bundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
                GameObject asset = null != bundle ? bundle.mainAsset as GameObject : null;
                if (null != asset)
                {
                    string assetName = Path.GetFileName(wwwPath);
                    GameObject model = Object.Instantiate(asset);
                    model.name = asset.name;
                    // Body and Skin models are split into bound parts by SkinExtractor; any other
                    // type is kept whole by ModelExtractor.
                    if (type == ModelResType.Body || type == ModelResType.Skin)
                    {
                        extractor = new SkinExtractor(assetName, model);
                    }
                    else
                    {
                        extractor = new ModelExtractor(assetName, model);
                    }
                }
                else
                {
                    Logger.LogWarning("Can't load model {0} {1}", wwwPath, www.error);
                }
            }
        }
        if (null != onLoaded)
        {
            onLoaded(extractor);
        }
    }

    static Type LoadType(Type type)
    {
        // A Component type is loaded as its GameObject (T = Animator loads a GameObject), so that
        // Instance can clone the prefab and take T off the clone.
        return typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type;
    }

    static Object Load(string path, Type type)
    {
        Object asset;
        if (loadedAssets.TryGetValue(path, out asset) && null != asset)
        {
            return asset;
        }
        return Keep(path, Resources.Load(path, LoadType(type)));
    }

    static Object Keep(string path, Object asset)
    {
        if (null != asset)
        {
            loadedAssets[path] = asset;
        }
        else
        {
            Logger.LogError("Can't load resource {0}.", path);
        }
        return asset;
    }

    static T Instance<T>(Object asset) where T : Object
    {
        GameObject prefab = asset as GameObject;
        // A prefab is cloned only when asked for as Object, GameObject or a Component. T =
        // Texture2D returns the asset itself, and T = Material on a prefab gives null from the
        // cast.
        if (null == prefab || !(typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T))))
        {
            return asset as T;
        }
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (!typeof(Component).IsAssignableFrom(typeof(T)))
        {
            return go as T;
        }
        // Only the clone's root is searched, not its children.
        T component = go.GetComponent(typeof(T)) as T;
        if (null == component)
        {
            Logger.LogError("Prefab {0} has no {1}.", prefab.name, typeof(T).Name);
            // A clone without T is destroyed so no orphan stays in the scene, and null is
            // returned.
            Object.Destroy(go);
        }
        return component;
    }

    static void Unload(string path, bool unloadAsset)
    {
        Object asset;
        if (!loadedAssets.TryGetValue(path, out asset))
        {
            return;
        }
        // The entry is removed even when the asset is kept, so the next load reads Resources
        // again.
        loadedAssets.Remove(path);
        // Resources.UnloadAsset does not take GameObjects, so prefabs are only dropped from the
        // cache.
        if (unloadAsset && null != asset && !(asset is GameObject))
        {
            Resources.UnloadAsset(asset);
        }
    }
}
