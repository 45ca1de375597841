/// <summary>
/// Loads one CSV text asset into memory, keyed by one column or by two columns joined with an
/// underscore, and serves cell lookups by row key and column name. The constructors run Load once;
/// Load fills columns from the header line and rows from each later line, and every getter reads
/// only those two maps. Quotes are stripped and lines split on every comma, so a quoted field
/// containing a comma becomes several fields. SetString and SetInt change only the in-memory rows.
/// </summary>
public class CsvTable : object {
    private System.Collections.Generic.Dictionary<string, string[]> rows = new System.Collections.Generic.Dictionary<string, string[]>();
    private System.Collections.Generic.Dictionary<string, int> columns = new System.Collections.Generic.Dictionary<string, int>();
    /// <summary>
    /// Both stay 0 when no header matches the given name, so the first column then serves as that
    /// key.
    /// </summary>
    private int keyIndex1;
    private int keyIndex2;

    /// <summary>
    /// 入口
    /// </summary>
    /// <param name="filename">读取表名</param>
    /// <param name="indexname">主键名</param>
    public CsvTable(string filename, string indexname) {
        this.Load(filename, indexname, indexname);
    }
    
    /// <summary>
    /// 入口
    /// </summary>
    /// <param name="filename">读取表名</param>
    /// <param name="indexname1">主键名1</param>
    /// <param name="indexname2">主键名2</param>
    public CsvTable(string filename, string indexname1, string indexname2) {
        this.Load(filename, indexname1, indexname2);
    }
    
    private void Load(string filename, string indexname1, string indexname2) {
        UnityEngine.TextAsset asset = null;
        // The CSV bundle is tried first and Resources under "CSV/" is the fallback; if both fail
        // the table stays empty and every getter returns its default.
        UnityEngine.AssetBundle bundle = ResourceManager.GetBundle(ResourceManager.BundleType.Csv);
        if ((bundle != null)) { 
            asset = bundle.Load(filename) as UnityEngine.TextAsset;
        }
        if ((asset == null)) { 
            Logger.LogInfo(("load" + filename) 
                            + "from bundle faild,and try load from Resources");
            asset = UnityEngine.Resources.Load("CSV/" + filename) as UnityEngine.TextAsset;
        }
        if ((asset == null)) {
            return;
        }
        System.IO.StringReader reader = new System.IO.StringReader(asset.text);
        string line = string.Empty;
        string cleaned = string.Empty;
        char[] separator = new char[] {
                ','};
        line = reader.ReadLine();
        if ((line != null)) {
            cleaned = line.Replace("\"", string.Empty);
            string[] header = cleaned.Split(separator);
            for (int i = 0; (i 
                        < header.Length); i = (i + 1)) {
                // A header name that appears twice makes Add throw, since columns maps each name
                // to one index.
                columns.Add(header[i], i);
                if ((header[i].CompareTo(indexname1) == 0)) {
                    keyIndex1 = i;
                }
                if ((header[i].CompareTo(indexname2) == 0)) {
                    keyIndex2 = i;
                }
            }
        }
        else {
            Logger.LogWarning(("load" + filename) 
                            + "faild for first line empty");
            return;
        }
        // Equal indexes select the single-key path; this also happens when neither name was found,
        // as both then stay 0.
        if ((keyIndex1 == keyIndex2)) {
            for (line = reader.ReadLine(); (line != null); line = reader.ReadLine()) {
                cleaned = line.Replace("\"", string.Empty);
                string[] fields = cleaned.Split(separator);
                // Lines with too few fields to hold the key are skipped without a log; the first
                // row with a given key wins and later ones are only logged.
                if ((keyIndex1 < fields.Length)) {
                    string key = fields[keyIndex1];
                    if ((rows.ContainsKey(key) == false)) {
                        rows.Add(key, fields);
                    }
                    else {
                        Logger.LogWarning("dulpucate key=" + key);
                    }
                }
            }
        }
        else {
            for (line = reader.ReadLine(); (line != null); line = reader.ReadLine()) {
                cleaned = line.Replace("\"", string.Empty);
                string[] fields = cleaned.Split(separator);
                if ((keyIndex1 < fields.Length) && (keyIndex2 < fields.Length)) {
                    // For key columns holding 3 and 7 the row key is "3_7", the form GetKeyPairs
                    // splits apart again.
                    string key = (fields[keyIndex1] + ("_" + fields[keyIndex2]));
                    if ((rows.ContainsKey(key) == false)) {
                        rows.Add(key, fields);
                    }
                    else {
                        Logger.LogWarning("dulpucate key=" + key);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Every key must parse as an int; a composite key such as "3_7" makes Convert.ToInt32 throw.
    /// </summary>
    public System.Collections.Generic.List<int> GetKeys() {
        System.Collections.Generic.List<int> result 
                = new System.Collections.Generic.List<int>();
        System.Collections.Generic.Dictionary<string, string[]>.KeyCollection.Enumerator keys 
                 = rows.Keys.GetEnumerator();
        while (keys.MoveNext()) {
            string key = keys.Current;
            result.Add(System.Convert.ToInt32(key));
        }
        return result;
    }
    
    /// <summary>
    /// Each key "a_b" adds a pair, so "3_7" maps 3 to 7; keys without exactly one underscore are
    /// skipped, and two keys sharing a first part make Add throw.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> GetKeyPairs() {
        System.Collections.Generic.Dictionary<int, int> result 
                = new System.Collections.Generic.Dictionary<int, int>();
        System.Collections.Generic.Dictionary<string, string[]>.KeyCollection.Enumerator keys 
                 = rows.Keys.GetEnumerator();
        while (keys.MoveNext()) {
            string key = keys.Current;
            char[] separator = new char[] {
                    '_'};
            string[] parts = key.Split(separator);
            if ((parts.Length == 2)) {
                result.Add(System.Convert.ToInt32(parts[0]), System.Convert.ToInt32(parts[1]));
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns string.Empty when the key or column is unknown, the row is too short to reach the
    /// column index, or the cell is empty.
    /// </summary>
    public string GetString(string key, string column) {
        if (((rows.ContainsKey(key) 
                        && columns.ContainsKey(column)) == true)) {
            string[] row = rows[key];
            int index = columns[column];
            // A row shorter than the header has no value for a column past its end.
            string value = index < row.Length ? row[index] : null;
            if (!string.IsNullOrEmpty(value)) {
                return value;
            }
        }
        return string.Empty;
    }
    
    public int GetInt(string key, string column) {
        if (((rows.ContainsKey(key) 
                        && columns.ContainsKey(column)) == true)) {
            string[] row = rows[key];
            int index = columns[column];
            string value = index < row.Length ? row[index] : null;
            if (!string.IsNullOrEmpty(value)) {
                // A non-numeric cell makes Convert.ToInt32 throw, while a missing or empty one
                // gives 0.
                return System.Convert.ToInt32(value);
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Writes to index 1 of the row whatever the header says; a new key gets a two-field row of key
    /// and value, so any column past index 1 reads as empty for it.
    /// </summary>
    public void SetString(string key, string value) {
        if ((rows.ContainsKey(key) == true)) {
            rows[key].SetValue(value, 1);
        }
        else {
            string[] row = new string[2];
            row[0] = key;
            row[1] = value;
            rows.Add(key, row);
        }
    }
    
    /// <summary>
    /// Works like SetString with the number stored as its decimal string, so GetInt on the column
    /// at index 1 reads it back.
    /// </summary>
    public void SetInt(string key, int value) {
        if ((rows.ContainsKey(key) == true)) {
            rows[key].SetValue(value.ToString(), 1);
        }
        else {
            string[] row = new string[2];
            row[0] = key;
            row[1] = value.ToString();
            rows.Add(key, row);
        }
    }
}
