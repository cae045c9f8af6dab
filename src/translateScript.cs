/*
 * Loads key-to-text tables from Resources text assets and answers lookups. A lookup falls back
 * from the chosen language to English, then to the key itself. reread always fills an English
 * table and fills a current table chosen by the "language" preference; translate builds both
 * lazily if Awake has not run.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

[Serializable]
public class translateScript : MonoBehaviour {
  public Hashtable stringTable;
  public Hashtable stringTableEnglish;
  private int currentLanguage;
  public virtual int getCurrentLanguage () {return currentLanguage;
}
  /// <summary>
  /// A line starting with "#" is a key. The lines after it, joined with newlines and with
  /// "&lt;CR&gt;" turned into newlines, form its entry, and keys with empty entries are dropped.
  /// </summary>
  public virtual void readThisLanguage (string language, bool english)
    {
      try
      {
        TextAsset txtasset= (TextAsset)Resources.Load(language, typeof(TextAsset));
        StringReader thisStreamReader= new StringReader(txtasset.text);
        string key= string.Empty;
        string entry= string.Empty;
        for (string line = thisStreamReader.ReadLine();line != null;line = thisStreamReader.ReadLine())
        {
          if (line.StartsWith("#"))
          {
            if (entry.Length > 0)
            {
              if (english) stringTableEnglish.Add(key, entry); else stringTable.Add(key, entry);
            }
            entry= string.Empty;
            key= line;
          } else
          {
            if (entry.Length > 0) entry= entry + "\n";
            entry= entry + line;
            entry= entry.Replace("<CR>", "\n");
          }
        }
        if (entry.Length > 0)
        {
          if (english) stringTableEnglish.Add(key, entry); else stringTable.Add(key, entry);
        }
        thisStreamReader.Close();
      }
      catch (Exception ex)
      {
        // A missing asset or a repeated key throws. The error is logged and later lines are
        // skipped, while entries already added stay.
        Debug.Log("The language could not be read:" + language + ":" + ex);
      }
}
  public virtual void reread () {stringTable= new Hashtable();
    stringTableEnglish= new Hashtable();
    readThisLanguage("English", true);
    // Preference 0 follows the system language, 1 forces English and 2 forces German;
    // currentLanguage is 1 only for German.
    if (PlayerPrefs.GetInt("language", 0) == 0)
    {
      readThisLanguage(Application.systemLanguage.ToString(), false);
      currentLanguage= 0;
      if (Application.systemLanguage.ToString().Equals("German")) currentLanguage= 1;
    }
    else
      if (PlayerPrefs.GetInt("language", 0) == 1)
    {
      readThisLanguage("English", false);
      currentLanguage= 0;
    }
    else
      if (PlayerPrefs.GetInt("language", 0) == 2)
    {
      readThisLanguage("German", false);
      currentLanguage= 1;
    }
}
  public virtual void Awake () {
    if (stringTable != null) return;
    reread();
}
  public virtual string translate (string word) {if (stringTable == null) Awake();
    string ret= (string)stringTable[word];
    if (ret == null) ret= (string)stringTableEnglish[word];
    // The last fallback strips the first character, so "#loading" becomes "loading"; word must not
    // be empty.
    if (ret == null) ret= word.Substring(1);
    return ret;
}
}
