using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dradenia.Network;

/// <summary>
/// The game's data store behind Main._8kry: texts and settings from the CSV tables, the named values
/// the game and its scripts keep, the selected server and the connection objects.
/// </summary>
public class GameData
{
    // Time of the last successful login, and the client-minus-server clock difference in ticks.
    public static DateTime ࠉ;
    public static long jm;

    private static System.Random random = new System.Random();

    public string serverIP = "127.0.0.1";
    public int serverPort = 9000;
    public string serverStateURL = string.Empty;
    // Selected server id and the account type the SDK reported.
    public int _0IoU = 0;
    public int _0dnq = 0;
    public Dictionary<int, ServerList> gServerList = new Dictionary<int, ServerList>();

    // RPC id -> registered hash.
    public Dictionary<int, uint> ࡤ = new Dictionary<int, uint>();
    public TcpManager _oJkZ = new TcpManager();
    public LoginService _OKh5 = new LoginService();
    public AccServantDpy _AzBj = null;
    public WaitList waitList = new WaitList();

    private Hashtable values = new Hashtable();
    private CsvTable texts;
    private CsvTable settings;
    private Dictionary<string, CsvTable> tables = new Dictionary<string, CsvTable>();

    /// <summary>Requests kept while the wait panel is up; dropped when it times out.</summary>
    public class WaitList : List<object>
    {
        public void __rN5()
        {
            Clear();
        }
    }

    public void Initialize()
    {
        texts = new CsvTable( "Text", "key" );
        settings = new CsvTable( "Config", "key" );
        tables.Clear();
    }

    /// <summary>Back on the login scene: the previous session's values and player are dropped.</summary>
    public void _pa9g()
    {
        values.Clear();
        _AzBj = null;
    }

    public string _mIjp( string key )
    {
        if ( texts == null || string.IsNullOrEmpty( key ) )
        {
            return key ?? string.Empty;
        }
        string text = texts.GetString( key, "text" );
        return string.IsNullOrEmpty( text ) ? key : text;
    }

    public string _LD3z( string table, string key, string column )
    {
        CsvTable csv;
        if ( !tables.TryGetValue( table, out csv ) )
        {
            csv = new CsvTable( table, "id" );
            tables[table] = csv;
        }
        return csv.GetString( key, column );
    }

    private string Setting( string key )
    {
        return settings == null ? string.Empty : settings.GetString( key, "value" );
    }

    public object _401g( string key, object def = null )
    {
        return values.ContainsKey( key ) ? values[key] : def;
    }

    public void _46Qc( string key, object value )
    {
        values[key] = value;
    }

    public int _KQ0G( string key, int def = 0 )
    {
        if ( values.ContainsKey( key ) )
        {
            return Convert.ToInt32( values[key] );
        }
        string setting = Setting( key );
        return string.IsNullOrEmpty( setting ) ? def : Convert.ToInt32( setting );
    }

    public void _asYv( string key, int value )
    {
        values[key] = value;
    }

    public string _nRWe( string key, string def = "" )
    {
        if ( values.ContainsKey( key ) )
        {
            return Convert.ToString( values[key] );
        }
        string setting = Setting( key );
        return string.IsNullOrEmpty( setting ) ? def : setting;
    }

    public void _BZDG( string key, string value )
    {
        values[key] = value;
    }

    public void _WMjQ( string key, float value )
    {
        values[key] = value;
    }

    /// <summary>Unix seconds to local time.</summary>
    public static DateTime _ulpH( uint seconds )
    {
        return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( seconds ).ToLocalTime();
    }

    /// <summary>A random number in [min, max).</summary>
    public static int _jZRl( int min, int max )
    {
        lock ( random )
        {
            return random.Next( min, max );
        }
    }
}
