// Stand-in for the game's CSVReader helper: reads a CSV TextAsset from Resources with CsvHelper into one
// dictionary per row (header -> int or trimmed string).
using System.Collections.Generic;
using System.Globalization;
using CsvHelper;
using UnityEngine;

public static class CSVReader
{
    public static List<Dictionary<string, object>> Read(string file)
    {
        var list = new List<Dictionary<string, object>>();
        var asset = Resources.Load(file) as TextAsset;
        using (CsvReader csv = CsvReader.FromText(asset.text, new CsvReaderOptions { HasHeader = true, SkipEmptyLines = true }))
        {
            var header = new List<string>(csv.Headers);
            while (csv.Read())
            {
                var row = new Dictionary<string, object>();
                bool empty = true;
                for (int i = 0; i < header.Count; i++)
                {
                    string value = i < csv.FieldCount ? csv.GetString(i).Trim() : "";
                    if (value.Length > 0) empty = false;
                    row[header[i]] = Convert(value);
                }
                if (!empty) list.Add(row);
            }
        }
        return list;
    }

    static object Convert(string value)
    {
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) return n;
        return value;
    }
}
