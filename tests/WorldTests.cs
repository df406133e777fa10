/*
 * Walks the world map through the Game base's UI helpers: travel between places and its time cost,
 * the map hierarchy up to the top, searching an area for events and hidden finds, conversations,
 * rewards, prerequisites and a fatal ending. Time is checked through Person.currentTime, where the
 * tests' own figures put 8 units to one 时辰 and 96 to one day. Outcomes are read back from
 * EventData result flags and the newest MemoryData entry.
 */
using System.Collections.Generic;
using Xunit;

// 世界地图、搜寻、事件
public class WorldTests : Game
{
    // 点入口按钮，再点确认前往（Unity 里点一下开关即翻转一次）
    private static void Go(string place)
    {
        Click(place + "Entry");
        Player.Toggle(place + "Entry/ConfirmEntry/dialog/ConfirmToggle");
    }

    /// <summary>
    /// Current game clock, in the units the time assertions use.
    /// </summary>
    private static long Now()
    {
        return Person.GetInstance().currentTime;
    }

    /// <summary>
    /// Newest memory entry; memoryList is indexed by rank.
    /// </summary>
    private static string Memory()
    {
        return MemoryData.GetInstance().memoryList[MemoryData.GetInstance().rank];
    }

    [Fact]
    public void EntryShowsPathAndTimeThenTravelsAndUpWalksBackToTheTop()
    {
        NewGame();
        long start = Now();

        Click("XuanYinShanMaiEntry");
        Assert.True(Visible("pathArrows/LeftUp"));
        Assert.False(Visible("pathArrows/RightDown"));
        // 距离 (int)√(410²+690²)×6 = 4812，×(long)2.5 ÷ 20 = 481 时辰
        Assert.Equal("去往此处花费40日1时辰\n确认前往?", Text("XuanYinShanMaiEntry/ConfirmEntry/dialog/Text"));
        Toggle("XuanYinShanMaiEntry/ConfirmEntry/dialog/ConfirmToggle");
        // At eight clock units per 时辰, the trip adds 3848.
        Assert.Equal(start + 481 * 8, Now());
        Assert.False(Visible("XuanYinShanMaiEntry/ConfirmEntry"));
        Assert.False(Visible("pathArrows"));
        Assert.Equal("玄阴山脉", Text("MapTitleText"));

        // 所在之处即最外围：直接进入，不花时间
        Click("FirstOutsideEntry");
        Assert.Equal("玄阴山脉最外围", Text("MapTitleText"));
        // The event finder appears inside the area and goes away once the map climbs a level.
        Assert.True(Visible("EventFinder"));
        Assert.Equal(start + 481 * 8, Now());

        Click("HigherMapButton");
        Assert.False(Visible("EventFinder"));
        Assert.True(Visible("ThirdInsideEntry"));
        // Two more climbs reach the province; the test then travels to ZhenTaoCheng and tries its
        // underground, which only shows a not-open panel.
        Click("HigherMapButton");
        Click("HigherMapButton");
        Assert.Equal("天芒州", Text("MapTitleText"));
        Go("ZhenTaoCheng");
        Click("UnderGround");
        Assert.True(Visible("panelWorld/NotOpenYetPanel"));
        Click("panelWorld/NotOpenYetPanel/CloseButton");
        Click("HigherMapButton");
        Click("HigherMapButton");
        Assert.Equal("北辰大陆", Text("MapTitleText"));
        // At the top world level the up button is hidden.
        Click("HigherMapButton");
        Assert.Equal("真灵世界", Text("MapTitleText"));
        Assert.False(Visible("HigherMapButton"));
        Assert.True(Visible("BeiChenDaLuEntry"));
    }

    [Fact]
    public void TravellingToTheSectOpensTheSectTab()
    {
        NewGame();
        Go("DingAnCheng");
        Click("HigherMapButton");
        long before = Now();

        // Arriving at the sect switches from the world panel to the sect tab and spends travel
        // time.
        Go("XuanTianZong");

        Assert.Equal("玄天宗", WorldController.instance.currentLocation.name);
        Assert.True(Visible("panelSect"));
        Assert.False(Visible("panelWorld"));
        Assert.False(Visible("NotInSectWarning"));
        Assert.True(Now() > before);
    }

    [Fact]
    public void SearchingPassesGrowingTimesAndFindsTheEventThenTheHiddenOnes()
    {
        NewGame();
        Go("XuanYinShanMai");
        Click("FirstOutsideEntry");
        Assert.True(Visible("SomethingWillHappenPanel"));
        Assert.Equal("(花费4时辰)", Text("FindEventTimeText"));
        // Fixed seed, so what each search turns up repeats between runs.
        UnityEngine.Random.InitState(7);

        // Each search charges the cost its label showed before the click: 32 is 4 时辰, 288 is 3
        // days, 1440 is 15 days and 2880 a month. The first two both cost 32 because the label
        // still reads 4 时辰 after the first search, which opened the due event.
        long[] cost = { 32, 32, 288, 288, 1440, 2880, 2880 };
        string[] next = { "4时辰", "3天", "3天", "15天", "1个月", "1个月", "1个月" };
        for (int i = 0; i < cost.Length; i++)
        {
            long before = Now();
            Click("FindEventButton");
            Assert.Equal(before + cost[i], Now());
            Assert.Equal("(花费" + next[i] + ")", Text("FindEventTimeText"));
            if (i == 0)
            {
                // 到期的事件先开
                Assert.StartsWith("林间传来一声惨叫", Text("EventPanel/bg/question"));
                Click("Answer2");
                Click("Answer1");
                Assert.False(Visible("EventPanel"));
            }
            // The fourth search, costing 3 days, reveals both the monster and the place, while the
            // printer's last line reports that this search found nothing further.
            if (i == 3)
            {
                Assert.True(Visible("FirstOutside/event/HideEvent/YaoShou0"));
                Assert.True(Visible("FirstOutside/event/HideEvent/Place002"));
                Assert.Contains("发现一只黑风鬼狼\n", Text("EventPrinter"));
                Assert.Contains("发现一处地点：狼嚎声处\n", Text("EventPrinter"));
                Assert.EndsWith("搜寻了3天，一无所获\n", Text("EventPrinter"));
            }
        }

        // 返回上一级：发现之物复原，再来时重新藏起
        Click("HigherMapButton");
        Click("FirstOutsideEntry");
        // Hidden finds reset on leaving; one search afterwards reveals exactly one of the two.
        Assert.False(Visible("FirstOutside/event/HideEvent"));
        Click("FindEventButton");
        Assert.True(Visible("FirstOutside/event/HideEvent"));
        Assert.Single(new List<bool> { Visible("FirstOutside/event/HideEvent/YaoShou0"), Visible("FirstOutside/event/HideEvent/Place002") }.FindAll(v => v));
    }

    [Fact]
    public void ConversationLeadsOnWithPortraitTimeAndResultIntoMemory()
    {
        NewGame();
        long start = Now();

        Click("Place000");
        Assert.Equal("秦梦瑶", Text("RoleImage/RoleName"));
        Assert.True(Visible("RoleImage"));
        Assert.Contains("新入门的韩师弟？", Text("EventPanel/bg/question"));
        Assert.StartsWith("3) 久闻师姐大名", Text("Answers/Answer3/Text"));
        Click("Answer3");
        Assert.StartsWith("“好胆色！”", Text("EventPanel/bg/question"));
        // The chosen answer costs three days at 96 units each, sets the third result flag and logs
        // a memory line.
        Assert.Equal(start + 3 * 96, Now());
        Assert.True(EventData.GetInstance().eventList[0].resultBool[2]);
        Assert.True(MemoryData.GetInstance().ifChuShengNiuDu);
        Assert.EndsWith("初生牛犊不怕虎，向秦梦瑶师姐发起挑战，虽败犹荣。\n\r", Memory());
        Click("Answer1");
        Assert.False(Visible("EventPanel"));

        // 只发生一次
        Click("Place000");
        Assert.False(Visible("EventPanel"));
    }

    [Fact]
    public void RewardAddsItemsOpensAnIncidentAndTheFoundPlaceOpensItsEvent()
    {
        NewGame();
        Go("XuanYinShanMai");
        Click("FirstOutsideEntry");
        Click("FindEventButton");
        int pills = Count("聚气丹");

        // The first search opened this event; answering 1 fills two reward slots and adds the two
        // pills to storage.
        Click("Answer1");
        Assert.Equal("秦氏少年", Text("RoleImage/RoleName"));
        Assert.Equal("聚气丹", Text("RewardItems/Reward1/Name"));
        Assert.Equal("2", Text("RewardItems/Reward1/Num"));
        Assert.Equal("疾风剑法", Text("RewardItems/Reward2/Name"));
        Assert.False(Visible("RewardItems/Reward3"));
        Assert.Equal(pills + 2, Count("聚气丹"));
        Assert.True(EventData.GetInstance().eventList[2].resultBool[0]);
        Click("RewardPanelButton");
        Assert.False(Visible("EventPanel"));

        Click("HigherMapButton");
        Go("ThirdInside");
        // Place003 opens here because the previous reward set eventList[2].resultBool[0]; it
        // passes through two speakers before its reward.
        Click("ThirdInside/event/Place003");
        Assert.Equal("老薛", Text("RoleImage/RoleName"));
        Click("Answer1");
        Assert.Equal("薛嫣儿", Text("RoleImage/RoleName"));
        Click("Answer1");
        Assert.True(EventData.GetInstance().eventList[3].resultBool[0]);
        Assert.True(MemoryData.GetInstance().LianQiEventBool[3]);
        Click("RewardPanelButton");

        // 中途的奖励（不足 1000）只关奖励面板，事件继续
        Click("HigherMapButton");
        Person.GetInstance().fieldIndex = 6;
        Go("SecondInside");
        Click("SecondInside/event/Place007");
        Click("Answer1");
        Assert.Equal("武学心得", Text("RewardItems/Reward1/Name"));
        Click("RewardPanelButton");
        Assert.False(Visible("RewardPanel"));
        Assert.True(Visible("EventPanel"));
    }

    /// <summary>
    /// Quantity of the first storage entry with this item name, or 0 when none is held.
    /// </summary>
    private static int Count(string name)
    {
        ItemInfo info = Person.GetInstance().storageList.Find(i => i.item.itemName == name);
        return info == null ? 0 : info.num;
    }

    [Fact]
    public void PlaceStaysShutUntilItsPrerequisiteHolds()
    {
        NewGame();
        Go("XuanYinShanMai");
        // Place003 is forced visible so its click can be tested before the flag that gates it is
        // set.
        Player.Find("ThirdInside/event/Place003").SetActive(true);
        Go("ThirdInside");

        Click("ThirdInside/event/Place003");
        Assert.False(Visible("EventPanel"));

        // Setting the earlier event's first result flag is enough to let the same click open the
        // event.
        EventData.GetInstance().eventList[2].resultBool[0] = true;
        Click("ThirdInside/event/Place003");
        Assert.True(Visible("EventPanel"));
    }

    [Fact]
    public void WolfDenOpensOnArrivalOnlyInItsRealmAndItsDeadlyAnswerEndsTheGame()
    {
        NewGame();
        // With fieldIndex 12, arrival at SecondOutside opens neither an event nor the alert panel.
        Person.GetInstance().fieldIndex = 12;
        Go("XuanYinShanMai");
        Go("SecondOutside");
        Assert.False(Visible("EventPanel"));
        Assert.False(Visible("SomethingWillHappenPanel"));

        Click("HigherMapButton");
        Person.GetInstance().fieldIndex = 3;
        // The player is already standing at SecondOutside, so a plain click re-enters without the
        // travel dialog; with fieldIndex 3 the event fires on arrival.
        Click("SecondOutsideEntry");
        Assert.True(Visible("SomethingWillHappenPanel"));
        Assert.StartsWith("你循着一串兽迹", Text("EventPanel/bg/question"));

        // The third answer goes straight to the game-over panel, sets the third result flag of
        // eventList[6] and logs the death.
        Click("Answer3");
        Assert.True(Visible("GameOverPanel"));
        Assert.StartsWith("你杀入狼穴", Text("GameOverPanel/Question/QuestionText"));
        Assert.True(EventData.GetInstance().eventList[6].resultBool[2]);
        Assert.EndsWith("误入狼穴，力战不敌，葬身狼腹。\n\r", Memory());
    }
}
