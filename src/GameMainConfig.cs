using UnityEngine;

/// <summary>
/// The player's settings (music, sound effects, outline), kept in PlayerPrefs so they survive a
/// restart. InitPlayerConfig loads them when the login screen opens and UpdatePlayerConfig stores
/// them again once a role has logged in; changing music or sound mutes or unmutes the audio at once.
/// </summary>
public class GameMainConfig
{
    private const string MusicBgKey = "Config_MusicBg";
    private const string MusicSoundKey = "Config_MusicSound";
    private const string OutlineKey = "Config_Outline";

    private static GameMainConfig s_Instance;
    public static GameMainConfig Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GameMainConfig();
                s_Instance.Load();
            }
            return s_Instance;
        }
    }

    private bool m_MusicBgState = true;
    private bool m_MusicSoundState = true;
    private bool m_EnableOutline = true;

    public bool MusicBgState
    {
        get { return m_MusicBgState; }
        set
        {
            m_MusicBgState = value;
            Save();
            ApplyAudio();
        }
    }

    public bool MusicSoundState
    {
        get { return m_MusicSoundState; }
        set
        {
            m_MusicSoundState = value;
            Save();
            ApplyAudio();
        }
    }

    public bool EnableOutline
    {
        get { return m_EnableOutline; }
        set
        {
            m_EnableOutline = value;
            Save();
        }
    }

    public void InitPlayerConfig()
    {
        Load();
        ApplyAudio();
    }

    public void UpdatePlayerConfig()
    {
        Save();
        ApplyAudio();
    }

    private void Load()
    {
        m_MusicBgState = PlayerPrefs.GetInt(MusicBgKey, 1) != 0;
        m_MusicSoundState = PlayerPrefs.GetInt(MusicSoundKey, 1) != 0;
        m_EnableOutline = PlayerPrefs.GetInt(OutlineKey, 1) != 0;
    }

    private void Save()
    {
        PlayerPrefs.SetInt(MusicBgKey, m_MusicBgState ? 1 : 0);
        PlayerPrefs.SetInt(MusicSoundKey, m_MusicSoundState ? 1 : 0);
        PlayerPrefs.SetInt(OutlineKey, m_EnableOutline ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void ApplyAudio()
    {
        if (AudioController.Instance != null)
        {
            AudioController.Instance.ChangeMute(ClipType.Music, !m_MusicBgState);
            AudioController.Instance.ChangeMute(ClipType.Sound, !m_MusicSoundState);
        }
    }
}
