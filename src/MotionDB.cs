/*
 * Scene component exposing, through a static Instance, per-scene motion sets and per-item-type
 * fitting animations, each found by linear search that returns the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MotionDB : MonoBehaviour
{
    public static MotionDB Instance;
	public List<MotionData> Motions=new List<MotionData>();

    public List<FittingMotionCfg> fittingMotion = new List<FittingMotionCfg>();
    void Awake()
    {
        // Instance is null until Awake runs, and a later Awake on another object replaces it.
        Instance = this;
    }

    public MotionData GetMotionDataByScene(GameScene scene)
    {
        return Motions.Find(delegate(MotionData m) { return m.Scene == scene; });
    }

    public FittingMotionCfg GetFittingMotion(ItemType itemType)
    {
        return fittingMotion.Find(delegate(FittingMotionCfg m) { return m.FittingType == itemType; });
    }
}

[Serializable]
public class MotionData
{
    public string Name;
    public GameScene Scene;
    public List<AnimData> Idles=new List<AnimData>();
    public List<AnimData> OtherAnims = new List<AnimData>();
    public float Interval;
    public string AnimationCtrol;
    public string FaceAnimationCtrol;

    public AnimData GetAnimDataByName(string name)
    {
        // Only OtherAnims is searched; names that appear only in Idles are not found.
        return OtherAnims.Find(delegate(AnimData m) { return m.Name == name; });
    }
}

[Serializable]
public class AnimData
{
    public string Name;
    public string FaceAnimName;
    public string BodyAnimName;
}

[Serializable]
public class FittingMotionCfg
{
    public ItemType FittingType;
    public AnimData MotionGroup;
}
