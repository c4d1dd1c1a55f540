/*
 * Tracks effect GameObjects per bone part of a character, plus the anchor transforms where each
 * part's effects go. Effects are stored as lists keyed by BonePart, and item types reach a part
 * through ItemType2BonePart, so the ItemType and BonePart overloads of add, remove and lookup
 * share the same entries. Adding to a part that already has effects destroys the old ones first,
 * and removing a part destroys every object in its list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class EffectPosData
{
    /// <summary>
    /// Inspector entry holding the anchor transforms for one bone part, found by Part in
    /// GetEffectTransformByPart.
    /// </summary>
    public string Tag;
    public BonePart Part;
    public List<Transform> Pos;
}


public class PlayerEffect : MonoBehaviour
{
    public List<EffectPosData> Positions = new List<EffectPosData>();
    /// <summary>
    /// Owns the effect objects: the stored list is the caller's list itself, and its objects are
    /// destroyed when the part is removed or replaced.
    /// </summary>
    private Dictionary<BonePart, List<GameObject>> mEquipedEffects = new Dictionary<BonePart, List<GameObject>>();


    public bool HasEffect(BonePart part)
    {
       return  mEquipedEffects.ContainsKey(part);
    }
    
    /// <summary>
    /// 移除部位特效
    /// </summary>
    public void RemoveEffect(ItemType type)
    {
        BonePart part = ItemType2BonePart(type);
        RemoveEffect(part);
    }

    /// <summary>
    /// 移除部位特效
    /// </summary>
    public void RemoveEffect(BonePart part)
    {
        List<GameObject> effects = null;
        // A part with no effects is ignored, so repeated removal does nothing.
        if (mEquipedEffects.TryGetValue(part, out effects))
        {
            for (int i = 0; i < effects.Count; i++)
            {
                Destroy(effects[i]);
            }
            mEquipedEffects.Remove(part);
        }
    }

    /// <summary>
    /// 增加部位特效
    /// </summary>
    public void AddEffect(ItemType type, List<GameObject> effect)
    {
        // An empty list is ignored, so existing effects on that part stay.
        if (effect.Count == 0)
        {
            return;
        }

        BonePart part = ItemType2BonePart(type);
        AddEffect(part, effect);
    }

    /// <summary>
    /// 增加部位特效
    /// </summary>
    public void AddEffect(BonePart part, List<GameObject> effect)
    {
        //实际不会发生的case，为安全起见先删除有的
        if (mEquipedEffects.ContainsKey(part))
        {
            RemoveEffect(part);
        }

        //添加新的
         mEquipedEffects.Add(part, effect);
    }

    public List<Transform> GetEffectTransformByPart(BonePart part)
    {
        // First entry for the part; null when none is configured.
        var item = Positions.Find(m => { return m.Part == part; });
        if(item != null)
        {
            return item.Pos;
        }
        return null;
    }

    public List<Transform> GetEffectTransformByPart(ItemType type)
    {
        BonePart part = ItemType2BonePart(type);
        return GetEffectTransformByPart(part);
    }

    /// <summary>
    /// 清空特效
    /// </summary>
    public void ClearAllEffect()
    {
        // Since every ItemType maps through ItemType2BonePart, this reaches only UpBody, Legs,
        // Waist, Head and Feet; entries added directly under another BonePart are not removed
        // here.
        foreach (ItemType ecp in Enum.GetValues(typeof(ItemType)))
        {
            RemoveEffect(ecp);
        }
    }

    /// <summary>
    /// 通过类型得到对应的bonepart
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private BonePart ItemType2BonePart(ItemType type)
    {
        // Coat, Pants, Dress, Hair and Shoes get their own parts; every other type, such as
        // Gloves, falls back to UpBody and so shares Coat's effects.
        BonePart part = BonePart.UpBody;
        if (ItemType.Coat == type)
        {
            part = BonePart.UpBody;
        }
        if (ItemType.Pants == type)
        {
            part = BonePart.Legs;
        }
        if (ItemType.Dress == type)
        {
            part = BonePart.Waist;
        }
        if (ItemType.Hair == type)
        {
            part = BonePart.Head;
        }
        if (ItemType.Shoes == type)
        {
            part = BonePart.Feet;
        }

        return part;
    }
}
