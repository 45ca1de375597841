/*
 * Typed key/value storage for data that arrives as Hashtables, in two forms. NetDataObject wraps
 * one Hashtable that carries "RPCNetID" and "ClassID" entries, and keeps a static cache keyed by
 * that id, which GetOrCreate fills and updates. DynamicObject keeps a separate dictionary for each
 * value kind. Most typed getters and setters pass the key through a KeyFormat method first, so a
 * value must be read back through the same kind of accessor that wrote it. Flags are packed as
 * bits in integer entries, and nested Hashtables act as named sub-tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable all InconsistentNaming

public class NetDataObject
{
    public int ClassId;
    /// <summary>
    /// Backing store for all values. After the Hashtable constructor this is the caller's own
    /// table, not a copy, so later changes to that table show up here.
    /// </summary>
    private Hashtable data;

    /// <summary>
    /// Cache key used by GetOrCreate and Delete; a default-constructed instance keeps "0,0" until
    /// it is given another id.
    /// </summary>
    public string NetId = "0,0";

    public NetDataObject()
    {
        this.data = new Hashtable();
    }

    /// <summary>
    /// Throws if "RPCNetID" is present but not a string. The ClassID entry goes through
    /// Convert.ToInt32, and a missing (null) entry converts to 0.
    /// </summary>
    public NetDataObject(Hashtable source)
    {
        this.NetId = (string) source["RPCNetID"];
        this.ClassId = Convert.ToInt32(source["ClassID"]);
        this.data = source;
    }

    /// <summary>
    /// Shared by every instance; holds at most one object per net id.
    /// </summary>
    private static Dictionary<string, NetDataObject> cache = new Dictionary<string, NetDataObject>();

    /// <summary>
    /// Looks the value up under the StringKey form of the key and casts it to string, so an entry
    /// stored under that key with another type throws.
    /// </summary>
    public string _nRWe(string key, string defaultValue = "")
    {
        key = KeyFormat.StringKey(key);

        if (this.data.ContainsKey(key))
            return (string) this.data[key];

        return defaultValue;
    }

    public void SetString(string key, string value)
    {
        key = KeyFormat.StringKey(key);

        if (this.data.ContainsKey(key))
        {
            this.data[key] = value;
        }
        else
        {
            this.data.Add(key, value);
        }
    }

    /// <summary>
    /// The key is used exactly as given, with no KeyFormat step. The stored number goes through
    /// Convert.ToUInt32 before KeyFormat.SecondsLeft measures it against the local DateTime.Now.
    /// </summary>
    public int GetTimeLeft(string key, int defaultValue = 0)
    {
        if (this.data.ContainsKey(key))
        {
            uint time = Convert.ToUInt32(this.data[key]);
            return KeyFormat.SecondsLeft(time, DateTime.Now);
        }

        return defaultValue;
    }

    /// <summary>
    /// Uses the raw key like GetTimeLeft. A missing key gives the current local time rather than a
    /// fixed default.
    /// </summary>
    public DateTime _nyb6(string key)
    {
        if (this.data.ContainsKey(key))
        {
            uint time = Convert.ToUInt32(this.data[key]);
            return KeyFormat.ToDateTime(time);
        }

        return DateTime.Now;
    }

    /// <summary>
    /// Integer counterpart of _nRWe: the key is formatted with IntKey and the stored value goes
    /// through Convert.ToInt32, so a stored uint or long above int.MaxValue throws
    /// OverflowException.
    /// </summary>
    public int _KQ0G(string key, int defaultValue = 0)
    {
        key = KeyFormat.IntKey(key);
        if (this.data.ContainsKey(key))
            return Convert.ToInt32(this.data[key]);

        return defaultValue;
    }

    public void SetInt(string key, int value)
    {
        key = KeyFormat.IntKey(key);

        if (this.data.ContainsKey(key))
        {
            this.data[key] = value;
        }
        else
        {
            this.data.Add(key, value);
        }
    }

    public float GetFloat(string key, float defaultValue = 0)
    {
        key = KeyFormat.FloatKey(key);
        if (this.data.ContainsKey(key))
            return Convert.ToSingle(this.data[key]);

        return defaultValue;
    }

    public void SetFloat(string key, float value)
    {
        key = KeyFormat.FloatKey(key);

        if (this.data.ContainsKey(key))
        {
            this.data[key] = value;
        }
        else
        {
            this.data.Add(key, value);
        }
    }

    public object GetObject(string key, object defaultValue = null)
    {
        key = KeyFormat.ObjectKey(key);
        if (this.data.ContainsKey(key))
            return this.data[key];

        return defaultValue;
    }

    public void SetObject(string key, object value)
    {
        key = KeyFormat.ObjectKey(key);

        if (this.data.ContainsKey(key))
        {
            this.data[key] = value;
        }
        else
        {
            this.data.Add(key, value);
        }
    }

    /// <summary>
    /// Reads bit number `bit` of a 64-bit mask stored under the raw key. For example, a stored 10
    /// with bit 3 tests 10 &amp; 8 and returns true. A missing key returns defaultValue.
    /// </summary>
    public bool GetFlag64(string key, int bit, bool defaultValue = false)
    {
        if (this.data.ContainsKey(key))
        {
            ulong mask = Convert.ToUInt64(this.data[key]);
            return ((long) mask & (1L << bit)) != 0;
        }

        return defaultValue;
    }

    public void SetFlag64(string key, int bit, bool value)
    {
        if (this.data.ContainsKey(key))
        {
            ulong mask = Convert.ToUInt64(this.data[key]);
            if (value)
            {
                // Writes the result back as a ulong, whatever numeric type the entry held before.
                this.data[key] = mask | ((ulong) 1 << bit);
            }
            else
            {
                this.data[key] = mask & ~((ulong) 1 << bit);
            }
        }
        else if (value)
        {
            this.data.Add(key, (ulong) 1 << bit);
        }
    }

    /// <summary>
    /// 32-bit form of GetFlag64. The mask is kept as a uint entry, and for an int shift C# uses
    /// only the low five bits of `bit`.
    /// </summary>
    public bool GetFlag32(string key, int bit, bool defaultValue = false)
    {
        if (this.data.ContainsKey(key))
        {
            uint mask = Convert.ToUInt32(this.data[key]);
            return ((int) mask & (1 << bit)) != 0;
        }

        return defaultValue;
    }

    public void SetFlag32(string key, int bit, bool value)
    {
        if (this.data.ContainsKey(key))
        {
            uint mask = Convert.ToUInt32(this.data[key]);
            if (value)
            {
                this.data[key] = mask | ((uint) 1 << bit);
            }
            else
            {
                this.data[key] = mask & ~((uint) 1 << bit);
            }
        }
        else if (value)
        {
            this.data.Add(key, (uint) 1 << bit);
        }
    }

    /// <summary>
    /// Splits a large bit index across several 64-bit entries of 63 bits each, naming them key +
    /// "1", key + "2", and so on. For example, bit 70 becomes bit 7 of "Flags2", and bit 62 becomes
    /// bit 62 of "Flags1".
    /// </summary>
    public bool GetLargeFlag(string key, int bit, bool defaultValue = false)
    {
        key += (bit / 63 + 1);
        bit %= 63;
        return this.GetFlag64(key, bit, defaultValue);
    }

    /// <summary>
    /// Must use the same split as GetLargeFlag so that a bit written here is read back from the
    /// same entry.
    /// </summary>
    public void SetLargeFlag(string key, int bit, bool value)
    {
        key += (bit / 63 + 1);
        bit %= 63;
        this.SetFlag64(key, bit, value);
    }

    /// <summary>
    /// The entry under tableKey is cast to Hashtable, so any other type there throws
    /// InvalidCastException. A null entry, a missing table or a missing inner key all return
    /// defaultValue.
    /// </summary>
    public object GetTableValue(string tableKey, string key, object defaultValue = null)
    {
        if (this.data.ContainsKey(tableKey))
        {
            Hashtable table = (Hashtable) this.data[tableKey];
            if (table != null)
            {
                if (table.ContainsKey(key))
                    return table[key];
            }
        }

        return defaultValue;
    }

    /// <summary>
    /// Creates the sub-table on first write, and also replaces a null entry with a new table, so
    /// later reads find the value.
    /// </summary>
    public void SetTableValue(string tableKey, string key, object value)
    {
        if (this.data.ContainsKey(tableKey))
        {
            Hashtable table = (Hashtable) this.data[tableKey];
            if (table != null)
            {
                if (table.ContainsKey(key))
                    table[key] = value;
                else
                    table.Add(key, value);
            }
            else
            {
                table = new Hashtable();
                table.Add(key, value);
                this.data[tableKey] = table;
            }
        }
        else
        {
            Hashtable newTable = new Hashtable();
            newTable.Add(key, value);
            this.data.Add(tableKey, newTable);
        }
    }

    /// <summary>
    /// Formats only tableKey. The inner key is used as given, and a missing value returns
    /// defaultValue.
    /// </summary>
    public int GetTableInt(string tableKey, string key, int defaultValue = 0)
    {
        tableKey = KeyFormat.TableKey(tableKey);

        object value = this.GetTableValue(tableKey, key);
        if (value != null)
            return Convert.ToInt32(value);

        return defaultValue;
    }

    /// <summary>
    /// The key is first formatted with TimeTableKey and then with TableKey again inside
    /// GetTableInt. A stored time of 0 or less returns defaultValue instead of a computed
    /// remainder.
    /// </summary>
    public int GetTableTimeLeft(string tableKey, string key, int defaultValue = 0)
    {
        tableKey = KeyFormat.TimeTableKey(tableKey);
        int time = this.GetTableInt(tableKey, key);

        if (time > 0)
            return KeyFormat.SecondsLeft(Convert.ToUInt32(time), DateTime.Now);

        return defaultValue;
    }

    public void SetTableInt(string tableKey, string key, int value)
    {
        tableKey = KeyFormat.TableKey(tableKey);
        this.SetTableValue(tableKey, key, value);
    }

    /// <summary>
    /// Unlike the table int accessors, the string accessors use tableKey unformatted, so they reach
    /// a different entry than GetTableInt for the same name.
    /// </summary>
    public string GetTableString(string tableKey, string key, string defaultValue = "")
    {
        object value = this.GetTableValue(tableKey, key);
        if (value != null)
            return Convert.ToString(value);

        return defaultValue;
    }

    public void SetTableString(string tableKey, string key, string value)
    {
        this.SetTableValue(tableKey, key, value);
    }

    /// <summary>
    /// Replaces the contents with a shallow copy of source: the top-level table is new, but nested
    /// sub-table Hashtables are shared with source.
    /// </summary>
    public void SetData(Hashtable source)
    {
        this.data = new Hashtable(source);
    }

    /// <summary>
    /// Keys in source overwrite or add entries. Keys missing from source are kept, so this never
    /// removes data.
    /// </summary>
    public void MergeData(Hashtable source)
    {
        foreach (DictionaryEntry pair in source)
        {
            if (this.data.ContainsKey(pair.Key))
            {
                this.data[pair.Key] = pair.Value;
            }
            else
            {
                this.data.Add(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Requires "PRCMask" to be a comma-separated string of integers. For example, "3,17" yields
    /// [3, 17]. A missing entry or an empty part makes this throw.
    /// </summary>
    public List<int> GetRpcMask()
    {
        List<int> result = new List<int>();
        string mask = (string) this.data["PRCMask"];

        string[] parts = mask.Split(new char[]{','});
        for (int i = 0; i < parts.Length; i++)
        {
            result.Add(Convert.ToInt32(parts[i]));
        }

        return result;
    }

    /// <summary>
    /// Matches by text, so value 17 matches the part "17" of "3,17". A part with spaces, such as "
    /// 17", does not match.
    /// </summary>
    public bool HasRpcMask(int value)
    {
        string mask = (string) this.data["PRCMask"];

        string[] parts = mask.Split(new char[]{','});
        mask = value.ToString();

        for (int i = 0; i < parts.Length; i++)
        {
            if (mask.CompareTo(parts[i]) == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The copy gets NetId "clone" and is not added to the cache. Through SetData it shares nested
    /// sub-tables with this object.
    /// </summary>
    public NetDataObject Clone()
    {
        NetDataObject copy = new NetDataObject();
        copy.ClassId = this.ClassId;
        copy.NetId = "clone";

        copy.SetData(this.data);
        return copy;
    }

    /// <summary>
    /// Writes one "[key=value]" line per entry in a single log call, in Hashtable enumeration
    /// order.
    /// </summary>
    public void Dump()
    {
        string text = string.Empty;
        foreach (DictionaryEntry pair in this.data)
        {
            text += string.Format("[{0}={1}]\n", pair.Key, pair.Value);
        }

        Logger.LogInfo(text);
    }

    /// <summary>
    /// Returns null and caches nothing when the net id is missing or empty. For a known id with the
    /// same ClassId, the new data is merged into the cached object. A different ClassId discards
    /// the cached object and its data, and replaces it with a fresh one built from source.
    /// </summary>
    public static NetDataObject GetOrCreate(Hashtable source)
    {
        string netId = (string) source["RPCNetID"];
        if (string.IsNullOrEmpty(netId))
            return null;

        int classId = Convert.ToInt32(source["ClassID"]);

        if (cache.ContainsKey(netId))
        {
            NetDataObject existing = cache[netId];
            // Null is returned if the cache holds a null entry for this id.
            if (existing == null)
                return null;

            if (classId != existing.ClassId)
            {
                cache.Remove(netId);
                existing = new NetDataObject(source);
                cache.Add(netId, existing);
            }
            else
            {
                existing.MergeData(source);
            }

            return existing;
        }

        NetDataObject created = new NetDataObject(source);
        cache.Add(netId, created);

        return created;
    }

    /// <summary>
    /// Drops every cached object. Instances still held elsewhere keep their data, but GetOrCreate
    /// will build new ones.
    /// </summary>
    public static void _LxRZ()
    {
        cache.Clear();
    }

    /// <summary>
    /// Removes by the object's current NetId, so a clone, whose id is "clone", is only removed if
    /// that key is cached.
    /// </summary>
    public static void Delete(NetDataObject netObject)
    {
        if (cache.ContainsKey(netObject.NetId))
            cache.Remove(netObject.NetId);

        netObject = null;
    }

    /// <summary>
    /// Objects without a "SortName" string compare as the empty string, so they sort first in
    /// ascending order and last in descending order.
    /// </summary>
    private static int CompareByName(NetDataObject first, NetDataObject second)
    {
        return string.Compare(first._nRWe("SortName"), second._nRWe("SortName"));
    }

    private static int CompareByNameDescending(NetDataObject first, NetDataObject second)
    {
        return string.Compare(second._nRWe("SortName"), first._nRWe("SortName"));
    }

    /// <summary>
    /// List.Sort is not stable, so objects with equal names may end up in any relative order.
    /// </summary>
    public static void SortByName(List<NetDataObject> list)
    {
        list.Sort(CompareByName);
    }

    public static void SortByNameDescending(List<NetDataObject> list)
    {
        list.Sort(CompareByNameDescending);
    }
}

/// <summary>
/// Storage class used for arbitrary server data.
/// </summary>
public class DynamicObject
{ 
    #region Member Variables
    /// <summary>
    /// Each dictionary is null unless its type was requested in the constructor. Any getter or
    /// setter for a missing kind then throws NullReferenceException.
    /// </summary>
    private Dictionary<string, int> intValues;
    private Dictionary<string, float> floatValues;
    private Dictionary<string, string> stringValues;
    private Dictionary<string, object> objectValues;
    #endregion Member Variables
  
    #region Constructors
    /// <summary>
    /// Creates a new DynamicObject instance with the specified types. Combine the enum options to add the types.
    /// </summary>
    /// <param name="types">The data types to store.</param>
    public DynamicObject(DynObjectDataType types = DynObjectDataType.DT_ALL)
    {
        // Only the dictionaries for the types passed are allocated.
        if ((types & DynObjectDataType.DT_INT) > 0)
        {
            this.intValues = new Dictionary<string, int>();
        }
        if ((types & DynObjectDataType.DT_STRING) > 0)
        {
            this.stringValues = new Dictionary<string, string>();
        }
        if ((types & DynObjectDataType.DT_OBJECT) > 0)
        {
            this.objectValues = new Dictionary<string, object>();
        }
        if ((types & DynObjectDataType.DT_FLOAT) > 0)
        {
            this.floatValues = new Dictionary<string, float>();
        }
    }

    /// <summary>
    /// Creates a new DynamicObject instance with the specified types. Combine the enum options to add the types.
    /// </summary>
    /// <param name="types">The data types to store.</param>
    /// <returns>a DynamicObject</returns>
    public static DynamicObject NewInstance(DynObjectDataType types = DynObjectDataType.DT_ALL)
    {
        return new DynamicObject(types);
    }
  
    /// <summary>
    /// Creates a clone of the object.
    /// </summary>
    public DynamicObject Clone()
    {
        DynObjectDataType types = DynObjectDataType.DT_NONE;
        if (this.intValues != null)
        {
            types |= DynObjectDataType.DT_INT;
        }
        if (this.stringValues != null)
        {
            types |= DynObjectDataType.DT_STRING;
        }
        if (this.objectValues != null)
        {
            types |= DynObjectDataType.DT_OBJECT;
        }
        if (this.floatValues != null)
        {
            types |= DynObjectDataType.DT_FLOAT;
        }
        DynamicObject newone = new DynamicObject(types);
        if (this.intValues != null)
        {
            foreach (KeyValuePair<string, int> integer in this.intValues)
            {
                newone.SetInt(integer.Key, integer.Value);
            }
        }
        if (this.stringValues != null)
        {
            foreach (KeyValuePair<string, string> str in this.stringValues)
            {
                newone.SetString(str.Key, str.Value);
            }
        }
        if (this.objectValues != null)
        {
            foreach (KeyValuePair<string, object> obj in this.objectValues)
            {
                newone.SetObject(obj.Key, obj.Value);
            }
        }
        if (this.floatValues != null)
        {
            foreach (KeyValuePair<string, float> flo in this.floatValues)
            {
                newone.SetFloat(flo.Key, flo.Value);
            }
        }
        return newone;
    }

    #endregion
    #region FUNCTIONS


    #region GettersAndSetters

    /// <summary>
    /// Gets the specified integer.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="defaultValue">The default value.</param>
    public int GetInt(string key, int defaultValue=0)
    {
        key = KeyFormat.IntKey(key);
        if (intValues.ContainsKey(key))
            return intValues[key];
        return defaultValue;
    }
    
    
    /// <summary>
    /// Sets the specified integer.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="value">the integer value.</param>
    public void SetInt(string key, int value)
    {
        key = KeyFormat.IntKey(key);
        if (intValues.ContainsKey(key))
            intValues[key] = value;
        else
            intValues.Add(key, value);
    }
    /// <summary>
    /// Requires the float dictionary to be allocated (DT_FLOAT).
    /// </summary>
    public void SetFloat(string key, float value)
    {
        key = KeyFormat.FloatKey(key);
        if (floatValues.ContainsKey(key))
            floatValues[key] = value;
        else
            floatValues.Add(key, value);
    }

    /// <summary>
    /// Gets the bools from the bit mask.
    /// </summary>
    /// <param name="a">the key.</param>
    /// <param name="b">The bit.</param>
    public bool getMask(string a, int b)
    {
        int check = this.GetInt(a);
        return (check & b) > 0;
    }

    /// <summary>
    /// Gets the specified string.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="defaultValue">The default value.</param>
    public string GetString(string key, string defaultValue="")
    {
        key = KeyFormat.StringKey(key);
        if (stringValues.ContainsKey(key))
            return stringValues[key];
        return defaultValue;
    }

    /// <summary>
    /// Requires DT_FLOAT; keys are formatted with FloatKey, the same as SetFloat.
    /// </summary>
    public float GetFloat(string key, float defaultValue = 0)
    {
        key = KeyFormat.FloatKey(key);
        if (floatValues.ContainsKey(key))
            return floatValues[key];
        return defaultValue;
    }
    /// <summary>
    /// Sets the specified string.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="value">the str value.</param>
    public void SetString(string key, string value)
    {
        key = KeyFormat.StringKey(key);
        if (stringValues.ContainsKey(key))
            stringValues[key] = value;
        else
            stringValues.Add(key, value);
    }
  
  
    /// <summary>
    /// Gets the specified object.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="defaultValue">The default value.</param>
    public object GetObject(string key, object defaultValue=null)
    {
        key = KeyFormat.ObjectKey(key);
        if (objectValues.ContainsKey(key))
            return objectValues[key];
        return defaultValue;
    }
  

    /// <summary>
    /// Sets the specified object.
    /// </summary>
    /// <param name="key">the key.</param>
    /// <param name="value">the object value.</param>
    public void SetObject(string key, object value)
    {
        key = KeyFormat.ObjectKey(key);
        if (objectValues.ContainsKey(key))
            objectValues[key] = value;
        else
            objectValues.Add(key, value);
    }
    
    /// <summary>
    /// Logs all stored values.
    /// </summary>
    public void Dump()
    {
        string prints = string.Empty;
        if (intValues != null)
        {
            foreach (KeyValuePair<string, int> integer in this.intValues)
            {
                prints += string.Format("[{0}={1}]", integer.Key, integer.Value);
            }
        }
        if (stringValues != null)
        {
            foreach (KeyValuePair<string, string> str in this.stringValues)
            {
                prints += string.Format("[{0}={1}]", str.Key, str.Value);
            }
        }
        if (objectValues != null)
        {
            foreach (KeyValuePair<string, object> obj in this.objectValues)
            {
                prints += string.Format("[{0}={1}]", obj.Key, obj.Value);
            }
        }
        if (floatValues != null)
        {
            foreach (KeyValuePair<string, float> flo in this.floatValues)
            {
                prints += string.Format("[{0}={1}]", flo.Key, flo.Value);
            }
        }
        Logger.LogInfo(prints);
    }
    #endregion
    #endregion
}
