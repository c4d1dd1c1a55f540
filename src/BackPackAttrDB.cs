/*
 * Holds a serialized list of skill attribute rows (id, description, sprite name and color) and
 * publishes the most recently awakened instance through a static field so a row can be found by
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class skillAttrdata :iData
{
    public int id;
    public string des;
    public string spriteName;
    public Color targetColor;
    
}
[Serializable]
public class BackPackAttrDB : MonoBehaviour
{
    public static BackPackAttrDB Instance;
    [SerializeField]
    public List<skillAttrdata> AllSkillAttr = new List<skillAttrdata>();

    public skillAttrdata getSkillAttrDataByID(int id)
    {
        return AllSkillAttr.Find(m => m.id == id);
    }

    void Awake()
    {
        Instance = this;
    }
}
