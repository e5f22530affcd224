// The example that does Unity's part for this game: registers the scenes, starts with Loading,
// runs frames at a fixed step and takes the typed commands listed in README.md from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Lean.Touch;
using TinyFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        // UTF-8 output lets label text outside ASCII print as it is.
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        // Starting empty makes the first pass run the empty command, which returns true without
        // stepping, so the first input line is read only after Start has finished.
        string line = string.Empty;
        while (Run(line.Trim(), Console.Out))
        {
            // End of input quits the same way as "quit".
            line = Console.ReadLine() ?? "quit";
        }
        return 0;
    }

    /// <summary>
    /// Maps the store plug-in, loads Loading and runs frames until Main has started.
    /// </summary>
    public static void Start()
    {
        StorePlugin.MapInternal(typeof(AppStore).Assembly);
        // Registration has to come before LoadScene asks for "Loading" by name.
        Scenes.Register();
        Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        SceneManager.LoadScene("Loading");
        // Steps until the main menu reports itself shown, at most 300 frames. Past that limit
        // Start goes on silently, and one more frame always follows.
        for (int i = 0; i < 300 && (UIMainMenu.Instance == null || !UIMainMenu.Instance.isShown); i++)
        {
            EngineLoop.Step();
        }
        EngineLoop.Step();
    }

    /// <summary>
    /// Runs one typed command; false once the game has quit.
    /// </summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // This is the text after the first word with its inner spaces kept: "tap UI
        // Root/UIMainMenu/Tablebtn" gives "UI Root/UIMainMenu/Tablebtn", whereas words would split
        // it at "UI Root".
        string rest = line.Substring(line.IndexOf(words[0]) + words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // The argument is in seconds. It is divided by EngineLoop.FrameStep and rounded,
                // so a wait shorter than half a step runs no frame, and the loop stops early once
                // a quit is requested.
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / EngineLoop.FrameStep);
                for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
                {
                    EngineLoop.Step();
                }
                break;
            case "tap":
                // "tap room N" takes a room by its room ID, and "tap peep N" takes the Nth peep
                // object, with null past the end. Any other line is a FindActive path, so no path
                // can be tapped whose text is "room N" or "peep N".
                GameObject target = words.Length == 3 && words[1] == "room" ? BuildManager.Instance.GetRoomByRoomID(int.Parse(words[2]))
                    : words.Length == 3 && words[1] == "peep" ? PeepsManager.Instance.mTmpPeepsObjs.ElementAtOrDefault(int.Parse(words[2]))
                    : FindActive(rest);
                // A null target from any of the lookups, or one without a UIEventListener, prints
                // a note and returns without stepping a frame.
                UIEventListener tapped = target == null ? null : target.GetComponent<UIEventListener>();
                if (tapped == null)
                {
                    output.WriteLine("nothing to tap at " + rest);
                    return true;
                }
                // Click runs onClick at once, and the single Step lets the scripts react before
                // the next command.
                tapped.Click();
                EngineLoop.Step();
                break;
            case "select":
                GameObject toggleObj = FindActive(rest);
                UIToggle toggle = toggleObj == null ? null : toggleObj.GetComponent<UIToggle>();
                if (toggle == null)
                {
                    output.WriteLine("nothing to select at " + rest);
                    return true;
                }
                // The toggle is turned on with notify, so the other toggles of its group go off
                // and its own onSelect handler runs.
                toggle.Set(true, true);
                EngineLoop.Step();
                break;
            case "key":
                // The name must match a KeyCode member exactly, case included; Enum.Parse also
                // accepts a number string.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                EngineLoop.Step();
                break;
            case "mouse":
                Input.SetMousePosition(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0));
                EngineLoop.Step();
                break;
            case "zoom":
                // SetZoom clamps the value, so the printed zoom may differ from the typed one. The
                // camera position is read after one Step, so it shows one frame of the scripts on
                // the camera.
                LeanCameraZoomSmooth zoom = Camera.main.GetComponent<LeanCameraZoomSmooth>();
                zoom.SetZoom(float.Parse(words[1], CultureInfo.InvariantCulture));
                EngineLoop.Step();
                Vector3 camera = Camera.main.transform.localPosition;
                output.WriteLine("zoom {0} camera at ({1:0}, {2:0})", zoom.Zoom, camera.x, camera.y);
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                // A copy of the roots is walked, so the walk does not depend on the list staying
                // unchanged while handlers run. Every root gets OnApplicationPause, then false
                // ends Main without another frame.
                foreach (GameObject root in EngineLoop.Roots.ToList())
                {
                    root.SendMessage("OnApplicationPause");
                }
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !EngineLoop.QuitRequested;
    }

    /// <summary>
    /// An active object by its hierarchy path from its root, e.g. "UI Root/UIMainMenu/Tablebtn/buildbtn".
    /// </summary>
    public static GameObject FindActive(string path)
    {
        // The text before the first slash names the root, and the rest is looked up under it with
        // Transform.Find; with no slash the root itself is the match. Roots sharing that name are
        // tried in turn, and the first active match wins.
        int slash = path.IndexOf('/');
        string rootName = slash < 0 ? path : path.Substring(0, slash);
        foreach (GameObject root in EngineLoop.Roots)
        {
            if (root.name == rootName && root.activeInHierarchy)
            {
                Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Prints the screen as text: the menu's figures, each shown window's active labels, the rooms
    /// and the peeps.
    /// </summary>
    public static void Show(TextWriter output)
    {
        PlayerData data = PlayerData.Instance;
        // The clock is split by 60 and printed with two digits each, so 605 gives "10:05".
        output.WriteLine("clock {0:00}:{1:00}  date {2}  cash {3}  diamonds {4}  stars {5}", data.clock / 60, data.clock % 60,
            GameManager.GetYearTimeFormat(), data.cash, data.diamond, data.star);
        GameObject uiRoot = GameObject.Find("UI Root");
        // Only direct children of "UI Root" that are active and carry a UIBaseWindow count as
        // windows. Their label paths start at the window's name, so tapping one needs "UI Root/"
        // in front.
        foreach (Transform window in uiRoot.transform)
        {
            if (!window.gameObject.activeInHierarchy || window.GetComponent<UIBaseWindow>() == null)
            {
                continue;
            }
            output.WriteLine("window " + window.name);
            ShowLabels(window, window.name, output);
        }
        // A child without RoomComponet is printed as a room being placed, named without "(Clone)"
        // and shown with its mask's sprite. Rooms with the lift code are left out.
        foreach (Transform room in GameCommon.FindScene("room").transform)
        {
            RoomComponet info = room.GetComponent<RoomComponet>();
            Vector3 p = room.localPosition;
            if (info == null)
            {
                UISprite mask = GameCommon.FindComponet<UISprite>(room.gameObject, "mask");
                output.WriteLine("placing {0} at ({1}, {2}) {3}", room.name.Replace("(Clone)", ""), p.x, p.y, mask.spriteName);
            }
            else if (info.roomData.code != BuildManager.liftCode)
            {
                output.WriteLine("room {0} code {1} at ({2}, {3}) build {4}s", info.roomData.RoomID, info.roomData.code, p.x, p.y, info.roomData.time);
            }
        }
        for (int i = 0; i < PeepsManager.Instance.mTmpPeepsObjs.Count; i++)
        {
            GameObject peep = PeepsManager.Instance.mTmpPeepsObjs[i];
            PeepData peepData = peep.GetComponent<PeepDataComponet>().peepData;
            Vector3 p = peep.transform.localPosition;
            output.WriteLine("peep {0} {1}, {2}, {3} at ({4:0}, {5:0})", i, peepData.name, peepData.bornNode.peepType, peepData.state, p.x, p.y);
        }
    }

    /// <summary>
    /// Walks the children depth first, building "parent/child" paths. A child that is not
    /// activeSelf is skipped together with everything below it. An empty label is skipped, but its
    /// children are still walked. Newlines are written as backslash-n, so each label stays on one
    /// line.
    /// </summary>
    static void ShowLabels(Transform parent, string path, TextWriter output)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string childPath = path + "/" + child.name;
            UILabel label = child.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                output.WriteLine("  " + childPath + ": " + label.text.Replace("\n", "\\n"));
            }
            ShowLabels(child, childPath, output);
        }
    }
}
