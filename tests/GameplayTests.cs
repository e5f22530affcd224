/*
 * Drives the game only through Program commands and the GameTest helpers, then checks labels,
 * saved figures, scene objects and the lines printed to Out. Each test begins on a new save, so
 * figures such as 15000 cash, 10 diamonds and the 08:00 clock are new-game values. Out keeps every
 * printed line of a test, so Count totals sounds and ads since the start unless the test clears it
 * first. Ranges stand in for exact values wherever frame timing moves a countdown or an income.
 */
using System.Linq;
using TinyFrameWork;
using UnityEngine;
using Xunit;

// One test for each thing the game does for the player, run through the player's commands.
public class GameplayTests : GameTest
{
    [Fact]
    public void StartShowsTowerMenuAndWelcome()
    {
        Assert.DoesNotContain(EngineLoop.Roots, r => r.name == "Loading");
        // A new tower has floor2 but no floor3, and it has the lift room for index 2.
        Assert.NotNull(GameCommon.FindScene("floor2"));
        Assert.Null(GameCommon.FindScene("floor3"));
        Assert.NotNull(BuildManager.Instance.GetRoomByRoomID(BuildManager.LiftRoomIDBase + 2));
        Assert.Equal("0", Label("UIMainMenu/info/people"));
        Assert.Equal("15000", Label("UIMainMenu/info/cash"));
        Assert.Equal("10", Label("UIMainMenu/info/diamond"));
        Assert.Equal("08:00", Label("UIMainMenu/clock/time"));
        Assert.Equal("Y1 M1 D1", Label("UIMainMenu/clock/year"));
        Assert.Equal("Welcome", Label("UIWelcome/bg/name"));
        // The pointing finger on the menu appears only after the welcome window closes.
        Assert.Null(Ui("UIMainMenu/Tablebtn/finger"));
        Tap("UIWelcome/bg/close");
        Assert.Null(Ui("UIWelcome"));
        Assert.NotNull(Ui("UIMainMenu/Tablebtn/finger"));
    }

    [Fact]
    public void ClockRunsAndRollsTheDate()
    {
        Do("wait 4.1");
        // 08:00 is minute 480 of the day, so 490 is ten game minutes later, shown as 08:10.
        Assert.Equal(490, Data.clock);
        Assert.Equal("08:10", Label("UIMainMenu/clock/time"));
        // Adding 360 and taking the remainder maps a negative stored angle into 0 to 360 before
        // the comparison with 115 to one decimal.
        Assert.Equal(115f, (Ui("UIMainMenu/clock/point1").transform.localEulerAngles.z + 360) % 360, 1);
        float Alpha(string overlay) => GameObject.Find(overlay).GetComponent<SpriteRenderer>().color.a;
        float sunMorning = Alpha("SunLight");
        Assert.Equal(0f, Alpha("MoonLight"));
        At(779);
        Assert.True(Alpha("SunLight") < sunMorning);
        At(1300);
        // Moon alpha follows the current clock: at 1300 it is (1300 - 1080) * 0.8 / 255, about
        // 0.690, compared to three decimals.
        Assert.Equal((Data.clock - 1080) * 0.8f / 255, Alpha("MoonLight"), 3);
        Do("quit");
        // Quit then Restart reopens the same save file, and the sunlight is checked again after
        // half a second of frames.
        Restart();
        Do("wait 0.5");
        Assert.InRange(Alpha("SunLight"), 0f, 0.3f);
        Data.day = 31;
        Data.month = 12;
        // Starting at 1430 on day 31 of month 12, one second of frames passes midnight, so day,
        // month and year roll over together and the clock reads 0.
        At(1430, 1);
        Assert.Equal((2, 1, 1, 0), (Data.year, Data.month, Data.day, Data.clock));
        Assert.Equal("Y2 M1 D1", Label("UIMainMenu/clock/year"));
    }

    [Fact]
    public void BuildMenuListsPagesFromTables()
    {
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn");
        Assert.Equal("Offices", Label("UIBuild/bg/name"));
        Assert.Equal("Small Office", Label(Offices + "1/name"));
        Assert.Equal("5000", Label(Offices + "1/cost"));
        Assert.Null(Ui(Offices + "1/lockpanel"));
        // Office 2 is locked, and its label shows 0 of the 5 stars it needs. Setting star to 5
        // below removes the lock.
        Assert.Equal("0/5", Label(Offices + "2/lockpanel/locklimit"));
        string[] titles = { "Infrastructure", "Offices", "Restaurants", "Hotel rooms", "Shops", "Services" };
        string[] first = { "addfloor", "1", "101", "201", "401", "301" };
        // Page i pairs with titles[i] and the code of its first entry in first[i], and only page 0
        // lists the floor and column prices.
        for (int i = 0; i < 6; i++)
        {
            Do("tap UI Root/UIBuild/taptable/btn" + i);
            Assert.Equal(titles[i], Label("UIBuild/bg/name"));
            Assert.NotNull(Ui("UIBuild/Panel" + i + "/scrollview/Table/" + first[i]));
            if (i == 0)
            {
                Assert.Equal("1000", Label("UIBuild/Panel0/scrollview/Table/addfloor/cash"));
                Assert.Equal("200", Label("UIBuild/Panel0/scrollview/Table/addcell/cash"));
            }
        }
        Assert.Equal("Housekeeping", Label("UIBuild/Panel5/scrollview/Table/301/name"));
        Assert.NotNull(Ui("UIBuild/Panel5/scrollview/Table/302/lockpanel"));
        Tap("UIBuild/bg/close");
        Data.star = 5;
        Tap("UIMainMenu/Tablebtn/buildbtn", "UIBuild/taptable/btn1");
        Assert.Null(Ui(Offices + "2/lockpanel"));
    }

    [Fact]
    public void PlaceRoomFollowsPointerAndPays()
    {
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn", Offices + "2");
        Assert.Equal("Requires 5 stars", Toast);
        Tap(Offices + "1");
        // The placement preview is the newest child of the room scene object, and the default
        // pointer puts it on a free spot at 700, 300, marked green.
        GameObject placing = GameCommon.FindScene("room").transform.Cast<Transform>().Last().gameObject;
        Assert.Equal(new Vector3(700, 300, 0), placing.transform.localPosition);
        Assert.Equal("green", GameCommon.FindComponet<UISprite>(placing, "mask").spriteName);
        // Cancelling removes the preview and leaves the 15000 cash untouched.
        Do("tap UI Root/UIBuildControl/no", "wait 0.6");
        Assert.True(placing == null);
        Assert.Equal(15000, Data.cash);
        Build(1, 1);
        // The first office costs its listed 5000 and lands where the preview stood.
        Assert.Equal((10000, 300f, 700f), (Data.cash, Room(100002).locY, Room(100002).locX));
        Do("wait 2");
        Assert.StartsWith("Your office is under construction.", Label("UIMessage/content"));
        // The pointer at 960, 540 lands on the office just built, so the preview turns red.
        Do("tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/" + Offices + "1", "mouse 960 540");
        placing = GameCommon.FindScene("room").transform.Cast<Transform>().Last().gameObject;
        Assert.Equal("red", GameCommon.FindComponet<UISprite>(placing, "mask").spriteName);
        Do("key Y");
        Assert.Equal("This location is occupied!", Toast);
        // The two error sounds are the tap on the locked office and this refused placement.
        Assert.Equal(2, Count("[sound] error"));
        // Pointer x 1196 shifts the preview to 1100, 300, which is free.
        Do("mouse 1196 540");
        Assert.Equal(new Vector3(1100, 300, 0), placing.transform.localPosition);
        Assert.Equal("green", GameCommon.FindComponet<UISprite>(placing, "mask").spriteName);
        Do("key Y");
        Assert.Equal(5000, Data.cash);
        Assert.Equal(2, Data.sRoomDatas.Count(r => r.code == 1));
        Assert.StartsWith("Great, your new room is open!\nRestaurants", Label("UIMessage/content"));
        Do("tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/" + Offices + "1", "wait 0.6");
        Assert.NotNull(Ui("UIBuildControl/ok"));
        // With only 100 cash, picking the 5000 office is refused before any placement control
        // opens.
        Data.cash = 100;
        Do("tap UI Root/UIBuildControl/no", "wait 0.6", "tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/" + Offices + "1");
        Assert.Equal("Not enough money!", Toast);
        Assert.Null(Ui("UIBuildControl"));
    }

    [Fact]
    public void ConstructionCountsDownAndFinishesForDiamonds()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 5");
        RoomData room = Room(100002);
        // About 15 seconds of construction remain after five seconds have passed. The bar shows
        // the same count after "00:".
        Assert.InRange(room.time, 14, 16);
        string bar = "SceneWorld/room/office1(Clone)/buildprogress(Clone)/";
        Assert.Equal("00:" + room.time, Program.FindActive(bar + "time").GetComponent<UILabel>().text);
        Assert.Equal("1", Program.FindActive(bar + "cost").GetComponent<UILabel>().text);
        Out.GetStringBuilder().Clear();
        // Finishing at once costs the 1 diamond shown. Diamonds go from 10 to 9, the timer to 0
        // and stars to 2, and three peeps appear.
        Do("tap " + bar + "btn");
        Assert.Equal((0, 9, 2), (room.time, Data.diamond, Data.star));
        Assert.Null(Program.FindActive(bar + "btn"));
        Assert.Equal(3, PeepsManager.Instance.mTmpPeepsObjs.Count);
        Assert.Contains("[sound] build", Out.ToString());
        // Thirty more seconds leave diamonds and stars unchanged, so the early finish is charged
        // and rewarded only once.
        Do("wait 30");
        Assert.Equal((9, 2), (Data.diamond, Data.star));
    }

    [Fact]
    public void AddFloorsAndColumn()
    {
        Data.cash = 100000;
        Data.diamond = 1000;
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn", "UIBuild/taptable/btn0");
        // Eight floors added to a height of 3 give 11. Together they cost 25000 cash and 140
        // diamonds, and reortBuild records the cash as a negative sum.
        for (int i = 0; i < 8; i++)
        {
            Tap("UIBuild/Panel0/scrollview/Table/addfloor");
        }
        Assert.Equal((11, 75000, 860, -25000), (Data.height, Data.cash, Data.diamond, Data.reortBuild));
        // From now on the next floor is priced in diamonds only.
        Assert.Equal("160", Label("UIBuild/Panel0/scrollview/Table/addfloor/diamond"));
        Assert.Null(Ui("UIBuild/Panel0/scrollview/Table/addfloor/cash"));
        Assert.Equal("Floors: 11 -> 12", Label("UIBuild/Panel0/scrollview/Table/addfloor/desc"));
        Assert.Equal(2400f, GameCommon.FindScene("top").transform.localPosition.y);
        Assert.NotNull(GameCommon.FindScene("floor10"));
        Assert.NotNull(BuildManager.Instance.GetRoomByRoomID(BuildManager.LiftRoomIDBase + 10));
        Assert.Equal(3.7f, Camera.main.GetComponent<Lean.Touch.LeanCameraZoomSmooth>().ZoomMax, 3);
        // One column costs the 200 shown on the page, taking width from 20 to 21 and cash from
        // 75000 to 74800.
        Tap("UIBuild/Panel0/scrollview/Table/addcell");
        Assert.Equal((21, 74800), (Data.width, Data.cash));
        Assert.Equal(2100f, GameCommon.FindScene("right_10").transform.localPosition.x);
        Assert.Equal(2100f, GameCommon.FindScene("roofright").transform.localPosition.x);
        Assert.NotNull(GameCommon.FindScene("cell_10_20"));
        Assert.Equal("Width: 21 -> 22", Label("UIBuild/Panel0/scrollview/Table/addcell/desc"));
    }

    [Fact]
    public void PeepsWorkVisitAndLeave()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Build(2, 101, 1196);
        Do("wait 22");
        RoomData cafe = Data.sRoomDatas.First(r => r.code == 101);
        var peeps = Data.sPeepDatas.ToList();
        // The office brings three office workers and the cafe brings one worker.
        Assert.Equal(new[] { PeepType.office, PeepType.office, PeepType.office, PeepType.work }, peeps.Select(p => p.bornNode.peepType));
        Do("wait 30");
        Assert.All(peeps, p => Assert.Equal((MoveState.Arrive, p.bornNode.position), (p.state, p.curPostion)));
        // Polls in five-second steps, at most 100 times, until the cafe has other income. If that
        // income never comes, the test fails instead of hanging.
        for (int i = 0; i < 100 && cafe.other == 0; i++)
        {
            Do("wait 5");
        }
        Assert.True(cafe.other >= 20);
        // 15000 less 9000 spent on the two builds (5000 for the office, so 4000 for the cafe)
        // leaves 6000, and the cafe's other income has been added to cash.
        Assert.Equal(6000 + cafe.other, Data.cash);
        PeepData visitor = Data.sPeepDatas.First(p => p.bornNode.peepType == PeepType.visitor);
        // Waits in two-second steps, at most 100 times, for the first visitor to be dropped from
        // the peep list.
        for (int i = 0; i < 100 && Data.sPeepDatas.Contains(visitor); i++)
        {
            Do("wait 2");
        }
        Assert.DoesNotContain(visitor, Data.sPeepDatas);
    }

    [Fact]
    public void TapPeepShowsBubbleAndVoice()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 22");
        PeepData peep = PeepsManager.Instance.mTmpPeepsObjs[0].GetComponent<PeepDataComponet>().peepData;
        Out.GetStringBuilder().Clear();
        Do("tap peep 0");
        Assert.Equal(peep.name, Label("UIPeopleInfo/name"));
        Assert.Equal("Works at Small Office\n(#2-1)", Label("UIPeopleInfo/info"));
        Assert.False(string.IsNullOrEmpty(Label("UIPeopleInfo/other")));
        Assert.Contains("[sound] VO_" + (peep.gender == 0 ? "Female" : "Male") + "02_Click_0", Out.ToString());
        // Marking the peep as asleep changes its bubble to the sleeping text on the next tap.
        peep.curPositionType = PositionType.sleep;
        Do("tap peep 0");
        Assert.Equal("zZ....", Label("UIPeopleInfo/other"));
    }

    [Fact]
    public void TapRoomShowsInfoAndEvicts()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 22");
        CloseWindows();
        RoomData room = Room(100002);
        Out.GetStringBuilder().Clear();
        Do("tap room 100002");
        Assert.Equal("Small Office (#2-1)", Label("UIRoomInfo/name"));
        Assert.Equal("09:00 - 18:00", Label("UIRoomInfo/time"));
        Assert.Equal(("100", "2"), (Label("UIRoomInfo/cost"), Label("UIRoomInfo/star")));
        Assert.Equal((room.earn + room.other).ToString(), Label("UIRoomInfo/today"));
        Assert.Equal("All needs are met.", Label("UIRoomInfo/need"));
        Assert.Equal(Color.green, GameCommon.FindComponet<UISprite>(BuildManager.Instance.GetRoomByRoomID(100002), "mask").color);
        Assert.Contains("[sound] UI_Click_Office_0", Out.ToString());
        Tap("UIRoomInfo/remove");
        // The removal offer shows -700, the amount taken from cash when the room is removed.
        Assert.Equal("-700", Label("UIRoomInfo/dialog/offer"));
        Tap("UIRoomInfo/dialog/no");
        Assert.Null(Ui("UIRoomInfo/dialog"));
        Tap("UIRoomInfo/remove", "UIRoomInfo/dialog/ok");
        Assert.Null(Ui("UIRoomInfo"));
        Assert.Null(Room(100002));
        Assert.Null(BuildManager.Instance.GetRoomByRoomID(100002));
        // The removal takes 700, so cash goes from 10000 to 9300, and the room's 2 stars are lost.
        Assert.Equal((9300, 0), (Data.cash, Data.star));
        Assert.Contains("[sound] remove", Out.ToString());
        // Within a minute every peep of the removed office is gone.
        Do("wait 60");
        Assert.Empty(PeepsManager.Instance.mTmpPeepsObjs);
    }

    [Fact]
    public void RoomsEarnAndReportPaysAtMidnight()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 22");
        CloseWindows();
        RoomData room = Room(100002);
        // Resetting earn means it holds only what the office makes up to 1049.
        room.earn = 0;
        At(1049, 1);
        int earn = room.earn;
        Assert.InRange(earn, 37, 300);
        At(1435, 1);
        Assert.Equal(0, Data.clock);
        Assert.Equal("Y1 M1 D2", Label("UIReport/year"));
        // The report shows the 15000 the day opened with, the 10000 left after the 5000 build, the
        // 100 rent, and the build as -5000.
        Assert.Equal(("15000", "10000", "100"), (Label("UIReport/startcash"), Label("UIReport/endcash"), Label("UIReport/rentcash")));
        Assert.Equal((earn.ToString(), "-5000", "2"), (Label("UIReport/earncash"), Label("UIReport/buildcash"), Label("UIReport/star")));
        Assert.NotNull(Ui("UIReport/sad"));
        Assert.Null(Ui("UIReport/happy"));
        // The clock stays at 0 while the report is open.
        Do("wait 2");
        Assert.Equal(0, Data.clock);
        Do("tap UI Root/UIReport/bg/close", "wait 1");
        // Closing the report pays the rent plus a tenth of the day's earnings, truncated. With
        // earn 37, (int)(3.7 + 100) is 103, so cash becomes 10103.
        Assert.Equal(10000 + (int)(earn * 0.1f + 100), Data.cash);
        Assert.True(Data.clock > 0);
        Do("wait 2");
        Assert.Equal(Data.cash.ToString(), Label("UIMainMenu/info/cash"));
        // A room built at 1435 is kept, and the report still opens at midnight.
        Data.clock = 1435;
        Do("tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/" + Offices + "1", "mouse 1196 540", "tap UI Root/UIBuildControl/ok", "wait 1");
        Assert.NotNull(Ui("UIReport"));
        Assert.Contains("code 1 at (1100, 300)", Shown());
    }

    [Fact]
    public void MissingServiceAsksThenMovesOut()
    {
        Tap("UIWelcome/bg/close");
        Build(3, 201);
        Do("wait 22");
        CloseWindows();
        // The extra 2.5 seconds can open another window, which is closed before the hint checks.
        Do("wait 2.5");
        CloseWindows();
        RoomData room = Room(100002);
        At(599, 1);
        Assert.Equal("Hi,\nThe guests need clean rooms. Please build Housekeeping.\nPlease help me!", Label("UIHint/need"));
        Assert.Equal(Data.sPeepDatas[0].name, Label("UIHint/name"));
        // The hint sets two days until removal and records today's date as the time of the last
        // hint.
        Assert.Equal((2, "Y1 M1 D1"), (room.removeDay, room.lastHintTime));
        int clock = Data.clock;
        // The clock stands still while the hint is open.
        Do("wait 1");
        Assert.Equal(clock, Data.clock);
        Tap("UIHint/bg/close");
        Assert.NotNull(Room(100002));
        // Clearing lastHintTime lets a hint show again today, and with removeDay at 1 it is the
        // move-out warning.
        room.removeDay = 1;
        room.lastHintTime = "";
        At(719, 1);
        Assert.Equal("The tenants will move out soon!", Label("UIHint/need"));
        Assert.NotNull(Ui("UIHint/sad"));
        Out.GetStringBuilder().Clear();
        // Closing the warning removes the hotel room and its stars and plays the remove sound.
        Tap("UIHint/bg/close");
        Assert.Null(Room(100002));
        Assert.Equal(0, Data.star);
        Assert.Contains("[sound] remove", Out.ToString());
    }

    [Fact]
    public void ShopSellsUpgradesAndRefusesPacks()
    {
        Data.day = 2;
        Data.diamond = 80;
        // The first pack can't be bought, and a toast says so.
        Do("wait 2", "tap UI Root/UIMainMenu/Tablebtn/shopbtn", "tap UI Root/" + Shop0 + "item0/buy0");
        Assert.Equal("Permission denied", Toast);
        Tap(Shop1 + "item7/removead");
        // Removing ads costs 60 diamonds (80 to 20) and hides that shop entry.
        Assert.Equal((1, 20), (Data.removeAd, Data.diamond));
        Assert.Null(Ui(Shop1 + "item7"));
        Tap(Shop1 + "item4/buycash");
        // 5 diamonds buy 5000 cash.
        Assert.Equal((15, 20000), (Data.diamond, Data.cash));
        Tap(Shop1 + "item5/buytax");
        // 10 diamonds raise tax to 11.
        Assert.Equal((11, 5, "+12%"), (Data.tax, Data.diamond, Label(Shop1 + "item5/cnt")));
        Tap(Shop1 + "item6/buyvisitor");
        // With 5 diamonds left, the visitor upgrade is refused, visitor stays 0 and the money
        // toast shows.
        Assert.Equal((0, 5, "+1%"), (Data.visitor, Data.diamond, Label(Shop1 + "item6/cnt")));
        Assert.Equal("Not enough money!", Toast);
        Tap(Shop0 + "itemad/buyad");
        Assert.Equal(1, Count("[ad] "));
        // The ad pays either 2000 cash or 2 diamonds, not both, so exactly one quotient is 1. For
        // example, cash 22000 and diamonds 5 give 1 + 0.
        Assert.Equal(1, (Data.cash - 20000) / 2000 + (Data.diamond - 5) / 2);
        Assert.Equal("Reward received!", Toast);
    }

    [Fact]
    public void FullScreenAdEvery300sUnlessRemoved()
    {
        // No ad appears in the first 29.9 seconds, and one interstitial has shown by 30.1 without
        // changing cash or diamonds.
        Do("wait 29.9");
        Assert.Equal(0, Count("[ad] "));
        Do("wait 0.2");
        Assert.Equal((1, 1), (Count("[ad] "), Count(" interstitial")));
        Assert.Equal((15000, 10), (Data.cash, Data.diamond));
        // Another interstitial comes 300 seconds later. Once removeAd is 1, no more follow.
        Do("wait 300");
        Assert.Equal(2, Count(" interstitial"));
        Data.removeAd = 1;
        Do("wait 300");
        Assert.Equal(2, Count("[ad] "));
    }

    [Fact]
    public void SettingsSwitchLanguageRateAndExit()
    {
        // Escape opens the settings with the first language toggle on, and a second Escape closes
        // them.
        Do("key Escape");
        Assert.True(Ui("UISetting/taptable/btn0").GetComponent<UIToggle>().value);
        Do("key Escape");
        Assert.Null(Ui("UISetting"));
        Data.cash = 1234;
        // Toggle 5 selects German. Closing the settings saves the language and the player data,
        // including the cash just set.
        Do("key Escape", "select UI Root/UISetting/taptable/btn5", "tap UI Root/UISetting/bg/close", "wait 0.1");
        Assert.Equal("de", PlayerPrefs.GetString("lang"));
        Assert.Contains("\"cash\":1234", PlayerPrefs.GetString("playerdata"));
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn");
        Assert.Equal("Büros", Label("UIBuild/bg/name"));
        Do("tap UI Root/UIBuild/bg/close", "key Escape", "tap UI Root/UISetting/rate");
        Assert.Contains("[url] market://details?id=com.example.hotel", Out.ToString());
        Assert.Null(Ui("UISetting"));
        Data.cash = 4321;
        // Exit asks the engine loop to quit and saves again.
        Do("key Escape", "tap UI Root/UISetting/exit");
        Assert.True(EngineLoop.QuitRequested);
        Assert.Contains("\"cash\":4321", PlayerPrefs.GetString("playerdata"));
    }

    [Fact]
    public void RatePromptOncePerDay()
    {
        // Passing midnight opens the report. Closing it and waiting 2.1 seconds brings the rate
        // prompt, and rateday records today's day of the month.
        At(1439, 0.2f);
        Do("tap UI Root/UIReport/bg/close", "wait 2.1");
        Assert.Equal("Enjoying the game? Please give us a rating!", Label("UIRate/content"));
        Assert.Equal(System.DateTime.Now.Day.ToString(), PlayerPrefs.GetString("rateday"));
        Tap("UIRate/ok");
        Assert.Null(Ui("UIRate"));
        Assert.Contains("[url] market://details?id=com.example.hotel", Out.ToString());
        // A second midnight on the same real day shows no prompt.
        At(1439, 0.2f);
        Do("tap UI Root/UIReport/bg/close", "wait 2.1");
        Assert.Null(Ui("UIRate"));
    }

    [Fact]
    public void MessageWithRateFlagAndToast()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 2");
        Assert.StartsWith("Your office is under construction.", Label("UIMessage/content"));
        Build(2, 101, 1196);
        // Housekeeping goes in with the pointer at y 337, and this third room brings the growth
        // message.
        Build(5, 301, 960, 337);
        Assert.StartsWith("Well done, your tower is growing!", Label("UIMessage/content"));
        Do("tap UI Root/UIMessage/bg/close", "wait 2.1");
        // Closing that message brings the rate prompt 2.1 seconds later.
        Assert.NotNull(Ui("UIRate"));
        Tap("UIRate/bg/close", "UIMainMenu/Tablebtn/buildbtn", "UIBuild/taptable/btn1", Offices + "2");
        Assert.Equal("Requires 5 stars", Toast);
        // The toast is still up at 2.4 seconds and gone by 2.6.
        Do("wait 2.4");
        Assert.NotNull(Ui("UIMessageToast"));
        Do("wait 0.2");
        Assert.Null(Ui("UIMessageToast"));
    }

    [Fact]
    public void SaveAndResume()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 22");
        Build(2, 101, 1196);
        Do("wait 10", "quit");
        // The snapshot is taken after quitting, and Restart on the same file must reproduce it
        // line for line.
        string saved = Shown();
        Restart();
        Assert.Equal(saved, Shown());
        Assert.Contains("room 100002 code 1 at (700, 300) build 0s", saved);
        // Only the office's three peeps are saved, because the cafe is still being built.
        Assert.Equal(3, saved.Split('\n').Count(l => l.StartsWith("peep ")));
        Assert.Null(Ui("UIWelcome"));
        RoomData cafe = Data.sRoomDatas.First(r => r.code == 101);
        // The cafe's remaining build time carries over the restart.
        Assert.InRange(cafe.time, 9, 11);
        Do("wait 12");
        // Twelve seconds finish the cafe, so stars reach 3 and its worker makes 4 peeps that are
        // not visitors.
        Assert.Equal((0, 3, 4), (cafe.time, Data.star, Data.sPeepDatas.Count(p => p.bornNode.peepType != PeepType.visitor)));
    }

    [Theory]
    [InlineData("en", "Offices", "Welcome")]
    [InlineData("zh", "办公室", "欢迎")]
    [InlineData("de", "Büros", "Welcome")]
    [InlineData("fr", "Bureaux", "Welcome")]
    [InlineData("it", "Uffici", "Welcome")]
    [InlineData("es", "Oficinas", "Welcome")]
    public void SixLanguages(string lang, string offices, string welcome)
    {
        // The language is stored before Restart so that the new start reads it.
        PlayerPrefs.SetString("lang", lang);
        Restart();
        Assert.Equal(welcome, Label("UIWelcome/bg/name"));
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn");
        Assert.Equal(offices, Label("UIBuild/bg/name"));
        string en = System.IO.File.ReadAllText(System.IO.Path.Combine(Resources.Root, "text/en.txt"));
        // The key of every tab-separated line of the English text must have a non-empty string in
        // the chosen language.
        foreach (string line in en.Split('\n').Where(l => l.Contains('\t')))
        {
            Assert.NotEqual("", LocalizeManager.GetString(line.Split('\t')[0]));
        }
    }

    [Fact]
    public void CameraZoomLimitAndBounds()
    {
        // Zoom is clamped: 5 gives 3.5 and 0.5 gives 1.
        Do("zoom 5");
        Assert.Equal(3.5f, Camera.main.orthographicSize);
        // A camera moved far outside the tower is brought back into bounds within one 0.1-second
        // wait.
        Camera.main.transform.localPosition = new Vector3(-5000, -5000, -1000);
        Do("wait 0.1");
        Assert.Equal((700f, -288 + 1.9f * 562), (Camera.main.transform.localPosition.x, Camera.main.transform.localPosition.y));
        Do("zoom 0.5");
        Assert.Equal(1f, Camera.main.orthographicSize);
    }

    [Fact]
    public void SoundsOnceWithin02sAndMusicLoops()
    {
        Assert.Equal(1, Count("[sound] bgm"));
        Tap("UIWelcome/bg/close", "UIMainMenu/Tablebtn/buildbtn");
        // Two error taps in the same moment make one sound, and after 0.2 seconds another tap
        // plays a second one.
        Tap(Offices + "2", Offices + "2");
        Assert.Equal(1, Count("[sound] error"));
        Do("wait 0.2", "tap UI Root/" + Offices + "2");
        Assert.Equal(2, Count("[sound] error"));
        // After 60 seconds the music has started a second time, which shows that it loops.
        Do("wait 60");
        Assert.Equal(2, Count("[sound] bgm"));
    }

    [Fact]
    public void LeaderboardOnlyWhenSignedIn()
    {
        Tap("UIWelcome/bg/close");
        int shown = UIManager.GetInstance().shownWindows.Count;
        Out.GetStringBuilder().Clear();
        // Without a signed-in user the rank button opens no window and prints nothing.
        Tap("UIMainMenu/Tablebtn/rankbtn");
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(shown, UIManager.GetInstance().shownWindows.Count);
        Assert.Equal("", Out.ToString());
    }
}
