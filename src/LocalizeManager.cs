/*
 * Loads a localized key-to-text table on first use and serves lookups from it. The first read of
 * Instance creates the object and calls InitTable. InitTable asks GameManager.GetLanguage for a
 * code and parses the Resources text asset "text/<code>" into a dictionary. The isLoad flag stops
 * later InitTable calls from reloading, and GetString reads the dictionary through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeManager
{
    private static LocalizeManager _instance;

    // 配置文件解析容器
    //filePath路径找到对应文件 填入专有语言的编码 解析该文本
    private Dictionary<string, string> mLocConfig;
    public bool isLoad = false;

    public LocalizeManager()
    {
    }

    public static LocalizeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizeManager();
                _instance.InitTable();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Loads the file "text/&lt;lang&gt;" once; a missing file throws when textAsset.text is read.
    /// </summary>
    public void InitTable()
    {
        if (!isLoad)
        {
            mLocConfig = new Dictionary<string, string>();
            isLoad = true;
            string language = GameManager.GetLanguage();
            ReadTableConfig(mLocConfig, "text/" + language);
        }
    }

    /// <summary>
    /// Key and value are split by a tab, or, on a line with no tab, by the first space, with the
    /// value trimmed. Empty lines, blank lines and lines starting with a tab are skipped. A line
    /// with neither a tab nor a space is logged and skipped.
    /// </summary>
    private void ReadTableConfig(Dictionary<string, string> mDic, string name)
    {
        var textAsset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        string[] lines = textAsset.text.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Length == 0 || lines[i][0] == '\t' || lines[i].Trim().Length == 0)
            {
                continue;
            }
            var parts = lines[i].Split('\t');
            var key = string.Empty;
            var value = string.Empty;
            if (parts.Length > 1)
            {
                key = parts[0];
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                // Turns the two-character sequence backslash-n into a real newline; columns after
                // the second are ignored.
                value = parts[1].Replace("\\n", "\n");
            }
            else
            {
                int idx = lines[i].IndexOf(' ');
                if (idx == -1)
                {
                    Debug.Log("line " + i + " error " + lines[i]);
                    continue;
                }
                key = lines[i].Substring(0, idx);
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                value = lines[i].Substring(idx).Trim();
            }

            // The first definition of a key wins, and later duplicates are dropped.
            if (!mDic.ContainsKey(key))
            {
                mDic.Add(key, value);
            }
        }
    }

    public static string GetString(string key)
    {
        if (Instance.mLocConfig.ContainsKey(key))
        {
            return Instance.mLocConfig[key];
        }
        // Missing keys yield an empty string, not null or the key itself.
        return string.Empty;
    }
}
