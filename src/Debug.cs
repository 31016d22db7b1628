/// <summary>
/// Error logging. It takes precedence over the engine's Debug in the game's files, and writes
/// through Session with an "ERROR" prefix.
/// </summary>
public static class Debug
{
    public static void LogError(string format, params object[] args)
    {
        string message = (args == null || args.Length == 0) ? format : string.Format(format, args);
        Session.Log("ERROR " + message);
    }
}
