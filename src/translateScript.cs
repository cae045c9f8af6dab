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
  public virtual void readThisLanguage (string language, bool english)
    {
      try
      {
        TextAsset txtasset= (TextAsset)Resources.Load(language, typeof(TextAsset));
        StringReader thisStreamReader= new StringReader(txtasset.text);
        string key= string.Empty;
        string op= string.Empty;
        for (string aBuffer = thisStreamReader.ReadLine();(aBuffer != null);aBuffer = thisStreamReader.ReadLine())
        {
          if (aBuffer.StartsWith("#"))
          {
            if (((op).Length > 0))
            {
              if (english) stringTableEnglish.Add(key, op); else stringTable.Add(key, op);
            }
            op= string.Empty;
            key= aBuffer;
          } else
          {
            if (((op).Length > 0)) op= op + "\n";
            op= op + aBuffer;
            op= op.Replace("<CR>", "\n");
          }
        }
        if (((op).Length > 0))
        {
          if (english) stringTableEnglish.Add(key, op); else stringTable.Add(key, op);
        }
        thisStreamReader.Close();
      }
      catch (Exception ex)
      {
        Debug.Log("The language could not be read:" + language + ":" + ex);
      }
}
  public virtual void reread () {stringTable= new Hashtable();
    stringTableEnglish= new Hashtable();
    readThisLanguage("English", true);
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
    if (ret == null) ret= word.Substring(1);
    return ret;
}
}
