/*
 * Serializable record of one built room, stored in PlayerData.sRoomDatas and saved with it through
 * JsonUtility; RoomID is copied into the room's PropsNode records.
 */
using UnityEngine;

using System;

[Serializable]
public class RoomData
{
    public int code;

    /// <summary>
    /// 以左下角为坐标原点
    /// </summary>
    public float locX;

    /// <summary>
    /// 以左下角为坐标原点
    /// </summary>
    public float locY;

    public float width;
    /// <summary>
    /// 自动id
    /// </summary>
    public int RoomID;

    public string lastHintTime = string.Empty;
    public int removeDay = 3;
    public int time;
    public int buildtime;
    public int other;
    public int earn;

    public RoomData()
    {
    }
}
