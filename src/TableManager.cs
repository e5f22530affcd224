/*
 * Loads the game's text tables from Resources once, on first access to Instance, and serves
 * lookups from them. Keyed tables map a row key to a dictionary from column name to value. Name
 * tables are plain string lists used when naming peeps. GetString picks the English or Chinese
 * column of the string table, and GetDicConfigByRoomCode searches the room tables for a code.
 */
using UnityEngine;
using System.Collections.Generic;


public class TableManager
{
    private static TableManager _instance;

    /// <summary>
    /// Guards InitTable so a second call adds no rows, which Dictionary.Add would reject as
    /// duplicates.
    /// </summary>
    private bool isLoad = false;



    public Dictionary<string, Dictionary<string, string>> mStringConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mOfficeConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mRestaurantConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mHotelConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mRetailConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mServiceConfig = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, Dictionary<string, string>> mRoomInfoConfig = new Dictionary<string, Dictionary<string, string>>();
    public List<string> nameFemales = new List<string>();
    public List<string> nameMales = new List<string>();
    public List<string> nameLastname = new List<string>();

    public static TableManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TableManager();
                _instance.InitTable();
            }
            return _instance;
        }

    }

    public void InitTable()
    {
        if (!isLoad)
        {
            isLoad = true;
            ReadTableConfig(mStringConfig, "text/string");
            ReadTableConfig(mOfficeConfig, "text/office");
            ReadTableConfig(mRestaurantConfig, "text/rest");
            ReadTableConfig(mHotelConfig, "text/hotel");
            ReadTableConfig(mRetailConfig, "text/retail");
            ReadTableConfig(mServiceConfig, "text/service");
            ReadTableConfig(mRoomInfoConfig, "text/desc");
            ReadTableLine(nameFemales, "text/namef");
            ReadTableLine(nameMales, "text/namem");
            ReadTableLine(nameLastname, "text/lastname");
        }
    }
    private void ReadTableConfig(Dictionary<string, Dictionary<string, string>> mDic, string name)
    {
        var textAsset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        // Lines are split on '\n' only, and Trim on each cell drops any trailing '\r'. The first
        // line holds the '|'-separated column names.
        string[] allLines = textAsset.text.Split('\n');
        string[] labels = allLines[0].Split("|"[0]);
        for (int i = 1; i < allLines.Length; i++)
        {
            if (allLines[i].Trim().Length == 0)
            {
                continue;
            }
            // Column 0 is the row key and the other cells are stored under their header name. For
            // example, header "id|en|cn" with line "hello|Hi|Ni hao" yields mDic["hello"] = {en:
            // Hi, cn: Ni hao}. A repeated key throws from Dictionary.Add.
            var row = new Dictionary<string, string>();
            string[] values = allLines[i].Split("|"[0]);

            for (int j = 1; j < values.Length; j++)
            {
                row.Add(labels[j].Trim(), values[j].Trim());
            }
            mDic.Add(values[0].Trim(), row);
        }
    }


    private void ReadTableLine(List<string> list, string name)
    {
        var textAsset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        string[] allLines = textAsset.text.Split('\n');
        // The loop starts at 1, so the first line is skipped like a header; every other non-blank
        // line is added trimmed.
        for (int i = 1; i < allLines.Length; i++)
        {
            if (allLines[i].Trim().Length == 0)
            {
                continue;
            }
            list.Add(allLines[i].Trim());
        }
    }




    public static string GetString(string key)
    {
        // Uses the en column unless the game reports Chinese; an unknown key returns null.
        var column = "en";
        if (GameManager.isChineseLanguage())
        {
            column = "cn";
        }
        if (Instance.mStringConfig.ContainsKey(key))
        {
            return Instance.mStringConfig[key][column].ToString();
        }
        return null;
    }

    public static Dictionary<string, string> GetDicConfigByRoomCode(int code)
    {
        Dictionary<string, string> retDic = null;
        // Tables are searched in the order office, restaurant, hotel, service, retail, so a code
        // present in several tables resolves to the first match; the result is null when no table
        // has it.
        var key = code + string.Empty;
        if (Instance.mOfficeConfig.ContainsKey(key))
        {
            retDic = Instance.mOfficeConfig[key];
        }
        else if (Instance.mRestaurantConfig.ContainsKey(key))
        {
            retDic = Instance.mRestaurantConfig[key];
        }
        else if (Instance.mHotelConfig.ContainsKey(key))
        {
            retDic = Instance.mHotelConfig[key];
        }
        else if (Instance.mServiceConfig.ContainsKey(key))
        {
            retDic = Instance.mServiceConfig[key];
        }
        else if (Instance.mRetailConfig.ContainsKey(key))
        {
            retDic = Instance.mRetailConfig[key];
        }
        return retDic;
    }
}
