/*
 * Static log filter: a message reaches Debug.Log only when its Level is at least as severe as the
 * configured threshold.
 */
using UnityEngine;

public class LogManager
{

	public enum Level
	{
        ERROR, WARN, LOG, DEBUG
    };

    private static Level mLevel = Level.LOG;
    public static Level level
    {
        get {return mLevel;}
        set {mLevel = value;}
    }

    /// <summary>
    /// This method has no body, so debug messages are dropped at every level setting.
    /// </summary>
    public static void debug(string data)
    {
    }

    public static void log(string data)
    {
        write(Level.LOG, data);
    }

    public static void warning(string data)
    {
        write(Level.WARN, data);
    }

    public static void error(string data)
    {
        write(Level.ERROR, data);
    }

    static void write(Level level, string data)
    {
        // Lower enum values are more severe; with the default LOG threshold, ERROR, WARN and LOG
        // messages print.
        if (level <= mLevel) {
            Debug.Log(data);
        }
    }
}
