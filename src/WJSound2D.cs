using UnityEngine;

/// <summary>
/// 2D sound player: sound effects and background music play through two AudioSources on one
/// object kept across scenes. The mute flags are kept in PlayerPrefs as 1/0.
/// </summary>
public static class WJSound2D
{
    private const string MuteSoundEffectKey = "isSound2DMuteSoundEffect";
    private const string MuteBackgroundKey = "isSound2DMuteBackground";

    private static AudioSource s_Background;
    private static AudioSource s_Effect;

    public static bool MuteSoundEffect => PlayerPrefs.GetInt(MuteSoundEffectKey, 0) == 1;
    public static bool MuteBackground => PlayerPrefs.GetInt(MuteBackgroundKey, 0) == 1;
    public static bool Mute => MuteSoundEffect && MuteBackground;

    public static void SetMuteSoundEffect(bool mute)
    {
        PlayerPrefsHelper.SaveInt(MuteSoundEffectKey, mute ? 1 : 0);
    }

    public static void SetMuteBackground(bool mute)
    {
        PlayerPrefsHelper.SaveInt(MuteBackgroundKey, mute ? 1 : 0);
        BgInstance().mute = mute;
    }

    public static AudioSource BgInstance()
    {
        CreateSources();
        return s_Background;
    }

    /// <summary>
    /// Plays a clip from Resources/Sound once, unless sound effects are muted.
    /// </summary>
    public static void PlaySoundEffect(string clipName, float volume)
    {
        EffectInstance().mute = MuteSoundEffect;
        EffectInstance().PlayOneShot(Resources.Load<AudioClip>("Sound/" + clipName), volume);
    }

    /// <summary>
    /// Plays a clip from Resources/Sound as the background music; the one already playing goes on.
    /// </summary>
    public static void PlayBackground(string clipName, bool loop, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + clipName);
        AudioSource source = BgInstance();
        if (source.clip == clip && source.isPlaying)
        {
            return;
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.mute = MuteBackground;
        source.Play();
    }

    /// <summary>
    /// Stops the sound effects still playing.
    /// </summary>
    public static void RemoveAllControllers()
    {
        if (s_Effect)
        {
            s_Effect.Stop();
        }
    }

    private static AudioSource EffectInstance()
    {
        CreateSources();
        return s_Effect;
    }

    private static void CreateSources()
    {
        if (s_Background && s_Effect)
        {
            return;
        }
        GameObject go = new GameObject("WJSound2D");
        Object.DontDestroyOnLoad(go);
        s_Background = go.AddComponent<AudioSource>();
        s_Effect = go.AddComponent<AudioSource>();
    }
}
