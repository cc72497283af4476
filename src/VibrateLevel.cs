/// <summary>
/// Vibration strengths passed to Haptics.Vibrate.
/// </summary>
public static class VibrateLevel
{
    public const int one = 1;
}
