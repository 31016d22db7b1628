/// <summary>
/// One-shot sound effects. There is no audio device here: the last request is kept, and logged
/// when debugLogging is on.
/// </summary>
public static class SoundEffect
{
    public static bool debugLogging = false;
    public static string lastPlayed;

    public static void Play(string soundName, float volume = 1f)
    {
        lastPlayed = soundName;
        if (debugLogging)
        {
            Session.Log("SoundEffect.Play {0} at volume {1}", soundName, volume);
        }
    }
}
