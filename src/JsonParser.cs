/*
 * Parses JSON with System.Text.Json and converts the tree recursively into non-generic collections
 * and primitives, which callers read with string keys and casts. Malformed text gives null through
 * the catch instead of an exception.
 */
using System;
using System.Collections;
using System.Text.Json;

/// <summary>JSON text to Hashtable (objects), ArrayList (arrays), double, string, bool or null.</summary>
public class JsonParser
{
    /// <summary>Null when the text is not JSON.</summary>
    public static object _SqaK( string json )
    {
        if ( string.IsNullOrEmpty( json ) )
        {
            return null;
        }
        try
        {
            using ( JsonDocument doc = JsonDocument.Parse( json ) )
            {
                return Convert( doc.RootElement );
            }
        }
        catch ( JsonException )
        {
            // A parse failure and the literal JSON null both come back as null.
            return null;
        }
    }

    private static object Convert( JsonElement e )
    {
        switch ( e.ValueKind )
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach ( JsonProperty p in e.EnumerateObject() )
                {
                    // If a property name repeats, the last value wins because the indexer
                    // overwrites.
                    table[p.Name] = Convert( p.Value );
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach ( JsonElement item in e.EnumerateArray() )
                {
                    list.Add( Convert( item ) );
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                // Every number becomes a double, which is why callers convert values with
                // Convert.ToInt32.
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
