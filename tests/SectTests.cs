/*
 * Tests for the sect tab: countdowns, the jade token, promotion rewards, sect tasks and the sect
 * competition. This file also holds helpers that SectHallTests imports with using static.
 * EnterSect starts a new game and sets the date, rank and fieldCurrent. FinishFight waits for a
 * result panel, and Count reads storage by name. Tests change the Person and EventData singletons
 * directly, then click through and check both labels and the underlying fields. In the competition
 * test, fight outcomes follow fieldCurrent: the default high value wins every fight, and 0 loses
 * every one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 宗门：倒计时、玉牌、晋升奖励，宗门任务，宗门大比
public class SectTests : Game
{
    /// <summary>
    /// The clock is set to a date in year 3755. rank defaults to 1, which can enter the
    /// outer-disciple competition; rank 2 is refused it.
    /// </summary>
    internal static Person EnterSect(int month, int day, int rank = 1)
    {
        NewGame();
        Person p = Person.GetInstance();
        p.currentTime = TimeController.instance.GetTimeByYearMonthDay(3755, month, day) + 10;
        p.roleRank = rank;
        p.fieldCurrent = 100000000;
        return p;
    }

    // 等战斗结果面板出现，点它的按钮；返回是否胜利
    internal static bool FinishFight()
    {
        // This waits up to 200 half-second steps for either result panel. If neither shows, won is
        // false and the defeat button is clicked.
        for (int i = 0; i < 200 && !Visible("FightVictory") && !Visible("FightDefeat"); i++)
        {
            Wait(0.5f);
        }
        bool won = Visible("FightVictory");
        Click(won ? "FightVictoryButton" : "FightDefeatButton");
        return won;
    }

    internal static int Count(string item)
    {
        // Find returns the first entry with that name, and a missing item counts as 0.
        ItemInfo info = Person.GetInstance().storageList.Find(i => i.item.itemName == item);
        return info == null ? 0 : info.num;
    }

    [Fact]
    public void SectTabCountsDownAndPromotesAtZhuJi()
    {
        // fieldIndex 12 is expected to trigger the ZhuJi promotion. LevelUpEvent is reset so that
        // no promotion counts as already given.
        Person p = EnterSect(2, 21);
        p.fieldIndex = 12;
        EventData.GetInstance().LevelUpEvent = new bool[3];
        int pills = Count("筑基丹");
        Click("Canvas/BottomMenu/Tabs/Sect");
        // CountTime1 counts days: the task test later takes it from 10 to 5 with a five-day task.
        Assert.Equal("10", Text("CountTime1"));
        Assert.Equal("198", Text("CountTime2"));
        Assert.False(Visible("NotInSectWarning"));
        Assert.Contains("晋阶筑基", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Assert.Contains("内门弟子", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Assert.Equal("筑基丹", Text("RewardItems/Item1/Name"));
        Assert.Equal("5", Text("RewardItems/Item1/Num"));
        // The hidden Item3 shows this reward has fewer than three rows.
        Assert.False(Visible("LevelUpRewardPanel/bg/RewardItems/Item3"));
        // Accepting the reward raises roleRank to 2 and adds the five pills shown on the panel.
        Click("LevelUpRewardPanel/bg/Answer");
        Assert.False(Visible("LevelUpRewardPanel"));
        Assert.Equal(2, p.roleRank);
        Assert.Equal(pills + 5, Count("筑基丹"));
        Click("Buildings/YuPai");
        Assert.Equal("韩立", Text("YuPaiName"));
        Assert.Equal("内门弟子", Text("YuPaiRole"));
        Assert.Equal(p.gongxianPoints.ToString(), Text("YuPaiPoints"));
        // A second click on the token hides its detail again.
        Click("Buildings/YuPai");
        Assert.False(Visible("YuPaiDetail"));
        Click("Buildings/NeiMenDiZi");
        Assert.True(Visible("Panel_NeiMenDiZi"));
    }

    [Fact]
    public void PromotionsChainAndAwayOrLowRankIsRefused()
    {
        Person p = EnterSect(2, 21);
        // fieldIndex 20 is past three promotions, so each Answer shows the next one (ZhuJi, then
        // JieDan, then YuanYing) until roleRank reaches 4.
        p.fieldIndex = 20;
        EventData.GetInstance().LevelUpEvent = new bool[3];
        Click("Canvas/BottomMenu/Tabs/Sect");
        Assert.Contains("晋阶筑基", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Click("LevelUpRewardPanel/bg/Answer");
        Assert.Contains("晋阶结丹", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Assert.Contains("核心弟子", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Click("LevelUpRewardPanel/bg/Answer");
        Assert.Contains("晋阶元婴", Text("LevelUpRewardPanel/bg/Conversation/Text"));
        Click("LevelUpRewardPanel/bg/Answer");
        Assert.False(Visible("LevelUpRewardPanel"));
        Assert.Equal(4, p.roleRank);

        // At rank 1 the inner hall shows NotOpenYetPanel. Travelling to DingAnCheng then leaves
        // the sect, so the tab shows NotInSectWarning.
        p.roleRank = 1;
        Click("Buildings/NeiMenDiZi");
        Assert.True(Visible("panelSect/NotOpenYetPanel"));
        Assert.False(Visible("Panel_NeiMenDiZi"));
        Click("Canvas/BottomMenu/Tabs/World");
        Click("DingAnChengEntry");
        Toggle("DingAnChengEntry/ConfirmEntry/dialog/ConfirmToggle");
        Click("Canvas/BottomMenu/Tabs/Sect");
        Assert.True(Visible("NotInSectWarning"));
    }

    [Fact]
    public void SectTaskGivesPointsAndPassesDays()
    {
        Person p = EnterSect(2, 21);
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/BuGaoGuangChang");
        // Row info lists the task name, duration in days, points and success chance, separated by
        // spaces.
        Assert.Equal("灵药田日常杂事项    0.25天   1    100%", Text("Row1/Info"));
        Assert.Equal("等级要求：核心弟子", Text("Row14/Level"));
        long time = p.currentTime;
        int points = p.gongxianPoints;
        Click("Row3/Attend");
        Assert.Equal("确认进行看守宗门各处禁地吗？\n耗时：5天\n预计可得贡献点：20\n预计任务完成概率：100%", Text("ConfirmInfo"));
        Click("ConfirmButton");
        Assert.Contains("任务完成成功", Text("ResultInfo"));
        Assert.Equal(points + 20, p.gongxianPoints);
        // Row3 takes 5 days for 20 points. Time advances 5 * 96 ticks, so a day is 96 ticks, and
        // CountTime1 drops from 10 to 5.
        Assert.Equal(time + 5 * 96, p.currentTime);
        Assert.Equal("5", Text("CountTime1"));
    }

    [Fact]
    public void TaskNeedsRankAndChancyTasksCanFail()
    {
        Person p = EnterSect(2, 21);
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/BuGaoGuangChang");
        Click("Row9/Attend");
        // Row9 needs a higher rank than 1, so LevelNotEnough opens instead of the confirm dialog.
        Assert.True(Visible("LevelNotEnough"));
        Click("LevelNotEnough/Close");
        int points = p.gongxianPoints;
        long time = p.currentTime;
        Click("Row7/Attend");
        // Seeding Unity's Random before the confirm makes the chance roll repeatable: for Row7,
        // seed 0 fails and seed 1 succeeds. A failed task still takes its 10 days and gives no
        // points; a success gives 100.
        Random.InitState(0);
        Click("ConfirmButton");
        Assert.Contains("任务完成失败", Text("ResultInfo"));
        Assert.Equal(points, p.gongxianPoints);
        Assert.Equal(time + 10 * 96, p.currentTime);
        Click("Result/Close");
        Click("Row7/Attend");
        Random.InitState(1);
        Click("ConfirmButton");
        Assert.Contains("任务完成成功", Text("ResultInfo"));
        Assert.Equal(points + 100, p.gongxianPoints);
    }

    [Fact]
    public void WaiMenCompetitionWonToTheEndGivesFirstPrize()
    {
        Person p = EnterSect(3, 1);
        // This flag is cleared so the test can see the win set it.
        MemoryData.GetInstance().haveBeenWaiMenNo1 = false;
        int pills = Count("筑基丹");
        int points = p.gongxianPoints;
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/BuGaoGuangChang");
        Click("AttendCompetition1");
        Click("ChooseWay/WaiMen");
        long time = p.currentTime;
        Click("ChouQian/DrawButton");
        // Drawing lots takes one day, which is 96 ticks.
        Assert.Equal(time + 96, p.currentTime);
        // The player's group is the single character at index 5 of the draw text.
        string group = Text("DivideGroupText").Substring(5, 1);
        for (int i = 1; i <= 24; i++)
        {
            bool mine = Text("Groups/Group" + i + "/Text") == group + "组";
            // Of the 24 group labels, exactly those equal to the player's group are highlighted,
            // which shows as a red channel above 0.8.
            Assert.Equal(mine, Player.Find("Groups/Group" + i).GetComponent<Image>().color.r > 0.8f);
        }
        Click("DivideGroupResult/FightButton");
        for (int i = 1; i <= 7; i++)
        {
            Click("FightInGroup/FightButton");
            Assert.True(FinishFight());
            // WinTimes counts the group wins 1 through 7, after which the player heads the ranking
            // table.
            Assert.Equal(i.ToString(), Text("FightInGroup/WinTimes"));
        }
        Assert.Equal("韩立", Text("RankingTable/Row1/Name"));
        Click("NextStageButton");
        Click("Finals32/FightButton");
        Assert.True(FinishFight());
        Click("Finals32/FightButton");
        Assert.True(FinishFight());
        // This third Finals32 click moves on to the finals without a fight, so FinishFight is not
        // called after it.
        Click("Finals32/FightButton");
        Click("Finals/FightButton");
        Assert.True(FinishFight());
        Click("Finals/FightButton");
        // Each finals opponent is the name in the player's bracket slot, first Players4/Player2
        // and then Players2/Player2.
        Assert.Equal(Text("Finals/Players4/Player2"), Text("EnemyInfo/EnemyName"));
        Assert.True(FinishFight());
        Click("Finals/FightButton");
        Assert.Equal(Text("Finals/Players2/Player2"), Text("EnemyInfo/EnemyName"));
        Assert.True(FinishFight());
        // Stopping after the final wins first prize: 3 pills and 8000 points, and
        // haveBeenWaiMenNo1 is set.
        Click("StopAndGetReward2");
        Assert.Equal("恭喜，本次宗门外门大比你获得了第一名！", Text("GetRewardPanel/WhichRankingText"));
        Assert.Equal(pills + 3, Count("筑基丹"));
        Assert.Equal(points + 8000, p.gongxianPoints);
        Assert.True(MemoryData.GetInstance().haveBeenWaiMenNo1);
        Click("GetRewardPanel/GetRewardButton");
        Click("GetRewardPanel/ConfirmReward/OK");
        Assert.False(Visible("CompetitionPanel"));
    }

    [Fact]
    public void CompetitionChecksDateAndRankAndGroupLosersLeave()
    {
        Person p = EnterSect(3, 2, 2);
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/BuGaoGuangChang");
        // On March 2 registration is closed. Moving back 96 ticks, one day, to March 1 opens it.
        Assert.False(Player.Find("AttendCompetition1").GetComponent<Button>().interactable);
        Click("bg/Close");
        p.currentTime -= 96;
        Click("Buildings/BuGaoGuangChang");
        Click("AttendCompetition1");
        Click("ChooseWay/WaiMen");
        Assert.Equal("你不是外门弟子\n无法参加!", Text("LevelNotMatch/Info"));
        Click("LevelNotMatch/Close");
        Click("ChooseWay/NeiMen");
        Click("ChouQian/DrawButton");
        Click("DivideGroupResult/FightButton");
        // With fieldCurrent at 0 every group fight is lost. StopStageButton stays hidden while
        // group fights are played, and a 0/7 record leaves the player in Row8 with no
        // NextStageButton.
        p.fieldCurrent = 0;
        for (int i = 1; i <= 7; i++)
        {
            Click("FightInGroup/FightButton");
            Assert.False(Visible("StopStageButton"));
            Assert.False(FinishFight());
        }
        Assert.Equal("韩立", Text("RankingTable/Row8/Name"));
        Assert.Equal("0/7", Text("RankingTable/Row8/Record"));
        Assert.False(Visible("NextStageButton"));
        Click("StopStageButton");
        Assert.False(Visible("CompetitionPanel"));
    }
}
