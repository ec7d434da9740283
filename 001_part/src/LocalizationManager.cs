/*
 * Keeps the player's language choice and serves localized text. A lazily created singleton reads
 * the saved choice from PlayerPrefs, or derives one from the system language and saves it.
 * GetValue(key) loads the matching SystemLanguage-named .txt file through FileTools.LoadDataFromAB
 * into a key-value table on first use. The params overloads instead pick one of several values
 * supplied by the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager
{
    private static LocalizationManager _instance;

    const string LASTLANGUAGE = "LASTLANGUAGE";


    const string english = "English.txt";

     public const string language = "English.txt";

    /// <summary>
    /// -1 means nothing has been saved yet; any other value is a SystemLanguage cast to int.
    /// </summary>
    public int curLanguage = -1;
    private Dictionary<string, string> dic = new Dictionary<string, string>();
    public static LocalizationManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
              
            }
            return _instance;
        }

    }

    public LocalizationManager()
    {

		//default
	     curLanguage = PlayerPrefs.GetInt(LASTLANGUAGE, -1);

        if (curLanguage == -1)
        {
            curLanguage = (int)Application.systemLanguage;
            // Collapses the two simplified variants to Chinese and lets ChineseTraditional pass
            // through. The next check turns every other language into English, so French, for
            // example, becomes English and is saved.
            if (curLanguage == (int)SystemLanguage.Chinese || curLanguage == (int)SystemLanguage.ChineseSimplified)
            {
                curLanguage = (int)SystemLanguage.Chinese;
            }
            if (curLanguage != (int)SystemLanguage.Chinese && curLanguage != (int)SystemLanguage.ChineseSimplified && curLanguage != (int)SystemLanguage.ChineseTraditional)
            {
                curLanguage = (int)SystemLanguage.English;
            }
            PlayerPrefs.SetInt(LASTLANGUAGE, curLanguage);
        }

  


        string tta = Application.systemLanguage.ToString();
    }

    //设置当前语言
    public void SetCurrentLanguage(int _lan)
    {
        Debugger.Log("-----------------: "+ (SystemLanguage)_lan, Debugger.DebuggerColor.Red);
        PlayerPrefs.SetInt(LASTLANGUAGE, _lan);

        // Reads back the value just stored so curLanguage matches PlayerPrefs. The table already
        // loaded is kept, so GetValue(key) goes on returning the earlier language's text.
        curLanguage = PlayerPrefs.GetInt(LASTLANGUAGE, -1);
    }

    /// <summary>
    /// 键值对加载
    /// </summary>
    public void loadLanguage()
    {
       SystemLanguage sys = (SystemLanguage)curLanguage;
        // Lines are split on '\n' only, and a line without '=' is skipped.
        string[] strArray = FileTools.LoadDataFromAB(sys.ToString()+".txt").Split(new char[] { '\n' });

        foreach (string temp in strArray)
        {
            if (temp != null)
            {
                int key_operate = temp.IndexOf('=');
                if (key_operate < 0)
                {
                    continue;
                }

                // The key is everything before the first '=' and the value everything after, so
                // values may contain '='. Dictionary.Add throws on a key seen twice.
                string key_left = temp.Substring(0, key_operate);

                string key_right = temp.Substring(key_operate + 1);

                dic.Add(key_left, key_right);
            }
        }
    }

    /// <summary>
    /// The caller passes values in the order simplified Chinese, English, traditional Chinese.
    /// English is also the fallback, so index 2 is read only for traditional Chinese.
    /// </summary>
    public string GetValue(params string[] values)
    {
        if (curLanguage == (int)SystemLanguage.ChineseSimplified || curLanguage == (int)SystemLanguage.Chinese)
        {
            return values[0];
        }
		if (curLanguage == (int)SystemLanguage.English)
		{
            return values[1];
		}

        if (curLanguage == (int)SystemLanguage.ChineseTraditional)
        {
            return values[2];
        }
        return values[1];
    }

    /// <summary>
    /// Traditional Chinese reuses the simplified sprite at index 0, so two sprites are enough.
    /// </summary>
    public Sprite GetSprite(params Sprite[] values)
    {
        if (curLanguage == (int)SystemLanguage.ChineseSimplified || curLanguage == (int)SystemLanguage.Chinese)
        {
            return values[0];
        }
        if (curLanguage == (int)SystemLanguage.English)
        {
            return values[1];
        }
        if (curLanguage == (int)SystemLanguage.ChineseTraditional)
        {
            return values[0];
        }
        return values[1];
    }

    public string GetValue(string key)
    {
        // Loads on first lookup; if the file yields no entries, it is loaded again on every call.
        if (dic.Count==0)
        {
            loadLanguage();
        }
        if (!dic.ContainsKey(key))
        {
            return null;
        }
        dic.TryGetValue(key,out var value);
        return value;
    }
}
