using System;

/// <summary>
/// Maps a script key to the key stored in the server data. Keys are stored as the scripts name
/// them, so each mapping is the identity (and applying one twice changes nothing).
/// </summary>
public static class KeyFormat
{
    public static string StringKey( string key ) { return key; }
    public static string IntKey( string key ) { return key; }
    public static string FloatKey( string key ) { return key; }
    public static string ObjectKey( string key ) { return key; }
    public static string TableKey( string key ) { return key; }
    public static string TimeTableKey( string key ) { return key; }

    /// <summary>Whole seconds from now until the unix time.</summary>
    public static int SecondsLeft( uint time, DateTime now )
    {
        return (int)( ToDateTime( time ) - now ).TotalSeconds;
    }

    public static DateTime ToDateTime( uint time )
    {
        return GameData._ulpH( time );
    }
}

[Flags]
public enum DynObjectDataType
{
    DT_NONE = 0,
    DT_INT = 1,
    DT_STRING = 2,
    DT_OBJECT = 4,
    DT_FLOAT = 8,
    DT_ALL = 15,
}
