/*
 * Loads the "localisation" CSV from Resources and picks the column whose header contains the
 * language code. It builds a table from first-column keys to that column's text, replaces locale
 * with it, and then notifies subscribers so they refresh.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public static class Localizer {
    public static Dictionary<string, string> locale = new Dictionary<string, string> ();
    static TextAsset csvFile;
    /// <summary>
    /// The empty delegate means Invoke has a target even when nothing has subscribed.
    /// </summary>
    public static event Action LocalizationChanged = delegate { };

     static string[] fieldSep = new string[] { "\",\"" };
     static char surround = '"';
     public static void Init(string lang){
        csvFile = Resources.Load("localisation") as TextAsset;
        Dictionary<string, string> result = new Dictionary<string, string>();
  
        // Find column with lang name 
        var langColumn = -1;
        string [] lines = csvFile.text.Split ('\n');
        string[] langauges = lines[0].Split(fieldSep, StringSplitOptions.None );
        for (int i = 0; i < langauges.Length; i++){
            // There is no break, so if several headers contain the code, the last one wins.
            if(langauges[i].Contains(lang))
                langColumn = i;        
        }

        // Splits only on commas followed by an even number of quotes, meaning commas outside
        // quoted fields. In key,"a, b" the inner comma has one quote after it and is kept, so the
        // line gives key and "a, b".
        var regex = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))" );
        for (int i = 1; i < lines.Length; i++) {

            string input = lines [i];
            var fields = regex.Split (input);

            // Trim fields from the regex result
            for (int j = 0; j < fields.Length; j++) {
                // Trim also removes the '\r' left when lines ending in "\r\n" are split on '\n',
                // before the surrounding quotes are stripped.
                fields[j] = fields[j].Trim();
                fields[j] = fields[j].Trim(surround);
            }
            // Ignore errors in csv
            if (fields.Length > langColumn) {
                string key = fields[0];
                // When a key repeats, the first row's text is kept.
                if (!result.ContainsKey(key)) {
                    string value = fields[langColumn];
                    result.Add(key, value);
                }
            }
        }
        // The new table is swapped in whole after parsing, so readers see either the old table or
        // the complete new one.
        locale = result;
        LocalizationChanged.Invoke();
     }

}
