/*
 * Tests for the achievement and past-life memory panels behind the expanded tab. Each test starts
 * a new game, writes values straight into the MemoryData singleton, opens a panel and reads labels
 * and visibility back. The achievement test then closes the panel, changes the data and reopens
 * it, so a panel that kept its first rendering would fail. The memory test checks one toggle per
 * stored life, that the toggle for the current rank starts selected, and that copying follows
 * whichever toggle is on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// 扩展界面：成就与前世记忆
public class RecordsTests : Game
{
    /// <summary>
    /// Only the first count entries are set, so Done(8, 6) gives six true followed by two false; a
    /// count above length throws.
    /// </summary>
    private static bool[] Done(int length, int count)
    {
        bool[] arr = new bool[length];
        for (int i = 0; i < count; i++)
        {
            arr[i] = true;
        }
        return arr;
    }

    private static string Achievement(int n)
    {
        return "GeneralContent/background/Achievement" + n;
    }

    /// <summary>
    /// An achievement counts as reached when its NotPanel overlay is hidden.
    /// </summary>
    private static bool Reached(int n)
    {
        return !Visible(Achievement(n) + "/NotPanel");
    }

    /// <summary>
    /// The achievement button is inside the expanded tab, so Expand has to be clicked first.
    /// </summary>
    private static void OpenAchievements()
    {
        Click("Tabs/Expand");
        Click("AchievementButton");
    }

    [Fact]
    public void AchievementsShowProgressAndReachedMarksFromMemoryData()
    {
        NewGame();
        MemoryData md = MemoryData.GetInstance();
        md.LianQiEventBool = Done(8, 6);
        md.ZhuJiEventBool = Done(4, 2);
        md.JieDanEventBool = Done(5, 3);
        md.YuanYingEventBool = Done(2, 2);
        md.HuaShenEventBool = Done(4, 1);
        md.highestField = 16;
        md.ifYuanRuoChuJian = true;
        md.ifChuShengNiuDu = false;
        md.haveBeenWaiMenNo1 = true;
        md.haveBeenNeiMenNo1 = false;
        md.ifTianXuanZhiRen = false;
        md.ifBuBuWeiYing = false;
        md.maxContinueTuPoFailTimes = 10;

        OpenAchievements();

        // The total in each label is set by the panel, not by the array length: LianQi holds eight
        // flags with six set, and the label is expected to read 6/6.
        Assert.Equal("进度    6/6", Text(Achievement(1) + "/Schedule"));
        Assert.Equal("进度    2/4", Text(Achievement(2) + "/Schedule"));
        Assert.Equal("进度    3/5", Text(Achievement(3) + "/Schedule"));
        Assert.Equal("进度    2/3", Text(Achievement(5) + "/Schedule"));
        Assert.Equal("进度    1/4", Text(Achievement(7) + "/Schedule"));
        // These are the expected states of achievements 1 to 15 in order. Index i checks
        // Achievement(i + 1), and the failure message names that achievement.
        bool[] reached = { true, false, false, true, false, false, false, false, true, false, true, false, false, false, true };
        for (int i = 0; i < reached.Length; i++)
        {
            Assert.True(reached[i] == Reached(i + 1), "成就 " + (i + 1));
        }

        // 再次打开时按新的数据刷新：差一点的不算达成
        Click("AchievementPanel/Close");
        // The second data set moves values across thresholds. For example, LianQi drops to five of
        // six, so achievement 1 reads 5/6 and is no longer reached.
        md.LianQiEventBool = Done(8, 5);
        md.ZhuJiEventBool = Done(4, 4);
        md.JieDanEventBool = Done(5, 5);
        md.HuaShenEventBool = Done(4, 4);
        md.highestField = 24;
        md.ifYuanRuoChuJian = false;
        md.ifChuShengNiuDu = true;
        md.haveBeenWaiMenNo1 = false;
        md.haveBeenNeiMenNo1 = true;
        md.ifTianXuanZhiRen = true;
        md.ifBuBuWeiYing = true;
        md.maxContinueTuPoFailTimes = 9;
        // This relies on the expanded tab staying open after the panel closes, since Expand is not
        // clicked again.
        Click("AchievementButton");

        Assert.Equal("进度    5/6", Text(Achievement(1) + "/Schedule"));
        bool[] now = { false, true, true, true, false, true, true, true, false, true, false, true, true, true, false };
        for (int i = 0; i < now.Length; i++)
        {
            Assert.True(now[i] == Reached(i + 1), "成就 " + (i + 1));
        }
    }

    [Fact]
    public void EachPastLifeHasAToggleAndItsMemoryCanBeCopied()
    {
        NewGame();
        MemoryData md = MemoryData.GetInstance();
        // Three lives with rank 2 make the third entry the current life.
        md.memoryList = new List<string> { "第一世：韩立止步筑基。", "第二世：厉飞雨寿元耗尽。", "第三世：南宫婉初入宗门。" };
        md.rank = 2;

        Click("Tabs/Expand");
        Click("MemoryButton");

        Assert.True(Visible("Life3"));
        Assert.False(Visible("Life4"));
        Assert.True(Player.Find("Life3").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.Equal("第三世：南宫婉初入宗门。", Text("MemoryText"));
        Toggle("Life1");
        Assert.Equal("第一世：韩立止步筑基。", Text("MemoryText"));
        // Copy puts the selected life's text into GUIUtility.systemCopyBuffer, which here is the
        // first life after the toggle.
        Click("CopyButton");
        Assert.Equal("第一世：韩立止步筑基。", GUIUtility.systemCopyBuffer);
        Toggle("Life2");
        Assert.Equal("第二世：厉飞雨寿元耗尽。", Text("MemoryText"));

        // 新的一世加入后，再打开时多一个开关并选中它
        Click("MemoryPanel/Close");
        // The next line writes memoryList[md.rank] and Life4 is then expected, so the test relies
        // on BeginNextMemory adding a fourth entry and pointing rank at it.
        md.BeginNextMemory();
        md.memoryList[md.rank] = "第四世。";
        Click("MemoryButton");
        Assert.True(Visible("Life4"));
        Assert.Equal("第四世。", Text("MemoryText"));
    }
}
