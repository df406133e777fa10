/*
 * Tests for four sect buildings: the martial-skill pavilion, the merit hall, the puppet pavilion
 * and the disciple halls. Each test enters the sect through SectTests.EnterSect, clicks through a
 * panel and checks contribution points, storage counts and flags. The static import of SectTests
 * supplies FinishFight, which plays a fight out by waiting for its result panel, and Count, which
 * reads storage by item name. Purchases are checked both on the panel's points label and in
 * Person.gongxianPoints.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SectTests;

// 宗门各殿：武技阁、功德殿、傀儡阁、弟子
public class SectHallTests : Game
{
    private const string WuJiDetail = "Panel_WuJiGe/DescriptionPanel/Description/";

    /// <summary>
    /// This sets a fixed date (month 2, day 21) and the given points, then opens the sect tab so
    /// callers start in front of the buildings. The call is qualified because name lookup finds
    /// this one-argument EnterSect before the imported one.
    /// </summary>
    private static Person EnterSect(int points)
    {
        Person p = SectTests.EnterSect(2, 21);
        p.gongxianPoints = points;
        Click("Canvas/BottomMenu/Tabs/Sect");
        return p;
    }

    /// <summary>
    /// This reads whether a button or toggle accepts input. It is used for locked floors and for
    /// buy buttons that are already owned.
    /// </summary>
    private static bool Answers(string path)
    {
        return Player.Find(path).GetComponent<Selectable>().interactable;
    }

    // 武技阁当前列出的：名字与兑换按钮上的字
    private static string Offers()
    {
        // Each slot adds "name buttonText;" in hierarchy order, for example "疾风剑法 已有;流云掌 兑换;".
        string offers = "";
        foreach (WuJiBuySlot slot in Player.Find("WuJiItems").GetComponentsInChildren<WuJiBuySlot>())
        {
            offers += slot.wujiName.text + " " + slot.BuyButtonText.text + ";";
        }
        return offers;
    }

    [Fact]
    public void WuJiGeOpensFloorsByRankAndSellsForPoints()
    {
        // 新游戏：50 贡献点，已有疾风剑法、金刚拳、长春功、九阳神功
        NewGame();
        Person p = Person.GetInstance();
        // variety and rareLevel are static, so they are reset to the first category and level
        // before the pavilion opens.
        PanelWuJiGe.variety = PanelWuJiGe.rareLevel = 0;
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/WuJiGe");
        Assert.True(Answers("Floor1"));
        Assert.False(Answers("Floor2"));
        Click("Floor1");
        Assert.Equal("疾风剑法 已有;流云掌 兑换;", Offers());
        // The first offer is already owned, so its buy button does not accept input.
        Assert.False(Answers("WuJiBuySlot(Clone)/BuyButton"));
        // "#2" picks the second match. With 50 points at the start and 20 left afterwards, this
        // skill costs 30.
        Player.Toggle("WuJiBuySlot(Clone)/BuyButton#2");
        Assert.Equal("疾风剑法 已有;流云掌 已有;", Offers());
        Assert.Equal("20", Text("Panel_WuJiGe/bg/leftGongXianPoints"));
        Assert.Equal(1, Count("流云掌"));
        Click("WuJiBuySlot(Clone)/DetailButton#2");
        Assert.True(Visible(WuJiDetail + "AttributesWuJi"));
        Assert.Equal("共五层", Text("TotalLevelNum"));
        // The detail view for a five-level skill has no Level6 row.
        Assert.Equal("90", Text("AllLevelsWuJi/Power1"));
        Assert.False(Visible(WuJiDetail + "AttributesWuJi/AllLevelsWuJi/Level6"));
        Click("Panel_WuJiGe/DescriptionPanel/Close");
        Toggle("ChooseVariety/GongFa");
        Assert.Equal("长春功 已有;青元诀 兑换;", Offers());
        // This entry costs more than the 20 points left, so the refusal panel shows and neither
        // storage nor points change.
        Player.Toggle("WuJiBuySlot(Clone)/BuyButton#2");
        Assert.True(Visible("Panel_WuJiGe/NotEnoughToBuyPanel"));
        Assert.Equal(0, Count("青元诀"));
        Assert.Equal(20, p.gongxianPoints);
        Click("Panel_WuJiGe/NotEnoughToBuyPanel/Close");

        Click("Panel_WuJiGe/bg/Close");
        // Floor2 opens only after roleRank is raised to 2.
        p.roleRank = 2;
        Click("Buildings/WuJiGe");
        Click("Floor2");
        Assert.Equal("地阶中级", Text("ChooseRareLevel/Middle/Label"));
        Assert.Equal("九阳神功 已有;", Offers());
        Click("WuJiBuySlot(Clone)/DetailButton");
        Assert.True(Visible(WuJiDetail + "AttributesGongFa"));
        Assert.Equal("共八层", Text("TotalLevelNumGongFa"));
    }

    [Fact]
    public void GongDeDianBuysEachListIntoStorage()
    {
        // Starting from 40 points, the first pill costs 10 (40 to 30) and Row4 is refused at 30.
        // The talisman later costs 20, which takes the total from 30 to 10.
        Person p = EnterSect(40);
        int pills = Count("聚气丹");
        int talismans = Count("疾风符");
        Click("Buildings/GongDeDian");
        Player.Toggle("DanYaoPanel/Row1/Buy");
        Assert.Equal(pills + 1, Count("聚气丹"));
        Assert.Equal("30", Text("Panel_GongDeDian/bg/leftGongXianPoints"));
        Player.Toggle("DanYaoPanel/Row4/Buy");
        Assert.True(Visible("Panel_GongDeDian/NotEnoughToBuyPanel"));
        Assert.Equal(30, p.gongxianPoints);
        Click("Panel_GongDeDian/NotEnoughToBuyPanel/Close");
        Click("DanYaoPanel/Row2/Detail");
        Assert.Equal("回灵丹", Text("Panel_GongDeDian/DescriptionPanel/Description/itemName"));
        Assert.Equal("恢复丹药", Text("Panel_GongDeDian/DescriptionPanel/Description/SecondVariety"));
        // The weapon-kind row is hidden for pills and shown for weapons, as the WuQi detail below
        // checks.
        Assert.False(Visible("Panel_GongDeDian/DescriptionPanel/Description/WuQiVarietyText"));
        Click("Panel_GongDeDian/DescriptionPanel/Close");
        Toggle("Tabs/WuQi");
        Click("WuQiPanel/Row1/Detail");
        Assert.Equal("剑", Text("Panel_GongDeDian/DescriptionPanel/Description/WuQiVarietyText/Image/WuQiVariety"));
        Click("Panel_GongDeDian/DescriptionPanel/Close");
        Toggle("Tabs/FuLu");
        Player.Toggle("FuLuPanel/Row1/Buy");
        Assert.Equal(talismans + 1, Count("疾风符"));
        Assert.Equal(10, p.gongxianPoints);
    }

    [Fact]
    public void KuiLeiGeMarksTheFirstAwardAfterARewardedWin()
    {
        EnterSect(0);
        Enemy puppet = EnemyData.GetInstance().KuiLeiArr[1];
        // Setting rewardTimes to 1 on every puppet leaves each with one first award. After a win
        // the challenged puppet drops to 0.
        foreach (Enemy e in EnemyData.GetInstance().KuiLeiArr)
        {
            e.rewardTimes = 1;
        }
        int pills = Count("聚气丹");
        Click("Buildings/KuiLeiGe");
        Player.Toggle("Row2/Challenge");
        Assert.Equal("傀儡二号", Text("EnemyInfo/EnemyName"));
        Assert.True(FinishFight());
        Assert.True(Visible("Row2/firstAward/IfGoten"));
        Assert.False(Visible("Row1/firstAward/IfGoten"));
        // The first win adds four pills. The rematch adds none because rewardTimes is now 0, but
        // the award mark stays.
        Assert.Equal(pills + 4, Count("聚气丹"));
        Assert.Equal(0, puppet.rewardTimes);
        Player.Toggle("Row2/Challenge");
        Assert.True(FinishFight());
        Assert.Equal(pills + 4, Count("聚气丹"));
        Assert.True(Visible("Row2/firstAward/IfGoten"));

        // 继续游戏后一打开就标着
        Click("SettingButton");
        Click("settingPanel/Quit");
        // Quitting and then continuing from scene 1 reloads the save, so the mark still showing
        // means the award state was stored and restored.
        Engine.LoadScene(1);
        Wait(0.1f);
        Click("ContinueGameButton");
        Wait(0.1f);
        Click("Canvas/BottomMenu/Tabs/Sect");
        Click("Buildings/KuiLeiGe");
        Assert.True(Visible("Row2/firstAward/IfGoten"));
        Assert.False(Visible("Row1/firstAward/IfGoten"));
    }

    [Fact]
    public void DisciplesSparAndJiMingOpensEvents()
    {
        Person p = EnterSect(0);
        EnemyData enemies = EnemyData.GetInstance();
        Click("Buildings/WaiMenDiZi");
        // Disciple labels follow the JingYing arrays in order, so DiZi3 shows index 2 and NeiMen
        // DiZi2 shows index 1.
        Assert.Equal(enemies.WaiMenDiZiJingYingArr[0].enemyName, Text("WaiMenDiZis/DiZi1/Label"));
        Player.Toggle("WaiMenDiZis/DiZi3");
        Assert.Equal(enemies.WaiMenDiZiJingYingArr[2].enemyName, Text("Panel_WaiMenDiZi/DiZiDetailPanel/DiZiname"));
        Click("Panel_WaiMenDiZi/DiZiDetailPanel/QieCuoButton");
        Assert.Equal(enemies.WaiMenDiZiJingYingArr[2].enemyName, Text("EnemyInfo/EnemyName"));
        // Sparring goes through the same fight flow as other fights; only the FightOrQieCuoText
        // label differs.
        Assert.Equal("切磋", Text("FightOrQieCuoText"));
        Assert.True(FinishFight());
        Click("Panel_WaiMenDiZi/bg/Close");
        // The inner-disciple hall needs roleRank 2.
        p.roleRank = 2;
        Click("Buildings/NeiMenDiZi");
        Assert.Equal(enemies.NeiMenDiZiJingYingArr[0].enemyName, Text("NeiMenDiZis/DiZi1/Label"));
        Player.Toggle("NeiMenDiZis/DiZi2");
        Assert.Equal(enemies.NeiMenDiZiJingYingArr[1].enemyName, Text("Panel_NeiMenDiZi/DiZiDetailPanel/DiZiname"));
        Click("Panel_NeiMenDiZi/bg/Close");

        Click("Buildings/JiMingDiZi");
        // This click marks eventList[4] done and opens the event panel. eventList[5] is marked
        // only after the three answers and the JiaoMieLangQun choice.
        Click("CaiJiLingCao");
        Assert.True(Visible("Canvas/EventPanel"));
        Assert.True(EventData.GetInstance().eventList[4].hasDone);
        Assert.False(EventData.GetInstance().eventList[5].hasDone);
        Click("Answer1");
        Click("Answer2");
        Click("Answer1");
        Click("JiaoMieLangQun");
        Assert.True(EventData.GetInstance().eventList[5].hasDone);
    }
}
