using System;

/// <summary>
/// The game's log. Every line goes to the console.
/// </summary>
public class Session : Singleton<Session>
{
    public static void Log(string format, params object[] args)
    {
        // Plain messages are printed as they are, so braces in them are not read as a format.
        string line = (args == null || args.Length == 0) ? format : string.Format(format, args);
        Console.WriteLine(line);
    }
}
