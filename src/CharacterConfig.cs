/*
 * Looks up per-character-type settings from a list filled in the inspector, reached through a
 * static Instance that Awake sets. Each getter finds the matching RoleConfig and returns its bone,
 * animation-controller or face-controller name, or null when no entry has that type. CanDressUp
 * returns false in that case. Instance is only valid after this component's Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class RoleFactoryDB : MonoBehaviour
{
    /// <summary>
    /// Each RoleFactoryDB overwrites this in Awake, so the last one to wake is the one callers
    /// reach.
    /// </summary>
    public static RoleFactoryDB Instance;
    public List<RoleConfig> BoneConfigs = new List<RoleConfig>();
    private void Awake()
    {
        Instance = this;
    }
    public string GetBoneNameByType(CharacterType type)
    {
        RoleConfig config = GetRoleConfig(type);
        if (config != null)
        {
            return config.BoneName;
        }

        return null;
    }

    public bool CanDressUp(CharacterType type)
    {
        RoleConfig config = GetRoleConfig(type);
        return config != null && config.CanDressUp;
    }

    RoleConfig GetRoleConfig(CharacterType type)
    {
        // List.Find returns the first entry with a matching Type, so later duplicates are ignored;
        // it returns null when none match.
        return BoneConfigs.Find(m => { return m.Type == type; });
    }

    public string GetAnimCtrlName(CharacterType type)
    {
        RoleConfig config = GetRoleConfig(type);
        if (config != null)
        {
            return config.AnimCtrlName;
        }

        return null;
    }

    public string GetFaceCtrlName(CharacterType type)
    {
        RoleConfig config = GetRoleConfig(type);
        if (config != null)
        {
            return config.FaceCtrlName;
        }

        return null;
    }
}
[Serializable]
public class RoleConfig
{
    public string Tag;
    public CharacterType Type;
    public string BoneName;
    public string AnimCtrlName;
    public string FaceCtrlName;

    public bool CanDressUp;
}
