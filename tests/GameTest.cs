using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game from a clean save, as the player does; Out holds what it printed.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Out = new StringWriter();
    protected readonly StringWriter Err = new StringWriter();
    readonly TextWriter oldOut = Console.Out, oldErr = Console.Error;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Console.SetOut(Out);
        Console.SetError(Err);
        PlayerPrefs.FilePath = prefs;
        NoFill(false, false, false, false);
        foreach (Type t in new[] { typeof(ChartboostSDK.Chartboost), typeof(Vungle) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                f.SetValue(null, null);
            }
        }
        typeof(admob.Admob).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(10);
        Restart();
    }

    // A new start on the same save file, as when the app is opened again.
    protected void Restart()
    {
        EngineLoop.Reset();
        PlayerData.Instance.Destroy();
        LocalizeManager.Instance.isLoad = false;
        LocalizeManager.Instance.InitTable();
        Program.Start();
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Console.SetError(oldErr);
        NoFill(false, false, false, false);
        EngineLoop.Reset();
        File.Delete(prefs);
        Assert.DoesNotContain("[exception]", Err.ToString());
    }

    protected static void NoFill(bool admobNo, bool chartboostNo, bool unityNo, bool vungleNo)
    {
        admob.Admob.NoFill = admobNo;
        ChartboostSDK.Chartboost.NoFill = chartboostNo;
        Advertisement.NoFill = unityNo;
        Vungle.NoFill = vungleNo;
    }

    // Runs the player's commands; a tap or select that finds nothing fails the test.
    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            var w = new StringWriter();
            Program.Run(line, w);
            Assert.False(w.ToString().StartsWith("nothing"), w.ToString());
            Out.Write(w);
        }
    }

    protected void Tap(params string[] paths) => Do(paths.Select(p => "tap UI Root/" + p).ToArray());

    protected const string Offices = "UIBuild/Panel1/scrollview/Table/", Shop0 = "UIShop/Panel0/scrollview/Table/", Shop1 = "UIShop/Panel1/scrollview/Table/";

    protected static string Toast => Label("UIMessageToast/Label");

    // The clock's change as the game clock raises it each minute.
    protected static void Tick(int clock)
    {
        Data.clock = clock;
        GameManager.Instance.ClockTimeChange();
    }

    // What the player's "show" prints of the figures, rooms and peeps (without where peeps walk).
    protected static string Shown()
    {
        var w = new StringWriter();
        Program.Run("show", w);
        return string.Join("\n", w.ToString().Split('\n').Where(l => l.StartsWith("clock") || l.StartsWith("room") || l.StartsWith("peep"))
            .Select(l => l.StartsWith("peep") ? l.Substring(0, l.IndexOf(" at (")) : l));
    }

    protected static PlayerData Data => PlayerData.Instance;

    // The active object at "UI Root/<path>", or null.
    protected static GameObject Ui(string path) => Program.FindActive("UI Root/" + path);

    protected static string Label(string path) => Ui(path)?.GetComponent<UILabel>()?.text;

    protected int Count(string text) => Out.ToString().Split('\n').Count(l => l.Contains(text));

    protected static RoomData Room(int id) => Data.sRoomDatas.FirstOrDefault(r => r.RoomID == id);

    // Opens the build menu on a page, picks a room, moves the pointer and confirms it.
    protected void Build(int page, int code, int x = 960, int y = 540)
    {
        Do("tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/UIBuild/taptable/btn" + page,
            "tap UI Root/UIBuild/Panel" + page + "/scrollview/Table/" + code, "mouse " + x + " " + y,
            "tap UI Root/UIBuildControl/ok", "wait 0.6");
    }

    // Sets the clock and runs frames until the clock has moved past it.
    protected void At(int clock, float seconds = 0.5f)
    {
        Data.clock = clock;
        Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    }

    protected void CloseWindows()
    {
        foreach (string w in new[] { "UIWelcome", "UIMessage", "UIReport", "UIHint", "UIRate" })
        {
            if (Ui(w + "/bg/close") != null)
            {
                Do("tap UI Root/" + w + "/bg/close");
            }
        }
    }
}
