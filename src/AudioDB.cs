/*
 * A MonoBehaviour that exposes named music and sound clips through a static Instance, which Awake
 * sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioDB : MonoBehaviour
{
    public static AudioDB Instance;
    public List<AudioData> Musics = new List<AudioData>();
    public List<AudioData> Sounds = new List<AudioData>();

    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently awakened AudioDB wins.
        Instance = this;
    }
}
[Serializable]
public class AudioData
{
    public string name;
    public AudioClip clip;
}
