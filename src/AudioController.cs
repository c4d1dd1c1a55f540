/*
 * Plays background music, sound effects and voice lines for the game through a single persistent
 * AudioController singleton that owns one AudioSource per ClipType value. Awake claims the
 * singleton, replaces the scene's audio listeners with its own, builds the sources and adds a
 * TweenVolume, and Start then applies the saved mute settings. Music, string-named sounds and
 * voices go through the _LoadAndPlay coroutine, which tries ResourceMgr by resource type first and
 * then by AssetType.Audio, recording the second lookup in one of two name caches. The curBGM field
 * is shared by PlayBGM and StopBGM, so that a repeated request for the current track is ignored.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using AssetManage;

/// <summary>
/// Maps a SoundEffect value to a clip name that PlayUISoundEffect loads as ResourcesType.Sound.
/// </summary>
[System.Serializable]
public class SoundEffectData
{
    public SoundEffect EffectType;
    public string Res;
}

/// <summary>
/// TriggerSound entries are matched by reference in the private PlayTriggerSound, so only objects
/// taken from TriggerSoundDic can play.
/// </summary>
[System.Serializable]
public class TriggerSoundData
{
    public TriggerSound EffectType;
    public string Res;
}

/// <summary>
/// For the Bag scene, Type 1 marks the track used while the game state is Scenario.
/// </summary>
[System.Serializable]
public class BGMData
{
    public GameScene Scene;
    public int Type;
    public string Res;
}

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only by that same instance.
    /// </summary>
    public static AudioController Instance;

    [System.Serializable]
    public class AudioSourceData
    {
        public ClipType type;
        public AudioSource audioSource;
    }
    /// <summary>
    /// Filled in Awake with exactly one entry per ClipType value; GetSourceDataByType returns null
    /// before that.
    /// </summary>
    public List<AudioSourceData> AudioSources = new List<AudioSourceData>();
    public List<SoundEffectData> SoundEffectDic = new List<SoundEffectData>();
    public List<TriggerSoundData> TriggerSoundDic = new List<TriggerSoundData>();
    public List<BGMData> BGMDic = new List<BGMData>();
    public List<string> VoiceDic = new List<string>();

    /// <summary>
    /// Holds the name passed to PlayBGM without its directory prefix; StopBGM resets it to null.
    /// </summary>
    private string curBGM;

    private AssetNameCache assetCache = new AssetNameCache();
    /// <summary>
    /// Voice names are kept apart from music and sound names, so StopVoice can free voice clips
    /// alone.
    /// </summary>
    private AssetNameCache voiceCache = new AssetNameCache();

    void Awake()
    {
        // A duplicate removes only this component; its GameObject stays.
        if (Instance == null)
        {
            Instance = this;
            // Every listener found is destroyed and one is added here, so the scene is heard from
            // this object.
            AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

            if (listeners != null)
            {
                foreach (AudioListener al in listeners)
                    Destroy(al);
            }

            gameObject.AddComponent<AudioListener>();

            //Create Audio Sources
            foreach (ClipType type in (ClipType[])System.Enum.GetValues(typeof(ClipType)))
            {
                AudioSourceData asd = AddSourceDataByType(type);
                AudioSources.Add(asd);
            }
            // _LoadAndPlay fades music in by calling TweenVolume.Begin on this GameObject.
            gameObject.AddComponent<TweenVolume>();

            SpecialObjManager.DontDestroyOnLoad(this, true);
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        // Only the live singleton reads the mute settings.
        if (Instance != this)
        {
            Destroy(this);
            return;
        }

        // GameMainConfig.Instance must exist by the time Start runs.
        InitMuteInfo();
    }

    AudioSourceData AddSourceDataByType(ClipType type)
    {
        AudioSourceData asd = new AudioSourceData();
        asd.type = type;
        AudioSource src = gameObject.AddComponent<AudioSource>();
        src.playOnAwake = false;
        asd.audioSource = src;

        return asd;
    }

    void InitMuteInfo()
    {
        // The config flags mean enabled, so mute is their negation.
        ChangeMute(ClipType.Music, !GameMainConfig.Instance.MusicBgState);
        ChangeMute(ClipType.Sound, !GameMainConfig.Instance.MusicSoundState);
    }

    AudioSourceData GetSourceDataByType(ClipType type)
    {
        return AudioSources.Find(m => m.type == type);
    }

    public void ChangeMute(ClipType type, bool isMute)
    {
        AudioSourceData asd = GetSourceDataByType(type);
        if (asd != null)
        {
            asd.audioSource.mute = isMute;
        }
    }

	/// <summary>
	/// Stops and unloads the current track before loading the new one, and returns early when the
	/// name equals curBGM so the same track is not restarted.
	/// </summary>
	public void PlayBGM(string resName, bool autoStart, bool fadeIn = false)
    {
        if(resName == curBGM)
        {
            Logger.Log(string.Format("BGM still {0} , do not need to change", resName));
            return;
        }

        StopBGM();

        curBGM = resName;

        // Music always loops; fadeIn selects BGMFadeInLenth seconds, and -1 means no fade.
        StartCoroutine(_LoadAndPlay(ResourcesType.BGM, GetSourceDataByType(ClipType.Music), GameConfig.s_BGMDir + resName, autoStart, true, fadeIn? BGMFadeInLenth:-1));
    }

    string GetBGMResName(GameScene scene, int type)
    {
        BGMData data = BGMDic.Find(m => m.Type == type && m.Scene == scene);
        if (data != null)
            return data.Res;
        else
            Logger.LogError("BGM not found the name is " + name);
        // An empty string means not found; PlaySpecialBGM checks for it before playing.
        return string.Empty;
    }

    public void PlaySpecialBGM(GameScene sceneName, int type)
    {
        string Res = GetBGMResName(sceneName, type);
        if (!string.IsNullOrEmpty(Res))
        {
            PlayBGM(Res, true);
        }
    }

    /// <summary>
    /// For Bag, the first entry that has a Res and matches the state plays: Type 1 during Scenario,
    /// any other Type otherwise. Match plays nothing. For other scenes the loop does not break, so
    /// every matching entry plays in turn and each stops the one before; with entries A then B, B
    /// is left playing.
    /// </summary>
    public void PlayBGM(GameScene sceneName)
    {
        for (int i = 0; i < BGMDic.Count; i++)
        {
            if (BGMDic[i].Scene == sceneName)
            {
                if (BGMDic[i].Res != null)
                {
                    if (sceneName == GameScene.Bag)
                    {
                        if (GameMainController.Instance.CurGameState == GameState.Scenario)
                        {
                            if (BGMDic[i].Type == 1)
                            {
                                PlayBGM(BGMDic[i].Res, true);
                                break;
                            }
                        }
                        else
                        {
                            if (BGMDic[i].Type != 1)
                            {
                                PlayBGM(BGMDic[i].Res, true);
                                break;
                            }
                        }
                    }
                    else if (sceneName == GameScene.Match)
                    {
                        return;
                    }
                    else
                    {
                        PlayBGM(BGMDic[i].Res, true);
                    }
                }
            }
        }
    }

	public void StopBGM()
	{
        AudioSourceData asd = GetSourceDataByType(ClipType.Music);
		if (null == asd || null == asd.audioSource)
		{
			Logger.LogError("Can not find Audio source for ClipType.Music");
			return;
		}

		if (null != asd.audioSource.clip)
			Resources.UnloadAsset(asd.audioSource.clip);

		asd.audioSource.Stop();
        curBGM = null;
	}

	/// <summary>
	/// The body contains no yield return, so it runs to the end inside StartCoroutine. The first
	/// lookup uses only the file name, for example "dir/track.ogg" becomes "track", and the second
	/// uses the full path.
	/// </summary>
	IEnumerator _LoadAndPlay(ResourcesType type,AudioSourceData asd, string resName, bool autoStart, bool loop, float fadeIn = -1)
	{
        Logger.Log(string.Format("Load and Play {0}, auto {1}, loop {2}", resName, autoStart, loop));

	    if (string.IsNullOrEmpty(resName))
	        yield break;

	    AudioClip clip = ResourceMgr.LoadAsset<AudioClip>(type, Path.GetFileNameWithoutExtension(resName));
            
		if (null == clip)
        {
            //find in assetbundle and cache it.
            clip = ResourceMgr.LoadAsset<AudioClip>(AssetType.Audio, resName);
            (type == ResourcesType.Voice ? voiceCache : assetCache).Cache(AssetType.Audio, resName);
        }


		if (null == clip)
		{
			Logger.LogWarning(string.Format("Can not load res {0} !", resName));
			yield break;
		}

        if (!clip.isReadyToPlay)
        {
            Logger.LogWarning(string.Format("Clip {0} loaded but not ready to play!", resName));
            yield break;
        }

        if (asd == null || null == asd.audioSource)
		{
            Destroy(clip);
			Logger.LogError("Can not find Audio source for " + asd.type);
			yield break;
		}

		asd.audioSource.loop = loop;
		asd.audioSource.clip = clip;
		if (autoStart)
		{
            asd.audioSource.Play();
            // The source's volume is saved, set to 0 and tweened back to the saved value over
            // fadeIn seconds; this happens only when autoStart is true.
            if (fadeIn > 0)
            {
                float vol = asd.audioSource.volume;
                asd.audioSource.volume = 0;
                Logger.Log(string.Format("[AUDIO] Audio Fade in to {0}, length {1}, Audio Name{2}", vol, fadeIn, resName));
                TweenVolume.Begin(gameObject, fadeIn, vol);
            }
		}

        Logger.Log(string.Format("[DONE] Load and Play {0}, auto {1}, loop {2}", resName, autoStart, loop));
    }

    /// <summary>
    /// Returns silently when sound is disabled in the config. The first matching entry plays; if
    /// its clip fails to load, the source plays whatever clip it already holds.
    /// </summary>
    public void PlayUISoundEffect(SoundEffect effect)
    {
        if (!GameMainConfig.Instance.MusicSoundState)
        {
            return;
        }

        AudioSourceData asd = GetSourceDataByType(ClipType.Sound);
        if (null == asd || null == asd.audioSource)
        {
            Logger.LogError("Can not find Audio source for ClipType.Sound");
            return;
        }
        for (int i = 0; i < SoundEffectDic.Count; i++)
        {
            if (effect == SoundEffectDic[i].EffectType)
            {
                AudioClip ac = ResourceMgr.LoadAsset<AudioClip>(ResourcesType.Sound,SoundEffectDic[i].Res);
                if (ac)
                {
                    asd.audioSource.clip = ac;
                }
            
                asd.audioSource.loop = false;
                asd.audioSource.Play();
                return;
            }
        }
        Logger.LogError(string.Format("can not find SoundEffect {0} to play!", effect));
    }

    /// <summary>
    /// The current Sound clip is unloaded before the new one is looked up.
    /// </summary>
    void PlayTriggerSound(TriggerSoundData effect)
    {
        AudioSourceData asd = GetSourceDataByType(ClipType.Sound);
        if (null == asd || null == asd.audioSource)
        {
            Logger.LogError("Can not find Audio source for ClipType.Sound");
            return;
        }
        if (asd.audioSource.clip != null)
            Resources.UnloadAsset(asd.audioSource.clip);

        for (int i = 0; i < TriggerSoundDic.Count; i++)
        {
            if (effect == TriggerSoundDic[i])
            {
                AudioClip ac = ResourceMgr.LoadAsset<AudioClip>(ResourcesType.Sound, TriggerSoundDic[i].Res);
                if (ac)
                {
                    asd.audioSource.clip = ac;
                }

                asd.audioSource.loop = false;
                asd.audioSource.Play();
                return;
            }
        }
        Logger.LogError(string.Format("can not find SoundEffect {0} to play!", effect));
    }

    /// <summary>
    /// Does nothing and logs nothing when no entry has the given type.
    /// </summary>
    public void PlayTriggerSound(TriggerSound type)
    {
        if (!GameMainConfig.Instance.MusicSoundState)
        {
            return;
        }
        for (int i = 0; i < TriggerSoundDic.Count; i++)
        {
            if (type == TriggerSoundDic[i].EffectType)
            {
                PlayTriggerSound(TriggerSoundDic[i]);
                break;
            }
        }
    }

    /// <summary>
    /// There is no config check here; only the Sound source's mute state silences it.
    /// </summary>
    public void PlaySoundEffect(string effect)
    {
        StartCoroutine(_LoadAndPlay(ResourcesType.Sound, GetSourceDataByType(ClipType.Sound), GameConfig.s_SoundDir + effect, true, false, -1));
    }

    public void PlayVoice(string voice)
    {
        StartCoroutine(_LoadAndPlay(ResourcesType.Voice, GetSourceDataByType(ClipType.Voice), GameConfig.s_VoiceDir + voice, true, false, -1));
    }

    public void StopVoice()
    {
        AudioSourceData asd = GetSourceDataByType(ClipType.Voice);
        if (null == asd || null == asd.audioSource)
        {
            Logger.LogError("Can not find Audio source for ClipType.Voice");
            return;
        }

        if (null != asd.audioSource.clip)
            Resources.UnloadAsset(asd.audioSource.clip);

        asd.audioSource.Stop();

        // Frees the voice clips that _LoadAndPlay cached from a bundle; music and sounds stay.
        voiceCache.UnloadAll();
    }

    /// <summary>
    /// Fade-in length in seconds for PlayBGM calls that pass fadeIn = true.
    /// </summary>
    private static float BGMFadeInLenth = 2f;

    void OnDestroy()
    {
        // A destroyed duplicate leaves the live singleton in place.
        if (Instance == this)
            Instance = null;
        SpecialObjManager.Destroy(this);
    }
}
