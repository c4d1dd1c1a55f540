/*
 * Keeps a list of per-item-type attachment settings on the display body and looks entries up by
 * type. Types flagged IsExtra are loaded by the dress kit as whole models and placed at BoneTrans
 * with the offsets, instead of being skinned onto the skeleton.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ModelConfig : MonoBehaviour
{
    public List<ModelConfigData> Configs = new List<ModelConfigData>();

    public ModelConfigData GetModelConfig(ItemType type)
    {
        // Returns the first entry whose Type matches, or null when none does; later entries with
        // the same type are never reached.
        return Configs.Find(m => m.Type == type);
    }

    public bool IsExtraType(ItemType type)
    {
        ModelConfigData config = GetModelConfig(type);
        // A type with no entry counts as not extra, so the dress kit treats it as a skinned item.
        return (config != null && config.IsExtra);
    }
}

[System.Serializable]
public class ModelConfigData
{
    public string Tag;
    public bool IsExtra;
    public ItemType Type;
    public Transform BoneTrans;
    public Vector3 OffsetPos;
    public Vector3 OffsetRot;
}
