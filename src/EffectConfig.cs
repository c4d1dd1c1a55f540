/*
 * Describes one dress-up effect, the bone it attaches to with an offset, and lazily loads its
 * prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectConfig
{
    public ItemType DressUpPart;
    public EClothPart EffectPart;
    private GameObject Effect;
    public string EffectName;
    public string AttachBone;
    public Vector3 Offset;

    public GameObject GetPrefab()
    {
        // A failed load caches null, so each later call retries the load and warns again.
        if (null == Effect)
        {
            var prefab = ResourceMgr.LoadAsset<GameObject>(ResourcesType.ChangeClothEffect, EffectName);
            if (null == prefab)
            {
                Logger.LogWarning("Can not load cloth effect {0}", this.EffectName);
            }
            Effect = prefab;
        }
        return Effect;
    }
}
