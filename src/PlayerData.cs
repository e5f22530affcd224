/*
 * Holds the whole saved game state as one lazily created singleton, stored as JSON in PlayerPrefs
 * under a single key. Instance loads the saved copy on first access and falls back to fresh
 * defaults. SaveGameData writes the current copy back, and Destroy drops the cached copy so the
 * next access reloads it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
    public int star;//星级

    public int reortRent;
    public int reortEarn;
    public int reportOther;
    public int reortBuild;
    /// <summary>
    /// The last report's net: earnings + other + rent + build spending (kept negative).
    /// </summary>
    public int reportTotal;
    /// <summary>
    /// Localisation key of the report's reason line.
    /// </summary>
    public string reportreason = string.Empty;
    public int visitor;
    public int removeAd;

    public bool isShowHint1;
    public bool isShowHint2;
    private static string playerKey = "playerdata";

    private static PlayerData _instance;
    public int cash = 15000;
    public int reortStartCash = 15000;

    public int diamond = 10;
    public int width = 20;
    public int height = 3;
    public List<RoomData> sRoomDatas = new List<RoomData>();

    //人
    public List<PeepData> sPeepDatas = new List<PeepData>();

    //所有的点位数据，存储的有住宿
    public List<PropsNode> sPropsNodes = new List<PropsNode>();

    public int year = 1;
    public int month = 1;
    public int day = 1;
    /// <summary>
    /// Minutes since midnight, so 480 is 8:00; TimeManager rolls it over at 1440.
    /// </summary>
    public int clock = 8 * 60;//时间
    public int allID = 100000;
    public int tax = 10;
    public bool tutorial = true;

    public PlayerData()
    {

    }

    public int CreateUniqueID()
    {
        // Each call advances allID, so successive calls return distinct rising values; on a fresh
        // save the first call returns 100002.
        allID += 1;
        return allID + 1;
    }

    public static PlayerData Instance
    {
        get
        {
            if (_instance == null)
            {
                LoadGameData();
                if (_instance == null)
                    _instance = new PlayerData();
            }
            return _instance;
        }

    }

    public static void SaveGameData()
    {
        PlayerData playerData = Instance;
        if (playerData == null) return;

        string json = JsonUtility.ToJson(playerData);
        if (string.IsNullOrEmpty(json)) return; 

        PlayerPrefs.SetString(playerKey, json);
    }
     
    public static void LoadGameData()
    {
        // A missing key yields the null default and leaves _instance untouched; a string that
        // parses to null is ignored too.
        string json = PlayerPrefs.GetString(playerKey, null);
        if (json != null)
        {
            var tmp = JsonUtility.FromJson<PlayerData>(json);
            if (tmp != null) _instance = tmp;
        }
    }

    public void Destroy()
    {
        _instance = null;
    }
}
