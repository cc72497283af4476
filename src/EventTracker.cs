using UnityEngine;

/// <summary>
/// The game's sound and ad facade. Every one-shot sound name takes a MediaCue key such as
/// "Common:button" and plays that entry through WJSound2D; the ad flags come from the save data.
/// </summary>
public static class EventTracker
{
    public enum BannerPosition
    {
        Bottom
    }

    public static void PlayOneShot(string key) => PlayCue(key);
    public static void Play(string key) => PlayCue(key);
    public static void Post(string key) => PlayCue(key);
    public static void PlayUIVioce(string key) => PlayCue(key);
    public static void PlaySourceOneShot(string key) => PlayCue(key);
    public static void PlaySFXOneShot(string key) => PlayCue(key);
    public static void PlaySound(string key) => PlayCue(key);
    public static void PlaySound_2D(string key) => PlayCue(key);
    public static void PlayEffect(string key) => PlayCue(key);
    public static void PlayStaticEffect(string key) => PlayCue(key);
    public static void TrackEvent(string key) => PlayCue(key);

    /// <summary>
    /// Plays the cue as the background music.
    /// </summary>
    public static void PlayBackground(string key)
    {
        MediaCue cue = MediaCue.FindExact(key);
        if (cue != null)
        {
            WJSound2D.PlayBackground(cue.ClipName, cue.Loop, cue.Volume);
        }
    }

    /// <summary>
    /// Ads are off once no-ads is bought.
    /// </summary>
    public static bool HasNoAds() => SaveData.HasNoAds();

    public static void ShowBanner(BannerPosition position) => FileUtils.ShowBanner((int)position);

    public static void ShowInterstitial() => FileUtils.ShowInterstitial();

    /// <summary>
    /// An old user, kept out of A/B tests.
    /// </summary>
    public static bool IsOldUser() => SaveData.GetCurrentAbMode() == SaveData.AbTestMode.Mode_OldUser;

    public static bool IsChineseRegion() => Application.systemLanguage == SystemLanguage.Chinese
        || Application.systemLanguage == SystemLanguage.ChineseSimplified
        || Application.systemLanguage == SystemLanguage.ChineseTraditional;

    private static void PlayCue(string key)
    {
        MediaCue cue = MediaCue.FindExact(key);
        if (cue != null)
        {
            WJSound2D.PlaySoundEffect(cue.ClipName, cue.Volume);
        }
    }
}
