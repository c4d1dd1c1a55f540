/*
 * Maps clothing effect ids to effect prefabs: a serialized list pairs each id with an asset name,
 * and GetEffectById loads that asset from the Effect resources through ResourceMgr, using the
 * instance published in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Server

public class ClothEffectDB : MonoBehaviour
{
    public static ClothEffectDB Instance;
    public List<EffectData> Effects = new List<EffectData>();

    public ClothEffectDB()
    {
    }

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GetEffectById(int id)
    {
        // Id 0 means no effect and returns null without logging an error.
        if (id == 0)
        {
            return null;
        }

        GameObject result = null;
        EffectData data = Effects.Find((EffectData m) => { return m.id == id; });
        if (data != null)
        {
            result = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, data.name);
        }
        else
        {
            Logger.LogError("Load clothingEffect failed id is " + id);
        }

        return result;
    }
}

[Serializable]
public class EffectData
{
    public string name;
    public int id;
}

#endregion
