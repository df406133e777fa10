/*
 * Tests for the start flow and persistence: the loading screen, the new-game story and naming,
 * confirmation over an existing save, saving on quit and continuing, returning to the main menu,
 * death by old age, the top-bar calendar and the bottom menu. Relaunch imitates reopening the game
 * in the same process. Meditate advances time through the cultivation panel. SavedPerson reads the
 * Person JSON back from the save folder, so tests can compare what was written against the live
 * singletons. Scene 0 is the loading screen, scene 1 the main menu and scene 2 the game.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// 开始、存档、返回主菜单、游戏结束、顶栏时间、底部菜单
public class StartTests : Game
{
    /// <summary>
    /// Ticks per year: 360 days of 96 ticks. Tests show a month as thirty days and a day as 96
    /// ticks.
    /// </summary>
    private const long Year = 34560;

    // 重新打开游戏：静态的“本次已同意新游戏”随进程消失
    private static void Relaunch()
    {
        // wantNewGame is static and would survive the scene load, so it is cleared by reflection
        // to behave like a fresh process.
        typeof(StartScene).GetField("wantNewGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Engine.LoadScene(1);
        Wait(0.1f);
    }

    // 修炼一段时间（单位 Year/Month/Day/Hour），时间随之流逝
    private static void Meditate(string unit, int amount)
    {
        // Meditate opens the cultivation tab and the panel if it is not already shown. It writes
        // amount into the chosen unit and 0 into the others, then starts and confirms.
        // Meditate("Day", 1) moves currentTime on by 96, and one Hour is 8 ticks.
        Click("Tabs/Cultivation");
        if (!Visible("LingQiXiuLianPanel"))
        {
            Click("XiuLianButton");
        }
        foreach (string u in new[] { "Year", "Month", "Day", "Hour" })
        {
            Type("LingQiXiuLianPanel/" + u, u == unit ? amount.ToString() : "0");
        }
        Click("StartXiuLian");
        Click("ConfirmXiuLianDialog/bg/Confirm");
    }

    /// <summary>
    /// This checks only that the save folder exists, not what is inside it.
    /// </summary>
    private bool Saved => Directory.Exists(Path.Combine(saveDir, "game_SaveData"));

    private Person SavedPerson()
    {
        // ReadString expects a length-prefixed string, so the JSON must have been written with
        // BinaryWriter.Write(string).
        using (BinaryReader reader = new BinaryReader(File.OpenRead(Path.Combine(saveDir, "game_SaveData/person_save.txt"))))
        {
            return JsonConvert.DeserializeObject<Person>(reader.ReadString());
        }
    }

    [Fact]
    public void LoadingScreenMovesOnToTheMainMenuWithoutASaveToContinue()
    {
        Engine.LoadScene(0);
        Assert.True(Visible("gameAdvice"));

        // After about 2.5 seconds the loading screen is expected to have moved to scene 1. With no
        // save, clicking Continue throws InvalidOperationException.
        Wait(2.5f);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Visible("mainMenu/NewGame"));
        Assert.Throws<System.InvalidOperationException>(() => Click("ContinueGameButton"));
    }

    [Fact]
    public void NewGameTellsTheStoryNamesThePlayerAndStartsWithTheOpeningValues()
    {
        // 第一次打开游戏：没有名字，也没有记忆文件
        Person.GetInstance().personName = "";
        // An empty name, one empty memory entry and rank 0 make the new-game story ask for a name.
        MemoryData.GetInstance().memoryList = new System.Collections.Generic.List<string> { "" };
        MemoryData.GetInstance().rank = 0;
        Engine.LoadScene(1);
        Wait(0.1f);
        Click("NewGame");
        Wait(0.1f);
        // The story text is captured while it is still being typed. SkipButton1 completes it, so
        // it grows by more than 20 characters and ends with the name prompt.
        string typed = Text("StoryText");
        Assert.False(Visible("mainMenu"));
        Assert.NotEqual("", typed);
        Click("SkipButton1");
        Wait(0.1f);
        Assert.True(Text("StoryText").Length > typed.Length + 20);
        Assert.EndsWith("你的名字是：", Text("StoryText"));

        Type("inputName", "韩立");
        Click("ConfirmName");
        Assert.False(Visible("storyPanel"));
        Click("BeginStory2");
        // The second story types for three seconds before its opening is checked.
        Wait(3f);
        Assert.StartsWith("你睁开双眼，此身亦名为韩立，骨龄十四", Text("StoryText2"));
        Click("Story2Button");

        Assert.False(Visible("storyPanel2"));
        Person p = Person.GetInstance();
        Assert.Equal("韩立", p.personName);
        // The opening values after the story are fieldIndex 3, fieldCurrent 1820, the spirit-stone
        // stack, a main gongfa, memory entry 0, and a save folder already on disk.
        Assert.Equal(3, p.fieldIndex);
        Assert.Equal(1820, p.fieldCurrent);
        Assert.Equal(708888888, p.storageList.Find(i => i.item.itemName == "下品灵石").num);
        Assert.NotNull(p.gongfaUsing);
        Assert.Contains("韩立穿越至真灵世界", MemoryData.GetInstance().memoryList[0]);
        Assert.True(Saved);
    }

    [Fact]
    public void EmptyNameIsRefused()
    {
        Engine.LoadScene(1);
        Wait(0.1f);
        Click("NewGame");
        Wait(0.1f);
        Click("SkipButton1");
        Wait(0.1f);

        // Confirming with empty input shows the dialog and leaves the name empty and the input
        // visible.
        Click("ConfirmName");

        Assert.True(Visible("emptyNameDialog"));
        Assert.Equal("输入姓名不能为空！", Text("emptyNameDialog/Message"));
        Assert.True(Visible("inputName"));
        Assert.Equal("", Person.GetInstance().personName);
        Click("emptyNameDialog/Close");
        Type("inputName", "厉飞雨");
        Click("ConfirmName");
        Assert.False(Visible("storyPanel"));
        Assert.Equal("厉飞雨", Person.GetInstance().personName);
    }

    [Fact]
    public void NewGameOverASaveAsksFirstAndBeginsANewLife()
    {
        NewGame();
        int lives = MemoryData.GetInstance().memoryList.Count;
        // NewGame has left a save, so after Relaunch Continue accepts input and New Game asks for
        // confirmation first.
        Relaunch();
        Assert.True(Player.Find("ContinueGameButton").GetComponent<Button>().interactable);

        Click("NewGame");
        Assert.True(Visible("ConfirmDialog"));
        Assert.Equal("是否放弃之前的游戏进度，开始新游戏？", Text("ConfirmText"));
        Click("ConfirmDialog/Cancel");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Visible("mainMenu"));

        Click("NewGame");
        Click("ConfirmDialog/Confirm");
        Wait(0.1f);

        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Visible("storyPanel"));
        // Confirming starts a new life. With lives = 1, memoryList grows to 2 entries and rank
        // becomes 1, the index of the new one.
        Assert.Equal(lives + 1, MemoryData.GetInstance().memoryList.Count);
        Assert.Equal(lives, MemoryData.GetInstance().rank);
    }

    [Fact]
    public void TimePassingAndQuittingSaveAndContinueLoadsTheSave()
    {
        NewGame();
        Person p = Person.GetInstance();
        long start = p.currentTime;
        Meditate("Day", 1);
        // Meditation saves on its own: the file already holds start + 96 without the Save button
        // being pressed.
        Assert.Equal(start + 96, SavedPerson().currentTime);
        p.gongxianPoints = 321;
        EventData.GetInstance().eventList[1].hasDone = true;
        Click("Tabs/Storage");
        Toggle("Kinds/WuQi");
        Click("slotGrid/Slot(Clone)");
        Click("SetFirstButton");
        int shenshi = p.shenshiLeft;
        Click("SettingButton");
        Click("settingPanel/Quit");
        // Quit must save the later changes (321 points, event 1, the held weapon) and request
        // exit.
        Assert.True(Engine.QuitRequested);

        Relaunch();
        // The live values are changed after Relaunch, so the checks after Continue pass only if
        // the values come from the save.
        p.personName = "别人";
        p.gongxianPoints = 0;
        p.currentTime = 0;
        EventData.GetInstance().eventList[1].hasDone = false;
        Click("ContinueGameButton");
        Wait(0.1f);

        Assert.False(Visible("mainMenu"));
        p = Person.GetInstance();
        Assert.Equal("韩立", p.personName);
        Assert.Equal(321, p.gongxianPoints);
        Assert.Equal(start + 96, p.currentTime);
        Assert.True(EventData.GetInstance().eventList[1].hasDone);
        // The saved time is one day after the opening date, so the top bar shows the next day.
        Assert.Equal("真武历3755年五月十九", Text("TopTimeText"));
        Assert.Contains("韩立穿越至真灵世界", MemoryData.GetInstance().memoryList[MemoryData.GetInstance().rank]);

        // 存档里的物品是另一份：手持的武器、主修的功法、武技阁的已有都按名字认
        Click("Tabs/Storage");
        Toggle("Kinds/WuQi");
        Click("slotGrid/Slot(Clone)");
        // Releasing the loaded weapon returns its 20 shenshi, matching the 30 to 10 drop in
        // StorageTests.
        Click("CancelFirstButton");
        Assert.Null(p.WuQiFirst);
        Assert.Equal(shenshi + 20, p.shenshiLeft);
        Toggle("Kinds/GongFa");
        // The second GongFa slot is the main one, so its button reads 已修 after loading.
        Click("slotGrid/Slot(Clone)#2");
        Assert.Equal("已修", Text("UseButton/Text"));
        // The WuJiGe filters are static and are reset so Floor1 lists the first category.
        PanelWuJiGe.variety = PanelWuJiGe.rareLevel = 0;
        Click("Tabs/Sect");
        Click("Buildings/WuJiGe");
        Click("Floor1");
        Assert.Equal("已有", Text("WuJiBuySlot(Clone)/BuyButton/BuyButtonText"));
    }

    [Fact]
    public void ReturnToTheMainMenuShowsAboutAndGoesOnOrQuits()
    {
        NewGame();
        Click("SettingButton");
        Click("settingPanel/ReturnMainMenu");

        Assert.True(Visible("mainMenu"));
        // Returning mid-game shows RunningContinueGameButton instead of the menu's Continue and
        // clears the story.
        Assert.True(Visible("RunningContinueGameButton"));
        Assert.False(Visible("mainMenu/ContinueGameButton"));
        Assert.Equal("", Text("StoryText"));
        Assert.False(Visible("InputName"));
        Click("About");
        Assert.True(Visible("AboutInfo"));
        Click("AboutInfo/Close");
        // Continuing resumes the running game without replaying the story.
        Click("RunningContinueGameButton");
        Assert.False(Visible("mainMenu"));
        Assert.False(Visible("storyPanel"));
        Assert.Equal("韩立", Person.GetInstance().personName);

        Person.GetInstance().gongxianPoints = 99;
        Click("SettingButton");
        Click("settingPanel/ReturnMainMenu");
        Click("mainMenu/Quit");
        Assert.True(Engine.QuitRequested);
        // Quitting from the main menu saves, so the 99 points reach the file.
        Assert.Equal(99, SavedPerson().gongxianPoints);
    }

    [Fact]
    public void OldAgeEndsTheGameDeletesTheSaveAndReturnsToTheMenu()
    {
        NewGame();
        Person p = Person.GetInstance();
        // 16 ticks before the age limit is two 8-tick hours. The first hour leaves 8 ticks to go,
        // and the second reaches the limit.
        p.currentTime = p.bornedTime + p.maxAge * Year - 16;
        Meditate("Hour", 1);
        Assert.False(Visible("OutOfAgeAndGameOver"));
        Assert.True(Saved);

        Meditate("Hour", 1);
        // Reaching maxAge shows the game-over panel. Returning deletes the save, sets gameOver and
        // disables Continue, and New Game then starts without confirmation.
        Assert.True(Visible("OutOfAgeAndGameOver"));
        Click("OutOfAgeAndGameOver/ReturnButton");
        Wait(0.1f);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Saved);
        Assert.True(EnemyData.GetInstance().gameOver);
        Assert.True(Visible("mainMenu"));
        Assert.False(Player.Find("ContinueGameButton").GetComponent<Button>().interactable);
        Click("NewGame");
        Assert.False(Visible("ConfirmDialog"));
        Wait(0.1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // 新的一世：顶栏立即是新一世的日历
        Assert.Equal("真武历3755年五月十八", Text("TopTimeText"));
        // The age text is back to the opening values of a new life.
        Assert.Equal("出生后14年4月17天5时辰5刻", Text("PersonBornedTimeText"));
    }

    [Fact]
    public void TopBarShowsCalendarAndAgeAsTimePasses()
    {
        NewGame();
        Assert.Equal("真武历3755年五月十八", Text("TopTimeText"));
        Assert.Equal("出生后14年4月17天5时辰5刻", Text("PersonBornedTimeText"));

        // One year of meditation adds 1 to both the calendar year and the age, and leaves the rest
        // unchanged.
        Meditate("Year", 1);

        Assert.Equal("真武历3756年五月十八", Text("TopTimeText"));
        Assert.Equal("出生后15年4月17天5时辰5刻", Text("PersonBornedTimeText"));
        Assert.Equal(15, Person.GetInstance().currentAge);
    }

    [Fact]
    public void CalendarRollsOverDaysMonthsAndYears()
    {
        NewGame();
        Person p = Person.GetInstance();
        // 3755 * Year is the first tick of the year shown as 3756. Starting 8 ticks before it,
        // with age 8 ticks short of a year, one hour reaches both boundaries exactly: 正月初一 and an
        // age of one year with zero remainder.
        p.currentTime = 3755 * Year - 8;
        p.bornedTime = p.currentTime - (Year - 8);

        Meditate("Hour", 1);

        Assert.Equal("真武历3756年正月初一", Text("TopTimeText"));
        Assert.Equal("出生后1年0月0天0时辰0刻", Text("PersonBornedTimeText"));
        // Twenty-nine days from 初一 reach 三十 and one more rolls to 二月初一, so months are thirty days.
        // Ten months from 二月 reach 腊月.
        Meditate("Day", 29);
        Assert.Equal("真武历3756年正月三十", Text("TopTimeText"));
        Meditate("Day", 1);
        Assert.Equal("真武历3756年二月初一", Text("TopTimeText"));
        Meditate("Month", 10);
        Assert.Equal("真武历3756年腊月初一", Text("TopTimeText"));
    }

    [Fact]
    public void BottomMenuSwitchesTabsAndOpensSettingsHelpAndTimeHelp()
    {
        NewGame();
        Click("Tabs/Person");
        Assert.True(Visible("panelPerson"));
        Assert.False(Visible("panelWorld"));
        Assert.False(Visible("MapTitle"));
        Click("Tabs/Sect");
        Assert.True(Visible("panelSect"));
        Assert.False(Visible("NotInSectWarning"));
        // Moving currentLocation to its parent leaves the sect, so the sect tab shows the warning;
        // the world tab hides it.
        WorldController.instance.currentLocation = WorldController.instance.currentLocation.fatherL;
        Click("Tabs/Sect");
        Assert.True(Visible("NotInSectWarning"));
        Click("Tabs/World");
        Assert.False(Visible("NotInSectWarning"));
        Assert.True(Visible("panelWorld"));
        Assert.True(Visible("MapTitle"));

        Person.GetInstance().gongxianPoints = 77;
        Click("SettingButton");
        // Save writes at once, so 77 is in the file before the game closes.
        Click("settingPanel/Save");
        Assert.True(Visible("SaveSuccess"));
        Assert.Equal(77, SavedPerson().gongxianPoints);
        Click("SaveSuccess/Close");
        Click("settingPanel/Close");
        Assert.False(Visible("settingPanel"));

        Click("StrategyButton");
        Assert.True(Visible("strategyGeneral"));
        Toggle("Toggles/Fight");
        Assert.True(Visible("strategyFight"));
        Assert.False(Visible("strategyGeneral"));
        Toggle("Toggles/Explain");
        // After Explain and then Debug, only the last selected page is visible.
        Toggle("Toggles/Debug");
        Assert.True(Visible("strategyDebug"));
        Assert.False(Visible("strategyExplain"));
        Click("strategyPanel/Close");
        Assert.False(Visible("strategyPanel"));

        Click("TimeHelp");
        Assert.True(Visible("TimeHelpButton"));
        Click("TimeHelpButton/Close");
        Assert.False(Visible("TimeHelpButton"));
    }
}
