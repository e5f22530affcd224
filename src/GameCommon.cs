/*
 * Static helpers shared by UI and gameplay code. A depth-first name search through a GameObject
 * hierarchy underlies the text, visibility and component lookups. The NGUI label and button
 * helpers use the component on the object itself, or else the first one found below it. Prefabs
 * load from Resources and are parented under a reset local transform. The remaining helpers map
 * screen coordinates into a fixed 1920×1080 space and format or randomize numbers. The only shared
 * state is two static tables, which the methods only read.
 */
using System;
using System.Collections.Generic;
using TinyFrameWork;
using UnityEngine;

public class GameCommon : MonoBehaviour
{
    /// <summary>
    /// Unit suffixes for GetGoldString. Its loop picks an index here, and the last entry is the
    /// cap, so any larger amount still ends in the last suffix.
    /// </summary>
    private static string[] goldUnit = new string[] { "K", "M" };

    /// <summary>
    /// Reference UI size that WorldToScreenPoint maps pixel positions into, whatever the real
    /// screen resolution is.
    /// </summary>
    private static Vector2 mViewPort = new Vector2(1920, 1080);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Depth-first search. Each child's name is tested, then that child's whole subtree is searched
    /// before the next sibling, so a deep match under an earlier child wins over a later sibling
    /// with the same name. The parent itself is never tested, and a null parent or no match returns
    /// null.
    /// </summary>
    public static GameObject FindObject(GameObject parentObj, string name)
    {
        if (parentObj == null)
        {
            return null;
        }

        foreach (Transform t in parentObj.transform)
        {
            var tobj = t.gameObject;
            string tname = tobj.name;
            if (tname == name)
            {
                return tobj;
            }

            GameObject targetObj = FindObject(tobj, name);
            if (targetObj != null)
            {
                return targetObj;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null both when no object has the name and when the object found has no component of
    /// type T.
    /// </summary>
    public static T FindComponet<T>(GameObject parentObj, string name) where T : Component
    {
        GameObject obj = FindObject(parentObj, name);
        if (obj != null)
        {
            return obj.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// Searches only under the root object named "SceneWorld" and returns null when that root isn't
    /// in the scene.
    /// </summary>
    public static GameObject FindScene(string windowName)
    {
        GameObject scene = GameObject.Find("SceneWorld");
        if (scene != null)
            return FindObject(scene, windowName);
        return null;
    }

    /// <summary>
    /// Runs FindObject and then the same label lookup as the overload below. Returns false when
    /// either the target or a label is missing.
    /// </summary>
    public static bool SetUIText(GameObject windowObj, string targetName, string text)
    {
        GameObject target = FindObject(windowObj, targetName);
        if (target != null)
        {
            // The object's own label wins; only when it has none is the first label among its
            // descendants used.
            UILabel label = target.GetComponent<UILabel>();
            if (label == null)
            {
                label = target.GetComponentInChildren<UILabel>();
            }
            if (label != null)
            {
                label.text = text;
                label.SetDirty();
                return true;
            }
        }
        return false;
    }

    public static bool SetUIText(GameObject obj, string text)
    {
        if (obj != null)
        {
            UILabel label = obj.GetComponent<UILabel>();
            if (label == null)
            {
                label = obj.GetComponentInChildren<UILabel>();
            }
            if (label != null)
            {
                label.text = text;
                label.SetDirty();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null, not an empty string, when obj is null or has no label on itself or below it.
    /// </summary>
    public static string GetUIText(GameObject obj)
    {
        if (obj != null)
        {
            UILabel label = obj.GetComponent<UILabel>();
            if (label == null)
            {
                label = obj.GetComponentInChildren<UILabel>();
            }
            if (label != null)
            {
                return label.text;
            }
        }
        return null;
    }

    /// <summary>
    /// Each name is searched separately from winObj, and names that aren't found are skipped
    /// silently.
    /// </summary>
    public static void SetUIVisiable(GameObject winObj, bool visible, params string[] uiName)
    {
        foreach (string name in uiName)
        {
            GameObject target = FindObject(winObj, name);
            if (target != null)
            {
                target.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// Uses the same own-then-descendants lookup as the label helpers and returns false when no
    /// UIButton is found.
    /// </summary>
    public static bool SetButtonEnable(GameObject obj, bool enable)
    {
        if (obj != null)
        {
            UIButton button = obj.GetComponent<UIButton>();
            if (button == null)
            {
                button = obj.GetComponentInChildren<UIButton>();
            }
            if (button != null)
            {
                button.isEnabled = enable;
                return true;
            }
        }
        return false;
    }

    public static bool SetButtonColor(GameObject obj, Color color)
    {
        if (obj != null)
        {
            UIButton button = obj.GetComponent<UIButton>();
            if (button == null)
            {
                button = obj.GetComponentInChildren<UIButton>();
            }
            if (button != null)
            {
                button.defaultColor = color;
                return true;
            }
        }
        return false;
    }

    public static GameObject LoadPrefabs(string prefabsName)
    {
        // The path is relative to a Resources folder. The result is null when the asset is missing
        // or isn't a GameObject.
        return GameCommon.Load("prefabs/" + prefabsName);
    }

    public static GameObject Load(string path)
    {
        return Resources.Load(path) as GameObject;
    }

    /// <summary>
    /// With a parent, the instance is reparented and its local rotation and scale are reset, and
    /// its local position ends at zero, so it sits at the parent's origin. Without a parent it
    /// keeps the prefab's transform at the scene root. Returns null when the prefab can't be
    /// loaded.
    /// </summary>
    public static GameObject LoadAndInstantiatePrefabs(GameObject parent, string prefabsName)
    {
        UnityEngine.Object obj = LoadPrefabs(prefabsName);
        GameObject instance = null;
        if (obj != null)
        {
            instance = MonoBehaviour.Instantiate(obj) as GameObject;
            if (instance != null && parent != null)
            {
                instance.transform.parent = parent.transform;
                instance.transform.position = Vector3.zero;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.identity;
                instance.transform.localScale = Vector3.one;
            }
        }

        return instance;
    }

    /// <summary>
    /// Applies the same parenting and transform reset as LoadAndInstantiatePrefabs, to an object
    /// the caller already holds.
    /// </summary>
    public static GameObject Instantiate(GameObject parent, GameObject obj)
    {
        GameObject instance = GameObject.Instantiate(obj);
        if (instance != null && parent != null)
        {
            instance.transform.parent = parent.transform;
            instance.transform.position = Vector3.zero;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.transform.localScale = Vector3.one;
        }
        return instance;
    }

    /// <summary>
    /// Unlike the other helpers this is an instance method. It applies the same reset and does
    /// nothing if either object is null.
    /// </summary>
    public void SetUIParent(GameObject parent, GameObject go)
    {
        if (go != null && parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.position = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Projects through Camera.main, drops the depth, and rescales pixels into the 1920×1080 space
    /// centred on zero. On any screen the centre pixel maps to (0,0) and the right edge to x = 1920
    /// − 960 = 960. Camera.main must exist.
    /// </summary>
    public static Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 ret = Camera.main.WorldToScreenPoint(position);
        ret.z = 0;
        ret.x = ret.x / Screen.width * mViewPort.x - mViewPort.x / 2.0f;
        ret.y = ret.y / Screen.height * mViewPort.y - mViewPort.y / 2.0f;
        return ret;
    }

    public static Vector3 ScreenToUIPoint(Vector3 position)
    {
        // Shifts a point by the full screen width and height in pixels.
        return position + new Vector3(Screen.width, Screen.height, 0);
    }

    /**
        * 获得格式化过的金币字符串
        * */
    public static string GetGoldString(long gold, bool ignoreColor = false)
    {
        // Non-negative amounts below int.MaxValue print in full with no suffix, and so do negative
        // amounts down to −999. Only amounts outside these ranges reach the suffix code below.
        if (gold < 2147483647 && gold >= 0)
        {
            if (ignoreColor)
            {
                return gold + string.Empty;
            }
            // Positive and negative amounts get different NGUI color tags, each closed by "[-]".
            // ignoreColor returns the bare text instead.
            return "[2aa516]" + gold + "[-]";
        }
        if (gold < 0 && gold > -1000)
        {
            if (ignoreColor)
            {
                return gold + string.Empty;
            }
            return "[ff0e0e]" + gold + "[-]";
        }

        // value starts as |gold| / 1000, and each pass divides by 1000 again while a thousands
        // part remains and a further suffix exists. Example: gold −2500 gives value 2.5 and result
        // 0, so index 0 and "-2.5K". Gold 3,000,000,000 gives 3,000,000, then 3000 at the last
        // suffix, so "3000M".
        float division = 1000f;
        float value = Mathf.Abs(gold) / division;
        int index = 0;
        for (int i = 0; i < goldUnit.Length; i++)
        {
            index = i;
            // Cast to long, so values past int.MaxValue do not overflow.
            long result = (long)value / (long)division;
            if (result <= 0 || i == goldUnit.Length - 1)
            {
                break;
            }
            else
            {
                value /= division;
            }
        }

        // Truncates to at most two decimals without rounding, so "2.567" becomes "2.56".
        string valueString = value.ToString();
        int dotIndex = valueString.IndexOf(".");
        if (dotIndex > 0)
        {
            valueString = valueString.Substring(0, Mathf.Min(valueString.Length, dotIndex + 3));
        }

        if (ignoreColor)
        {
            // The sign is added back here because value was built from the absolute amount.
            if (gold >= 0)
                return valueString + goldUnit[index];
            else
                return "-" + valueString + goldUnit[index];
        }

        if (gold >= 0)
        {
            return "[2aa516]" + valueString + goldUnit[index] + "[-]";
        }
        else
        {
            return "[ff0e0e]-" + valueString + goldUnit[index] + "[-]";
        }
    }

    /// <summary>
    /// The cut falls at dotIndex + bit, so bit − 1 digits stay after the point: 3.14159 with bit 2
    /// gives "3.1". There is no rounding, and a string without a dot is returned unchanged.
    /// </summary>
    public static string Float2string(float value, int bit)
    {
        string valueString = value.ToString();
        int dotIndex = valueString.IndexOf(".");
        if (dotIndex > 0)
        {
            valueString = valueString.Substring(0, Mathf.Min(valueString.Length, dotIndex + bit));
        }
        return valueString;
    }

    /** 
         * 获得范围内随机抽取几个不重复的数
         * 起始数是start
         * 结尾数是end
         * 抽取数量是cnt
         * */
    public static List<int> RandomList(int cnt, int start, int end)
    {
        // Draws without replacement from [start, end), since each pick removes its value from the
        // pool. If cnt exceeds the range size the list comes back shorter, and end ≤ start gives
        // an empty list.
        List<int> result = new List<int>();
        List<int> allList = new List<int>();
        for (int i = start; i < end; i++)
        {
            allList.Add(i);
        }

        for (int i = 0; i < cnt; i++)
        {
            if (allList.Count <= 0)
                break;
            int index = UnityEngine.Random.Range(0, allList.Count);
            int value = allList[index];
            allList.RemoveAt(index);
            result.Add(value);
        }
        return result;
    }

    /// <summary>
    /// The integer Random.Range excludes its maximum, so the offset lies in [origin*low,
    /// origin*up), plus a jitter of −4..3, and the result is floored at 1. Example: origin 100, low
    /// −0.1 and up 0.2 give 100 + (−10..19) + (−4..3), i.e. 86..122.
    /// </summary>
    public static int CreateRandom(int origin, float low, float up)
    {
        int min = (int)(origin * low);
        int max = (int)(origin * up);
        return Mathf.Max(1, origin + UnityEngine.Random.Range(min, max) + UnityEngine.Random.Range(-4, 4));
    }

    public static int CreateRandom(float origin, float low, float up)
    {
        // The float origin is truncated first, so 9.9 is treated as 9.
        return CreateRandom((int)origin, low, up);
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle. j runs from 0 to i inclusive because the integer Range
    /// excludes its max. Arrays of length 0 or 1 are left unchanged.
    /// </summary>
    public static void Shuffle(int[] s)
    {
        int n = s.Length;
        for (int i = n - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int tmp = s[i];
            s[i] = s[j];
            s[j] = tmp;
        }
    }

}
