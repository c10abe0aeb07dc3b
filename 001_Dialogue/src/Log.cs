/*
 * Logging entry points marked Conditional("LOGGING"), so callers' calls to them are compiled away
 * unless that symbol is defined. Their bodies here are empty.
 */
using System;
using System.Diagnostics;

public static class Log {
    private const string defaultFile = "serious";

    private static string time {
        get {
            return DateTime.Now.ToString("hh:mm:ss") + ": ";
        }
    }
    
	[Conditional("LOGGING")]
	public static void Init() {
	}

	[Conditional("LOGGING")]
    public static void Init(string file) {
	}

	[Conditional("LOGGING")]
    public static void Write(string s) {
	}

	[Conditional("LOGGING")]
    public static void Write(string s, int indentation) {
	}

	[Conditional("LOGGING")]
    public static void Write(string s, string file) {
	}

	[Conditional("LOGGING")]
    public static void Write(string s, int indentation, string file) {
	}

	[Conditional("LOGGING")]
    public static void Space() {
	}

	[Conditional("LOGGING")]
	public static void Space(string file) {
	}

    /// <summary>
    /// Returns i tab characters, so 3 gives three tabs. Zero or a negative count gives an empty
    /// string.
    /// </summary>
    private static string GetIndentation(int i) {
        string s = string.Empty;
        for (; i > 0; i--) s += "\t";
        return s;
    }
}
