/*
 * Carries options for showing a window: flags to force a reset and to clear back-sequence data,
 * plus a payload object, a GameObject and a message.
 */
using System;
using UnityEngine;

namespace TinyFrameWork
{
    public class ShowWindowData
    {
        public bool forceResetWindow = false;
        public bool forceClearBackSeqData = false;
        public System.Object data;
        public GameObject obj;
        public string msg;
    }
}
