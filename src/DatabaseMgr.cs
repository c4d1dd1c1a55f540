/*
 * Caches database MonoBehaviours by GameDB value, loading each from a prefab named after that
 * value through ResourceMgr the first time it is requested. Requests marked global go through
 * LoadAndKeepDB, which activates the database and moves it under one persistent "__Databases__"
 * object so it outlives scene loads; LoadAndKeepDBAsync does the same as a coroutine. Every path
 * shares the curGameDBs dictionary, and after each scene change RemoveNullDB drops entries whose
 * objects were destroyed and unloads their prefabs. DestroyDB removes one entry explicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetManage;
using UnityEngine;

public static class DatabaseMgr
{
    static Dictionary<GameDB, MonoBehaviour> curGameDBs;
    static Transform databaseParent;

    static DatabaseMgr()
    {
        curGameDBs = new Dictionary<GameDB, MonoBehaviour>();
        databaseParent = null;

        // Subscribed once, when the static class is first used, so the cleanup runs after every
        // later scene change.
        Messenger<MsgGlobal>.Listen<GameScene>(MsgGlobal.AfterSceneChange, RemoveNullDB);
    }

    #region game dbs
    static void SetParent(Transform child)
    {
        // The persistent parent is created lazily on first use and reused afterwards.
        if (null == databaseParent)
        {
            GameObject go = new GameObject("__Databases__");
            databaseParent = go.transform;
            SpecialObjManager.DontDestroyOnLoad(go, true);
        }
        if (null != child)
        {
            child.parent = databaseParent;
        }
    }

    public static T GetGameDB<T>(bool isGlobal = false) where T : MonoBehaviour
    {
        // The GameDB member must be named exactly like the type; otherwise Enum.Parse throws an
        // ArgumentException.
        var dbType = (GameDB) Enum.Parse(typeof(GameDB), typeof(T).Name);
        return GetGameDB<T>(dbType, isGlobal);
    }
    public static T GetGameDB<T>(GameDB dbType, bool isGlobal = false) where T : MonoBehaviour
    {
        T result = null;

        MonoBehaviour db = null;
        // Unity's overloaded null check also treats a destroyed object still in the dictionary as
        // missing, so it gets loaded again.
        if (!curGameDBs.TryGetValue(dbType, out db) || null == db)
        {
            db = isGlobal ? LoadAndKeepDB<T>(dbType) : LoadDB<T>(dbType);
        }

        if (null != db)
        {
            result = db as T;
        }

        if (null == result)
        {
            Logger.LogError("Can't find Database : {0}", dbType);
        }
        return result;
    }

    static T LoadDB<T>(GameDB dbType) where T : MonoBehaviour
    {
        MonoBehaviour db = null;
        if (!curGameDBs.TryGetValue(dbType, out db) || null == db)
        {
            db = (MonoBehaviour)ResourceMgr.LoadAsset<T>(ResourcesType.Prefabs, dbType.ToString());
            if (null != db)
            {
                curGameDBs[dbType] = db;
            }
        }
        if (null == db)
        {
            Logger.LogError(string.Format("Load {0} failed !", dbType));
            // A failed load leaves no entry behind, so the next request tries again.
            curGameDBs.Remove(dbType);
        }
        return db as T;
    }

    public static T LoadAndKeepDB<T>(GameDB name) where T : MonoBehaviour
    {
        MonoBehaviour dbGo = null;
        if (!curGameDBs.TryGetValue(name, out dbGo) || null == dbGo)
        {
            dbGo = LoadDB<T>(name);
        }

        if (null != dbGo)
        {
            curGameDBs[name] = dbGo;
            dbGo.gameObject.SetActive(true);
            //親を変更して保留
            SetParent(dbGo.transform);
        }

        return dbGo as T;
    }

    public static IEnumerator LoadAndKeepDBAsync(GameDB dbName)
    {
        MonoBehaviour dbGo = null;
        if (curGameDBs.TryGetValue(dbName, out dbGo) && null != dbGo)
        {
            yield break;
        }

        // The callback stores and reparents the loaded database, then unloads the mirrored prefab
        // whether or not the load succeeded.
        var itor = ResourceMgr.LoadAssetAsync<MonoBehaviour>(ResourcesType.Prefabs, dbName.ToString(), (o) =>
        {
            MonoBehaviour go = o as MonoBehaviour;
            if (null != go)
            {
                go.gameObject.SetActive(true);
                //親を変更して保留
                SetParent(go.transform);
                curGameDBs[dbName] = go;
            }
            else
            {
                Logger.LogError(string.Format("Load {0} failed !", dbName));
            }
            ResourceMgr.UnloadMirroring(AssetType.Prefab, dbName.ToString());			//ミラーリングアンロード
        });

        // The loader's enumerator is stepped by hand, once per frame, until it finishes.
        while (itor.MoveNext())
        {
            yield return null;
        }
        
    }

    public static void DestroyDB(GameDB dbType)
    {
        MonoBehaviour db;
        if (curGameDBs.TryGetValue(dbType, out db))
        {
            curGameDBs.Remove(dbType);

            if (null != db)
            {
                // The object is detached from the persistent parent before Destroy. Its whole
                // GameObject is destroyed here, together with its children.
                db.transform.parent = null;

                UnityEngine.Object.Destroy(db.gameObject);
            }

            ResourceMgr.UnloadAsset(AssetType.Prefab, dbType.ToString());
        }
    }

    static void RemoveNullDB(GameScene scene)
    {
        List<GameDB> nullDBs = new List<GameDB>();
        // Keys are collected first because removing from a dictionary while enumerating it throws.
        foreach (var db in curGameDBs)
        {
            // An entry counts as dead when Unity reports its object destroyed or that object is
            // named "null".
            if (null == db.Value || db.Value.name == "null")
            {
                nullDBs.Add(db.Key);
            }
        }

        for (int i = nullDBs.Count - 1; i >= 0; i--)
        {
            GameDB dbType = nullDBs[i];

            curGameDBs.Remove(dbType);

            ResourceMgr.UnloadAsset(AssetType.Prefab, dbType.ToString());
        }
    }
    #endregion
}
