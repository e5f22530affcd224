/*
 * Attaches a RoomData record to a room object; CreatePeepsObjByRoom reads its RoomID from here.
 */
using UnityEngine;

public class RoomComponet : MonoBehaviour
{
    public RoomData roomData;
}
