/*
 * Drives the cultivation tab through the UI to check meditation and breakthrough. Realm writes a
 * realm index, spirit amount and speed straight onto the Person singleton and then opens the
 * meditation panel, so NewGame must run first. Meditate opens and confirms the dialog in one step.
 * The random state is pinned just before the breakthrough button is clicked, so success or failure
 * is fixed in each case.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 灵气修炼与突破
public class CultivationTests : Game
{
    private static Person Realm(int index, long current, long speed)
    {
        Person p = Person.GetInstance();
        p.fieldIndex = index;
        // fieldMax is copied from the table for the chosen index, so the shown maximum matches the
        // realm (index 3 shows 2500).
        p.fieldMax = p.fieldMaxArr[index];
        p.fieldCurrent = current;
        p.cultivationSpeed = speed;
        Click("Tabs/Cultivation");
        Click("XiuLianButton");
        return p;
    }

    private static string Input(string unit)
    {
        return Player.Find("LingQiXiuLianPanel/" + unit).GetComponent<InputField>().text;
    }

    private static bool LevelUpEnabled()
    {
        return Player.Find("FieldLevelUpButton").GetComponent<Button>().interactable;
    }

    private static void Meditate()
    {
        Click("StartXiuLian");
        Click("ConfirmXiuLianDialog/bg/Confirm");
    }

    [Fact]
    public void MeditationGainsSpeedTimesHoursUpToTheMaximumAndPassesTime()
    {
        NewGame();
        Person p = Realm(3, 1000, 2);
        long time = p.currentTime;
        // Trace: 2500 − 1000 = 1500 left at speed 2 is 750 hours. At 12 hours a day and 30 days a
        // month, that is 2 months, 2 days and 6 hours.
        Assert.Equal("以当前修炼速度，预计还需\n0年2月2日6时辰\n到达待突破状态", Text("EstimateTimeText"));
        // Each field clamps what is typed: the month to 12, the day to 30, the hour to 0 from
        // below. An empty year reads back as 0.
        Type("LingQiXiuLianPanel/Month", "13");
        Assert.Equal("12", Input("Month"));
        Type("LingQiXiuLianPanel/Month", "0");
        Type("LingQiXiuLianPanel/Day", "31");
        Assert.Equal("30", Input("Day"));
        Type("LingQiXiuLianPanel/Hour", "-3");
        Assert.Equal("0", Input("Hour"));
        // Two adds and one sub leave one hour, so the request is 30 days and 1 hour: 30 × 12 + 1 =
        // 361 hours, worth 361 × 2 = 722 spirit.
        Click("Hour/Add");
        Click("Hour/Add");
        Click("Hour/Sub");
        Type("LingQiXiuLianPanel/Year", "");
        Assert.Equal("0", Input("Year"));
        Click("StartXiuLian");
        Assert.Equal("确定要修炼30日1个时辰吗？", Text("ConfirmText"));
        Assert.Equal("0", Input("Year"));
        Assert.Equal("361", Text("bg/XiuLianHours"));
        Assert.Equal("722", Text("WillGetLingQiNum"));

        Click("ConfirmXiuLianDialog/bg/Confirm");
        Assert.Equal(1722, p.fieldCurrent);
        // Each hour of meditation moves game time by 8 units.
        Assert.Equal(361 * 8, p.currentTime - time);
        Assert.Equal("(1722/2500)", Text("CutiFiledNumText"));
        // 2500 − 1722 = 778 left at speed 2 is 389 hours, or 1 month, 2 days and 5 hours.
        Assert.Equal("以当前修炼速度，预计还需\n0年1月2日5时辰\n到达待突破状态", Text("EstimateTimeText"));
        Assert.False(LevelUpEnabled());

        // A year of meditation overshoots, so spirit stops at the maximum, and only then does the
        // breakthrough button enable.
        Click("Year/Add");
        Meditate();
        Assert.Equal(2500, p.fieldCurrent);
        Assert.True(LevelUpEnabled());
    }

    [Fact]
    public void BreakthroughSuccessRaisesTheRealmAndIsRemembered()
    {
        NewGame();
        MemoryData memory = MemoryData.GetInstance();
        // The singleton's records are zeroed so that the checks at the end show this breakthrough
        // set them.
        memory.highestField = memory.thisTuPoFailTimes = 0;
        memory.ifBuBuWeiYing = memory.ifTianXuanZhiRen = false;
        Person p = Realm(23, 1200000, 150);
        p.tipo = 11000;
        p.shenhun = 2250;
        p.shenshiLeft = 100;
        // Zero meditation time gets a warning that nothing will be gained. Confirming it still
        // refreshes the panel, and after that the button is enabled.
        Click("StartXiuLian");
        Assert.Equal("您选择的修炼时间为0，本次修炼不会有任何增长！", Text("ConfirmText"));
        Click("ConfirmXiuLianDialog/bg/Confirm");
        Assert.True(LevelUpEnabled());
        Assert.Equal("化神丹", Text("CaiLiaoStr"));
        Assert.Equal("10%", Text("panelCultivation/LevelUpProbability"));

        // Seed 14 makes the 10% roll succeed here, while seed 0 in the next test makes it fail.
        Random.InitState(14);
        Click("FieldLevelUpButton");
        Assert.True(Visible("LevelupSuccess"));
        Assert.False(Visible("WaysToAddProbability"));
        Assert.Equal(new long[] { 24, 2200000, 1680000, 2000, 250, 30000, 3200, 320, 195 },
            new long[] { p.fieldIndex, p.fieldMax, p.fieldCurrent, p.maxAge, p.cultivationSpeed, p.tipo, p.shenhun, p.shenshi, p.shenshiLeft });
        Assert.Equal("化神初期", Text("CutiField"));
        // memory.rank indexes the current life's entry in memoryList.
        Assert.EndsWith("突破化神初期成功。\n\r", memory.memoryList[memory.rank]);
        Assert.Equal(24, memory.highestField);
        Assert.True(memory.ifBuBuWeiYing && memory.ifTianXuanZhiRen);

        Click("LevelupSuccess/Confirm");
        Assert.False(Visible("TuPoPanel"));
        Assert.False(LevelUpEnabled());
    }

    [Fact]
    public void FailedBreakthroughCostsLingQiAndGenJiAndSpoilsTheFlawlessFlags()
    {
        NewGame();
        MemoryData memory = MemoryData.GetInstance();
        memory.thisTuPoFailTimes = memory.thisContinueTuPoFailTimes = memory.maxContinueTuPoFailTimes = 0;
        memory.ifTianXuanZhiRen = false;
        Person p = Realm(23, 1200000, 150);
        p.genJi = 42;
        Meditate();
        Random.InitState(0);
        Click("FieldLevelUpButton");
        Assert.True(Visible("LevelupFailure"));
        // A failure takes a quarter of the spirit (1200000 → 900000) and 2 genJi (42 → 40), and
        // the realm stays at 23.
        Assert.Equal(new long[] { 23, 900000, 40 }, new long[] { p.fieldIndex, p.fieldCurrent, p.genJi });
        Assert.Equal(40, Player.Find("GenJiBar").GetComponent<Slider>().value);
        Assert.Contains("突破化神初期失败", memory.memoryList[memory.rank]);
        Assert.Equal(1, memory.thisTuPoFailTimes);
        Click("LevelupFailure/Confirm");

        // Spirit is refilled to the maximum so that a second attempt can be made.
        p.fieldCurrent = p.fieldMax;
        Meditate();
        Random.InitState(14);
        Click("FieldLevelUpButton");
        Assert.Equal(24, p.fieldIndex);
        // The success resets the current failure streak but keeps the longest streak of 1. After a
        // failure, the flawless flag stays false.
        Assert.Equal(0, memory.thisContinueTuPoFailTimes);
        Assert.Equal(1, memory.maxContinueTuPoFailTimes);
        Assert.False(memory.ifTianXuanZhiRen);
    }
}
