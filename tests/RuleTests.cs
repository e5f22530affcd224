/*
 * Drives the running game through a GameTest base class to check gameplay rules. Each test sets
 * the shared player data directly, then advances the game with UI taps, scripted command strings,
 * waits or clock ticks, and checks the resulting cash, diamonds, stars, clock, room and peep
 * state, logged output and visible UI. The table and localization tests point Resources.Root at a
 * temporary folder and restore it in finally blocks, so later tests read the normal data again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TinyFrameWork;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that gameplay rests on.
public class RuleTests : GameTest
{
    [Fact]
    public void FloorColumnAndFinishCostsAndRefusals()
    {
        // The expected values are fixed at chosen inputs rather than derived, so any change to a
        // cost curve fails here. For example, height 3 costs 1000 cash and height 7 costs 9000.
        Assert.Equal(new[] { 1000, 3000, 9000 }, new[] { 3, 4, 7 }.Select(GameManager.GetCostWhenAddFloor));
        Assert.Equal(new[] { 10, 40, 160 }, new[] { 8, 9, 11 }.Select(GameManager.GetCostDiamondWhenAddFloor));
        Assert.Equal(new[] { 200, 2000, 2500 }, new[] { 20, 29, 30 }.Select(GameManager.GetCostWhenAddCell));
        // Finish cost by remaining seconds: -5 and 0 cost nothing, 1 and 30 cost one diamond, and
        // 31 costs two.
        Assert.Equal(new[] { 0, 0, 1, 1, 2 }, new[] { -5, 0, 1, 30, 31 }.Select(GameManager.GetCostDiamondByTime));
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        // Setting a 45 second build with only one diamond makes the finish tap fail. The toast
        // appears, diamonds and stars stay at (1, 0), and the timer keeps running to 43 or 44
        // after the 1.1 second wait.
        Room(100002).time = 45;
        Data.diamond = 1;
        Do("wait 1.1", "tap SceneWorld/room/office1(Clone)/buildprogress(Clone)/btn");
        Assert.Equal("Not enough money!", Toast);
        Assert.Equal((1, 0), (Data.diamond, Data.star));
        Assert.InRange(Room(100002).time, 43, 44);
        Data.cash = 150;
        // With 150 cash, both add-floor and add-cell are refused. At height 8 the floor needs 10
        // diamonds against the one held, so the second add-floor fails as well. Cash, diamonds,
        // height 8 and width 20 all stay as they were.
        Tap("UIMainMenu/Tablebtn/buildbtn", "UIBuild/taptable/btn0", "UIBuild/Panel0/scrollview/Table/addfloor", "UIBuild/Panel0/scrollview/Table/addcell");
        Data.height = 8;
        Tap("UIBuild/Panel0/scrollview/Table/addfloor");
        Assert.Equal((150, 1, 8, 20), (Data.cash, Data.diamond, Data.height, Data.width));
    }

    // The report pauses the clock at midnight while the build bar runs on: the room must stay finished.
    [Fact]
    public void ConstructionEndingWhileClockPausedFinishesOnce()
    {
        Tap("UIWelcome/bg/close");
        // Starting at clock 1400, the 25 second wait carries the build past midnight. The report
        // opens while the build completes, leaving the timer at 0 and stars at 2.
        Data.clock = 1400;
        Build(1, 1);
        Do("wait 25");
        Assert.Equal((0, 2), (Room(100002).time, Data.star));
        Assert.NotNull(Ui("UIReport"));
        Do("quit");
        // After a quit and restart, the room is still logged as finished with 0 seconds left. The
        // star count stays at 2 rather than being awarded again, and three non-visitor peeps
        // exist.
        Restart();
        Do("wait 20");
        Assert.Contains("room 100002 code 1 at (700, 300) build 0s", Shown());
        Assert.Equal((2, 3), (Data.star, Data.sPeepDatas.Count(p => p.bornNode.peepType != PeepType.visitor)));
    }

    [Fact]
    public void PlacementClampsAndRefusesOverlap()
    {
        Tap("UIWelcome/bg/close");
        Build(5, 301);
        // A room built with arguments (5, 301) lands at (800, 300). Dragging a new office to the
        // screen origin shows a red mask at (0, 0), and dragging to 1920 by 1080 clamps it to
        // (1600, 600) with a green mask.
        Assert.Equal(new Vector3(800, 300, 0), BuildManager.Instance.GetRoomByRoomID(100002).transform.localPosition);
        Do("tap UI Root/UIMainMenu/Tablebtn/buildbtn", "tap UI Root/UIBuild/taptable/btn1", "tap UI Root/" + Offices + "1", "mouse 0 0");
        BuildManager b = BuildManager.Instance;
        Transform placing = GameCommon.FindScene("room").transform.Cast<Transform>().Last();
        UISprite mask = GameCommon.FindComponet<UISprite>(placing.gameObject, "mask");
        Assert.Equal((new Vector3(0, 0, 0), "red"), (placing.localPosition, mask.spriteName));
        Do("mouse 1920 1080");
        Assert.Equal((new Vector3(1600, 600, 0), "green"), (placing.localPosition, mask.spriteName));
        // An already aligned position passes through unchanged.
        Assert.Equal(new Vector3(500, 300, 0), b.CheckAlignPosition(new Vector3(500, 300, 0), 400));
        Data.width = 25;
        Data.height = 4;
        // With width 25 and height 4, the far point (2400, 1500) clamps to (2100, 900), and
        // negative coordinates clamp to the origin.
        Assert.Equal(new Vector3(2100, 900, 0), b.CheckAlignPosition(new Vector3(2400, 1500, 0), 400));
        Assert.Equal(new Vector3(0, 0, 0), b.CheckAlignPosition(new Vector3(-50, -10, 0), 400));
        // These checks bracket the existing room at (800, 300). On that floor, x 400 and 1000 fit
        // while 500, 700 and 900 are refused. Floor 600 fits at 800, and floor 0 is refused at x
        // 200.
        Assert.True(b.CheckRoomFitState(new Vector3(400, 300, 0)));
        Assert.True(b.CheckRoomFitState(new Vector3(1000, 300, 0)));
        Assert.True(b.CheckRoomFitState(new Vector3(800, 600, 0)));
        Assert.False(b.CheckRoomFitState(new Vector3(900, 300, 0)));
        Assert.False(b.CheckRoomFitState(new Vector3(500, 300, 0)));
        Assert.False(b.CheckRoomFitState(new Vector3(700, 300, 0)));
        Assert.False(b.CheckRoomFitState(new Vector3(200, 0, 0)));
    }

    /// <summary>
    /// Clock values are minutes of the day. At 600, four seconds add 9 to 10 minutes. At 1380 or
    /// 200, a single second adds 24 to 30 minutes, roughly ten times the daytime rate.
    /// </summary>
    [Theory]
    [InlineData(600, 4, 9, 10)]
    [InlineData(1380, 1, 24, 30)]
    [InlineData(200, 1, 24, 30)]
    public void ClockRunsTenTimesFasterAtNight(int clock, float seconds, int min, int max)
    {
        At(clock, seconds);
        Assert.InRange(Data.clock - clock, min, max);
    }

    [Theory]
    [InlineData(2, 28, 1, 3, 1, 1)]
    [InlineData(4, 29, 1, 4, 30, 1)]
    [InlineData(12, 31, 5, 1, 1, 6)]
    public void MidnightRollsDayMonthYear(int month, int day, int year, int newMonth, int newDay, int newYear)
    {
        (Data.month, Data.day, Data.year) = (month, day, year);
        // Starting at 1439, a tenth of a second reaches midnight, resetting the clock to 0 and
        // advancing the date. Feb 28 becomes Mar 1 in year 1, Apr 29 becomes Apr 30, and Dec 31
        // rolls into Jan 1 of the next year.
        At(1439, 0.1f);
        Assert.Equal((0, newMonth, newDay, newYear), (Data.clock, Data.month, Data.day, Data.year));
    }

    [Fact]
    public void EarningsWindowsAndReportPayout()
    {
        Tap("UIWelcome/bg/close");
        RoomData office = new RoomData { code = 1, RoomID = 1 }, building = new RoomData { code = 1, RoomID = 2, time = 5 };
        RoomData cafe = new RoomData { code = 101, RoomID = 3 }, hotel = new RoomData { code = 201, RoomID = 4 };
        Data.sRoomDatas.AddRange(new[] { office, building, cafe, hotel });
        // At minute 570, a finished office and cafe earn within their ranges. The room still
        // building (time 5) and the hotel earn nothing.
        Tick(570);
        Assert.InRange(office.earn, 37, 300);
        Assert.InRange(cafe.earn, 20, 160);
        Assert.Equal((0, 0), (building.earn, hotel.earn));
        int officeEarn = office.earn, cafeEarn = cafe.earn;
        // A tick five minutes later leaves both totals unchanged. At 1110 only the cafe keeps
        // earning, and at 1350 the cafe stops too.
        Tick(575);
        Assert.Equal((officeEarn, cafeEarn), (office.earn, cafe.earn));
        Tick(1110);
        Assert.Equal(officeEarn, office.earn);
        Assert.True(cafe.earn > cafeEarn);
        cafeEarn = cafe.earn;
        Tick(1350);
        Assert.Equal(cafeEarn, cafe.earn);
        (building.time, cafe.other, Data.tax, Data.star) = (0, 40, 15, 3);
        int earn = office.earn + cafe.earn;
        // The midnight tick opens the report and clears earn and other. Revenue shows earnings
        // plus the cafe's 40 of other income, labelled with the 15% tax rate. Rent shows 430, and
        // the 3 stars show star3 but not star1.
        Tick(0);
        Assert.Equal((0, 0), (office.earn, cafe.other));
        Assert.Equal(((earn + 40).ToString(), "430", "0"), (Label("UIReport/earncash"), Label("UIReport/rentcash"), Label("UIReport/buildcash")));
        Assert.Equal("Revenue:(15%)", Label("UIReport/earncash/Label"));
        Assert.NotNull(Ui("UIReport/happy"));
        Assert.NotNull(Ui("UIReport/Editor/stars/star3"));
        Assert.Null(Ui("UIReport/Editor/stars/star1"));
        Tap("UIReport/bg/close");
        // Closing the report pays 15% of earnings plus 430 rent onto the 15000 starting cash, then
        // stores that total as the report's start cash.
        Assert.Equal(15000 + (int)(earn * 0.15f + 430), Data.cash);
        Assert.Equal(Data.cash, Data.reortStartCash);
    }

    [Fact]
    public void NeedsHintPicksUnservedRoomsOncePerDay()
    {
        Tap("UIWelcome/bg/close");
        RoomData h1 = new RoomData { code = 201, RoomID = 1 }, h2 = new RoomData { code = 202, RoomID = 2 };
        RoomData building = new RoomData { code = 201, RoomID = 3, time = 9 };
        Data.sRoomDatas.AddRange(new[] { h1, h2, building });
        // No hint appears at 540, 610 or 1260.
        foreach (int clock in new[] { 540, 610, 1260 })
        {
            Tick(clock);
            Assert.Null(Ui("UIHint"));
        }
        // The tick at 600 hints about one of the two finished hotels, chosen either way. It drops
        // that hotel's removeDay from 3 to 2 and stamps it "Y1 M1 D1". The other hotel and the
        // building room keep 3.
        Tick(600);
        RoomData first = h1.removeDay == 2 ? h1 : h2, second = first == h1 ? h2 : h1;
        Assert.Equal((2, "Y1 M1 D1", 3, 3), (first.removeDay, first.lastHintTime, second.removeDay, building.removeDay));
        // While the first hint is still open, the second hotel is not hinted. Only after closing
        // it and ticking again does it drop to 2, with message text chosen by its code, 201 or
        // 202.
        Tick(720);
        Assert.Equal(3, second.removeDay);
        Tap("UIHint/bg/close");
        Tick(Data.clock);
        Assert.Equal(2, second.removeDay);
        Assert.Equal(second == h2 ? "Hi,\nWe need Housekeeping\nPlease help me!" : "Hi,\nThe guests need clean rooms. Please build Housekeeping.\nPlease help me!", Label("UIHint/need"));
        Tap("UIHint/bg/close");
        // A tick at 840 on the same day shows no further hint.
        Tick(840);
        Assert.Null(Ui("UIHint"));
        // On day 2, one more hint lowers one of the two hotels, so the pair sums to 3 (2 + 1).
        Data.day = 2;
        Tick(Data.clock);
        Assert.Equal(3, h1.removeDay + h2.removeDay);
        Tap("UIHint/bg/close");
        // After a room of code 301 is added, day 3 brings no hint.
        Data.sRoomDatas.Add(new RoomData { code = 301, RoomID = 5 });
        Data.day = 3;
        Tick(Data.clock);
        Assert.Null(Ui("UIHint"));
    }

    [Fact]
    public void AiSchedulesFollowTheClock()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        // The scene now has an office, a cafe and a hotel, and 52 seconds of waiting lets their
        // peeps spawn.
        Build(2, 101, 1196);
        Build(3, 201, 960, 742);
        Do("wait 52");
        MoveAI Ai(PeepType t) => PeepsManager.Instance.mTmpPeepsObjs.Select(p => p.GetComponent<MoveAI>()).First(a => a.bornNode.peepType == t);
        // Check sets the clock, marks the peep as arrived, and asks the task for its next step. It
        // then returns the movement target that the task picked.
        Vector3 Check(AITask task, int clock)
        {
            Data.clock = clock;
            task.moveAI.state = MoveState.Arrive;
            task.SwichTaskState();
            return task.moveAI.mPeepData.target;
        }
        int cafeId = Data.sRoomDatas.First(r => r.code == 101).RoomID;
        var cafeSpots = Data.sPropsNodes.Where(n => n.RoomID == cafeId && n.peepType == PeepType.visitor).Select(n => n.position).ToList();
        Vector3 station = PeepsManager.Instance.Station;

        MoveAI worker = Ai(PeepType.office);
        Assert.Equal(MoveState.Arrive, worker.state);
        var office = new AIOfficeTask(worker);
        Assert.True(office.isLunch && office.isSupper);
        Assert.InRange(office.GoWrokTime, 500, 559);
        Assert.InRange(office.LunchTime, 660, 779);
        Assert.InRange(office.SupperTime, 1020, 1139);
        Assert.InRange(office.LeftWorkTime, 1080, 1109);
        // With lunch marked as not taken, a step after LunchTime sends the worker to a cafe
        // visitor spot. At 1000 the worker heads back to its born node. After LeftWorkTime it
        // heads to the station and isLeft turns true.
        office.isLunch = false;
        Assert.Contains(Check(office, office.LunchTime + 1), cafeSpots);
        worker.LocalPosition = cafeSpots[0];
        Assert.Equal(worker.bornNode.position, Check(office, 1000));
        Assert.Equal(station, Check(office, office.LeftWorkTime + 1));
        Assert.True(office.isLeft);
        // While the peep's state is Left, switching task state leaves the target untouched at
        // zero.
        worker.state = MoveState.Left;
        worker.mPeepData.target = Vector3.zero;
        office.isLeft = false;
        office.SwichTaskState();
        Assert.Equal(Vector3.zero, worker.mPeepData.target);

        var visitor = new AIVisitor(worker);
        // Six steps at 700 let a visitor visit 2 to 4 cafe spots. Every remaining step targets the
        // station.
        var stops = Enumerable.Range(0, 6).Select(i => Check(visitor, 700)).ToList();
        int n = stops.TakeWhile(t => t != station).Count();
        Assert.InRange(n, 2, 4);
        Assert.All(stops.Take(n), t => Assert.Contains(t, cafeSpots));
        Assert.All(stops.Skip(n), t => Assert.Equal(station, t));

        MoveAI guest = Ai(PeepType.hotel);
        // When asleep, a step after goHomeTime targets the first non-sleep seat in the guest's
        // room. A step after wakeUpTime goes to a cafe spot or the station.
        var hotel = new AIHotelTask(guest) { isSleep = true };
        Assert.Equal(30, hotel.TimeDiff);
        Assert.InRange(hotel.wakeUpTime, 420, 539);
        Assert.InRange(hotel.goHomeTime, 1020, 1199);
        Assert.InRange(hotel.SleepTime, 1320, 1439);
        Vector3 seat = Data.sPropsNodes.First(p => p.RoomID == guest.bornNode.RoomID && p.positionType != PositionType.sleep).position;
        Assert.Equal(seat, Check(hotel, hotel.goHomeTime + 1));
        Assert.Contains(Check(hotel, hotel.wakeUpTime + 1), cafeSpots.Append(station));
        // A fresh hotel task at noon goes to the cafe or the station. After SleepTime it returns
        // to the guest's born node.
        hotel = new AIHotelTask(guest);
        Assert.Contains(Check(hotel, 720), cafeSpots.Append(station));
        Assert.Equal(guest.bornNode.position, Check(hotel, hotel.SleepTime + 1));
    }

    [Theory]
    [InlineData(false, true, false, false, false, "[ad] chartboost interstitial", 0)]
    [InlineData(false, false, true, false, false, "[ad] admob interstitial", 0)]
    [InlineData(false, true, true, false, false, "[ad] unityads rewardedVideo", 1)]
    [InlineData(false, true, true, true, false, "[ad] vungle video", 1)]
    [InlineData(false, true, true, true, true, "", 0)]
    [InlineData(true, true, true, false, false, "[ad] unityads rewardedVideo", 1)]
    [InlineData(true, true, true, true, false, "[ad] vungle video", 1)]
    public void AdsHandOnToNextNetwork(bool reward, bool admobNo, bool chartboostNo, bool unityNo, bool vungleNo, string shown, int rewards)
    {
        // The four flags mark networks with no fill. A full ad uses the first available
        // interstitial network, otherwise it falls through to the video networks and grants one
        // reward. With all four out, nothing is logged or paid.
        NoFill(admobNo, chartboostNo, unityNo, vungleNo);
        Out.GetStringBuilder().Clear();
        if (reward)
        {
            AdUtil.Instance.ShowRewardAds();
        }
        else
        {
            AdUtil.Instance.ShowFullAds();
        }
        Assert.Equal(shown, string.Join("|", Out.ToString().Split('\n').Where(l => l.StartsWith("[ad]"))));
        // Each reward arrives either as 2000 cash or as 2 diamonds, so this sum counts rewards in
        // either form.
        Assert.Equal(rewards, (Data.cash - 15000) / 2000 + (Data.diamond - 10) / 2);
        // An extra 500 cash is expected only when a reward request is served by the third network.
        Assert.Equal(reward && !unityNo ? 500 : 0, (Data.cash - 15000) % 2000);
    }

    [Fact]
    public void ShopCapsAndBuyThrottle()
    {
        (Data.tax, Data.visitor, Data.diamond, Data.day) = (29, 100, 100, 2);
        Do("wait 2", "tap UI Root/UIMainMenu/Tablebtn/shopbtn");
        // At tax 29 the label already shows +30%, and visitor 100 shows +100%.
        Assert.Equal(("+30%", "+100%"), (Label(Shop1 + "item5/cnt"), Label(Shop1 + "item6/cnt")));
        // Only the first of these three taps is charged. Tax stops at 30, visitor stays at 100,
        // diamonds fall from 100 to 90, and one error sound is logged.
        Tap(Shop1 + "item5/buytax", Shop1 + "item5/buytax", Shop1 + "item6/buyvisitor");
        Assert.Equal((30, 100, 90), (Data.tax, Data.visitor, Data.diamond));
        Assert.Equal("+30%", Label(Shop1 + "item5/cnt"));
        Assert.Equal(1, Count("[sound] error"));
        Data.removeAd = 1;
        // When ads are already removed, the tap charges no diamonds.
        Tap(Shop1 + "item7/removead");
        Assert.Equal((1, 90), (Data.removeAd, Data.diamond));
        Tap(Shop0 + "item0/buy0");
        Assert.Equal("Permission denied", Toast);
        // After the item1 purchase starts, any purchase within 1.8 seconds only toasts the wait
        // message. After 2 seconds in total, buy3 reaches the purchase path again and is denied.
        Tap(Shop0 + "item1/buy1");
        Assert.Equal("Waitting...", Toast);
        Do("wait 1.8", "tap UI Root/" + Shop0 + "item2/buy2");
        Assert.Equal("Waitting...", Toast);
        Do("wait 0.2", "tap UI Root/" + Shop0 + "item3/buy3");
        Assert.Equal("Permission denied", Toast);
    }

    [Fact]
    public void EvictionChargesSevenTimesRentAndTakesBackEarnedStars()
    {
        Tap("UIWelcome/bg/close");
        Build(1, 1);
        Do("wait 22");
        CloseWindows();
        Build(2, 101, 1196);
        int cafe = Data.sRoomDatas.First(r => r.code == 101).RoomID;
        Do("tap room " + cafe, "tap UI Root/UIRoomInfo/remove", "tap UI Root/UIRoomInfo/dialog/ok");
        // Starting from 15000, subtracting 5000, 4000 and the 560 cafe charge gives 5440. Removing
        // the office costs 700 more, reaching 4740, and both removals take the stars back to 0.
        // All four amounts are summed into the build report as one negative figure.
        Assert.Equal((5440, 2), (Data.cash, Data.star));
        Do("tap room 100002", "tap UI Root/UIRoomInfo/remove", "tap UI Root/UIRoomInfo/dialog/ok");
        Assert.Equal((4740, 0), (Data.cash, Data.star));
        Assert.Equal(-(5000 + 4000 + 560 + 700), Data.reortBuild);
    }

    [Fact]
    public void TablesParseTrimmedColumnsAndLookUpByCode()
    {
        string old = Resources.Root, root = Path.Combine(Path.GetTempPath(), "tower-tables-" + System.Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(root, "text"));
        foreach (string t in new[] { "string", "office", "rest", "hotel", "retail", "service", "desc" })
        {
            // Each table has a padded header, blank lines, a whitespace-only line and unpadded
            // rows. The header row supplies the column names, the first column becomes the row
            // key, and every cell is trimmed.
            File.WriteAllText(Path.Combine(root, "text", t + ".txt"), "key | icon |cash\r\n\r\n 7 | a1 | 50 \r\n   \r\n8|b2|60");
        }
        foreach (string t in new[] { "namef", "namem", "lastname" })
        {
            // In name lists the header line is skipped, entries are trimmed, and blank lines are
            // dropped, leaving "Anna" and "Bo".
            File.WriteAllText(Path.Combine(root, "text", t + ".txt"), "name\r\nAnna \r\n\r\nBo\r\n");
        }
        Resources.Root = root;
        try
        {
            var table = new TableManager();
            table.InitTable();
            Assert.Equal(new[] { "7", "8" }, table.mOfficeConfig.Keys);
            Assert.Equal(new[] { "icon", "cash" }, table.mRestaurantConfig["7"].Keys);
            Assert.Equal(("a1", "60"), (table.mServiceConfig["7"]["icon"], table.mRoomInfoConfig["8"]["cash"]));
            Assert.Equal(new[] { "Anna", "Bo" }, table.nameLastname);
        }
        finally
        {
            Resources.Root = old;
            Directory.Delete(root, true);
        }
        // These lookups run after the real data folder is restored. Code 301 gives its icon and
        // 202 its name key, while the lift code and an unknown string key both return null.
        Assert.Equal("service-r1", TableManager.GetDicConfigByRoomCode(301)["icon"]);
        Assert.Equal("room.hotel2.name", TableManager.GetDicConfigByRoomCode(202)["name"]);
        Assert.Null(TableManager.GetDicConfigByRoomCode(BuildManager.liftCode));
        Assert.Null(TableManager.GetString("no.such.key"));
    }

    [Fact]
    public void LocalizeParsesTabOrSpaceLinesFirstKeyWins()
    {
        string old = Resources.Root, root = Path.Combine(Path.GetTempPath(), "tower-lang-" + System.Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(root, "text"));
        // Each line is a key followed by a tab or space and then the value. A literal backslash-n
        // turns into a newline, and trailing spaces are trimmed. A line starting with a tab, or
        // with no separator, leaves its key reading empty, and the duplicate "a" keeps the first
        // value.
        File.WriteAllText(Path.Combine(root, "text", "en.txt"), "a\tAlpha\\nBeta\n\tc\tSkipped\nb spaced value \nnosep\na\tSecond\n\n   \n");
        Resources.Root = root;
        try
        {
            // Clearing isLoad forces InitTable to read the file again. The finally block repeats
            // this so later tests get the normal strings back.
            LocalizeManager.Instance.isLoad = false;
            LocalizeManager.Instance.InitTable();
            Assert.Equal(("Alpha\nBeta", "spaced value"), (LocalizeManager.GetString("a"), LocalizeManager.GetString("b")));
            Assert.Equal(("", ""), (LocalizeManager.GetString("c"), LocalizeManager.GetString("nosep")));
        }
        finally
        {
            Resources.Root = old;
            Directory.Delete(root, true);
            LocalizeManager.Instance.isLoad = false;
            LocalizeManager.Instance.InitTable();
        }
    }

    [Theory]
    [InlineData("", "de_DE.UTF-8", "de", false)]
    [InlineData("", "zh_CN.UTF-8", "zh", true)]
    [InlineData("", "ja_JP.UTF-8", "en", false)]
    [InlineData("fr", "zh_CN.UTF-8", "fr", false)]
    [InlineData("zh", "en_US.UTF-8", "zh", true)]
    public void LanguageFromSavedChoiceElseSystem(string saved, string system, string lang, bool chinese)
    {
        // A saved choice wins over the system locale. Otherwise the LANG prefix is used: de and zh
        // are kept and ja falls back to en. The chosen language is written back to the lang
        // preference, and Chinese selects the Chinese "ok" string.
        PlayerPrefs.SetString("lang", saved);
        System.Environment.SetEnvironmentVariable("LANG", system);
        Assert.Equal(chinese, GameManager.isChineseLanguage());
        Assert.Equal(lang, GameManager.GetLanguage());
        Assert.Equal(lang, PlayerPrefs.GetString("lang"));
        Assert.Equal(chinese ? "好的" : "OK", TableManager.GetString("ok"));
    }

    [Fact]
    public void SaveAndLoadRoundTrip()
    {
        PlayerData d = Data;
        (d.cash, d.star, d.clock, d.tax, d.removeAd, d.tutorial, d.isShowHint1, d.reportreason) = (1234, 7, 1000, 17, 1, false, true, "x");
        var node = new PropsNode { RoomID = 100005, positionType = PositionType.sleep, position = new Vector3(880, 600, 0), offsetY = 20, peepType = PeepType.hotel, propsNodeID = 100006 };
        d.sRoomDatas.Add(new RoomData { code = 201, locX = 800, locY = 600, width = 300, RoomID = 100005, lastHintTime = "Y1 M1 D2", removeDay = 1, time = 3, buildtime = 20, other = 40, earn = 55 });
        d.sPropsNodes.Add(node);
        d.sPeepDatas.Add(new PeepData { name = "Zoë 李", gender = 1, bornNode = node, curPostion = new Vector3(-1500.5f, 0, 0), target = node.position, state = MoveState.WaitLift, CurImage = "walk", curPositionType = PositionType.sit_left });
        string json = JsonUtility.ToJson(d);
        PlayerData.SaveGameData();
        // Destroying the data and reading Data again yields a new instance. Its JSON must match
        // the snapshot taken before saving.
        d.Destroy();
        Assert.NotSame(d, Data);
        Assert.Equal(json, JsonUtility.ToJson(Data));
        RoomData r = Data.sRoomDatas.Last();
        PeepData p = Data.sPeepDatas[0];
        Assert.Equal((1234, 7, 1000, false, true, 100005, "Y1 M1 D2", 55), (Data.cash, Data.star, Data.clock, Data.tutorial, Data.isShowHint1, r.RoomID, r.lastHintTime, r.earn));
        Assert.Equal(("Zoë 李", MoveState.WaitLift, PositionType.sit_left, -1500.5f, PeepType.hotel), (p.name, p.state, p.curPositionType, p.curPostion.x, p.bornNode.peepType));
        // With preferences cleared, a fresh instance holds the defaults: 15000 cash, clock 480, no
        // rooms and tutorial on.
        PlayerPrefs.DeleteAll();
        Data.Destroy();
        Assert.Equal((15000, 480, 0, true), (Data.cash, Data.clock, Data.sRoomDatas.Count, Data.tutorial));
    }

    [Fact]
    public void ReloadedPeepsSnapToTheirFloorUnlessRidingTheLift()
    {
        var node = new PropsNode { peepType = PeepType.visitor };
        // Both peeps spawn at y 450. The one riding the lift (state Up) keeps 450, while the
        // walking one snaps to floor height 300.
        GameObject riding = PeepsManager.Instance.SpawnPeep(new PeepData { bornNode = node, curPostion = new Vector3(180, 450, 0), state = MoveState.Up });
        GameObject walking = PeepsManager.Instance.SpawnPeep(new PeepData { bornNode = node, curPostion = new Vector3(500, 450, 0), state = MoveState.Left });
        Assert.Equal((450f, 300f), (riding.transform.localPosition.y, walking.transform.localPosition.y));
    }

    /// <summary>
    /// Non-negative values get the first color tag and negatives the second, and ignoreColor drops
    /// both. Values with magnitude below 1000 print as they are, K applies from 1000, and M applies
    /// with up to two decimals. There is no larger unit, so 5e9 prints as 5000M.
    /// </summary>
    [Theory]
    [InlineData(0, false, "[2aa516]0[-]")]
    [InlineData(2147483646, true, "2147483646")]
    [InlineData(-999, false, "[ff0e0e]-999[-]")]
    [InlineData(-5, true, "-5")]
    [InlineData(-1000, true, "-1K")]
    [InlineData(-2500, false, "[ff0e0e]-2.5K[-]")]
    [InlineData(-1234567, false, "[ff0e0e]-1.23M[-]")]
    [InlineData(2147483647, false, "[2aa516]2147.48M[-]")]
    [InlineData(5000000000, true, "5000M")]
    public void GoldStringBranches(long gold, bool ignoreColor, string text)
    {
        Assert.Equal(text, GameCommon.GetGoldString(gold, ignoreColor));
    }

    [Theory]
    [InlineData(UITable.Sorting.Custom, false, "x,2,3,10")]
    [InlineData(UITable.Sorting.Custom, true, "10,3,2,x")]
    [InlineData(UITable.Sorting.Alphabetic, false, "10,3,x,2")]
    public void SortTableOrdersByNumberOnlyWhenCustom(UITable.Sorting sorting, bool reverse, string order)
    {
        // Children are read back top to bottom by descending y. Only Custom sorting orders them
        // numerically, with the non-numeric "x" ahead of 2, 3 and 10, and reverse flips that
        // order.
        var table = new GameObject("table").AddComponent<SortTable>();
        (table.sorting, table.reverse) = (sorting, reverse);
        foreach (string name in new[] { "10", "3", "x", "2" })
        {
            new GameObject(name).transform.parent = table.transform;
        }
        table.Reposition();
        Assert.Equal(order, string.Join(",", table.transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).Select(t => t.name)));
    }

    [Theory]
    [InlineData(1.6f, 20, 3, 1000, 450, 1000, 450)]
    [InlineData(1.6f, 20, 3, -5000, 450, -1200, 450)]
    [InlineData(1.6f, 20, 3, 9000, 450, 2300, 450)]
    [InlineData(1.6f, 20, 3, 1000, -5000, 1000, -288)]
    [InlineData(1.6f, 20, 3, 1000, 9000, 1000, 900)]
    [InlineData(2f, 30, 5, 9000, 9000, 3700, 1724.8f)]
    public void CameraKeptWithinTowerBounds(float zoom, int width, int height, float x, float y, float keptX, float keptY)
    {
        (Data.width, Data.height) = (width, height);
        // The camera is moved out of range, and one 0.1 second wait lets it clamp. At zoom 1.6 on
        // a 20 by 3 tower, x stays within -1200 to 2300 and y within -288 to 900. Zoom 2 on a 30
        // by 5 tower allows up to 3700 and 1724.8, and positions already in range stay put.
        Do("zoom " + zoom.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Camera.main.transform.localPosition = new Vector3(x, y, -1000);
        Do("wait 0.1");
        Assert.Equal(keptX, Camera.main.transform.localPosition.x, 2);
        Assert.Equal(keptY, Camera.main.transform.localPosition.y, 2);
    }

    [Theory]
    [InlineData(10, 3.5f)]
    [InlineData(11, 3.7f)]
    [InlineData(90, 15f)]
    public void ZoomLimitGrowsWithHeight(int height, float zoomMax)
    {
        // The zoom limit rises from 3.5 at 10 floors to 3.7 at 11, and reaches 15 at 90 floors.
        Data.height = height;
        GameManager.Instance.UpdateZoom();
        Assert.Equal(zoomMax, Camera.main.GetComponent<Lean.Touch.LeanCameraZoomSmooth>().ZoomMax, 3);
    }
}
