/*
 * Checks three outdoor features through the Game base's UI helpers: a secret realm gated by year
 * and by Person.fieldIndex, a wandering monster that drifts around the map and can be fought, and
 * a tower whose floors raise pressure against the body stat. Each test starts from NewGame and
 * sometimes writes Person or EventData fields directly to set up its case.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 秘境、游荡的妖兽、九重天
public class WildTests : Game
{
    /// <summary>
    /// Path of the secret realm's panel; the child names OpenTime, EntryButton and RefreshButton
    /// are appended to it.
    /// </summary>
    private const string XueSe = "FirstOutside/event/MiJing0003755005013/";

    /// <summary>
    /// Opens the place's travel dialog and flips its confirm toggle to travel there.
    /// </summary>
    private static void Go(string place)
    {
        Click(place + "Entry");
        Player.Toggle(place + "Entry/ConfirmEntry/dialog/ConfirmToggle");
    }

    private static bool CanEnter()
    {
        return Player.Find(XueSe + "EntryButton").GetComponent<Button>().interactable;
    }

    [Fact]
    public void SecretRealmOpensInItsYearAndIsEnteredOnce()
    {
        NewGame();
        Go("XuanYinShanMai");
        Click("FirstOutsideEntry");
        Assert.Equal("3755年", Text(XueSe + "OpenTime"));
        Assert.True(CanEnter());

        // Entering stores the year in MiJingTimes, logs a memory line, and moves the shown opening
        // to 3760 at once, so the button turns off while the event is still running.
        Click(XueSe + "EntryButton");
        Assert.StartsWith("血色禁地之门缓缓开启", Text("EventPanel/bg/question"));
        Assert.Equal(3755, EventData.GetInstance().MiJingTimes[0]);
        MemoryData memory = MemoryData.GetInstance();
        Assert.EndsWith("进入血色禁地历练\n\r", memory.memoryList[memory.rank]);
        Assert.Equal("3760年", Text(XueSe + "OpenTime"));
        Assert.False(CanEnter());
        Click("Answer1");
        Click("Answer1");
        Click("RewardPanelButton");
        // A refresh after the event has ended must still leave entry shut.
        Click(XueSe + "RefreshButton");
        Assert.False(CanEnter());
    }

    [Fact]
    public void SecretRealmIsShutOutsideItsYearOrRealmRange()
    {
        NewGame();
        Go("XuanYinShanMai");
        // In the open year, fieldIndex 12 alone keeps entry shut.
        Person.GetInstance().fieldIndex = 12;
        Click("FirstOutsideEntry");
        Assert.Equal("3755年", Text(XueSe + "OpenTime"));
        Assert.False(CanEnter());

        Person.GetInstance().fieldIndex = 11;
        // One step of 34560 moves the label to 3760 with entry still shut; four more steps bring
        // the clock into that year and enable the button.
        Person.GetInstance().currentTime += 34560;
        Click(XueSe + "RefreshButton");
        Assert.Equal("3760年", Text(XueSe + "OpenTime"));
        Assert.False(CanEnter());

        Person.GetInstance().currentTime += 4 * 34560;
        Click(XueSe + "RefreshButton");
        Assert.Equal("3760年", Text(XueSe + "OpenTime"));
        Assert.True(CanEnter());
    }

    [Fact]
    public void WanderingMonsterMovesShowsItsFightButtonAndFightsToTheDeath()
    {
        NewGame();
        // Marking this event done stops the first search from opening its panel, so the searches
        // can reveal the monster instead.
        EventData.GetInstance().eventList[2].hasDone = true;
        Go("XuanYinShanMai");
        Click("FirstOutsideEntry");
        const string wolf = "FirstOutside/event/HideEvent/YaoShou0";
        for (int i = 0; i < 2 && !Visible(wolf); i++)
        {
            Click("FindEventButton");
        }
        Transform t = Player.Find(wolf).transform;
        Vector3 found = t.localPosition;
        Assert.InRange(found.x, -400f, 400f);
        Assert.InRange(found.y, -400f, 400f);
        // The monster moves on its own while time runs, so one second later its position must
        // differ.
        Wait(1);
        Assert.NotEqual(found, t.localPosition);

        // Each click on the monster flips its fight button; the third click shows it again before
        // the fight starts.
        Click(wolf);
        Assert.True(Visible(wolf + "/FightButton"));
        Click(wolf);
        Assert.False(Visible(wolf + "/FightButton"));
        Click(wolf);
        Click(wolf + "/FightButton");

        Assert.True(Visible("Canvas/FightPanel"));
        Assert.NotNull(FightController.instance);
        Assert.Equal("生死斗", Text("FightOrQieCuoText"));
    }

    [Fact]
    public void WanderingMonsterTurnsBackAtTheEdge()
    {
        NewGame();
        EventData.GetInstance().eventList[2].hasDone = true;
        Go("XuanYinShanMai");
        Click("FirstOutsideEntry");
        Click("FindEventButton");
        Click("FindEventButton");
        Transform t = Player.Find("FirstOutside/event/HideEvent/YaoShou0").transform;

        // The monster is placed outside the ±400 box it was found in; within 0.2 seconds it must
        // head back inward on both axes.
        t.localPosition = new Vector3(450, -450, 0);
        Wait(0.2f);
        Assert.True(t.localPosition.x < 450);
        Assert.True(t.localPosition.y > -450);
    }

    /// <summary>
    /// Sets the body stat, climbs one map level, travels to PanLongCheng and opens its tower.
    /// </summary>
    private static void OpenJiuChongTian(int tipo)
    {
        NewGame();
        Person.GetInstance().tipo = tipo;
        Click("HigherMapButton");
        Go("PanLongCheng");
        Click("PanLongCheng/event/JiuChongTian");
    }

    [Fact]
    public void JiuChongTianClimbsUntilThePressureReachesTheBodysLimit()
    {
        // With tipo 2,000,000 the load goes from 1% to 24% after two climbs, and the third climb
        // hits 100% on the fourth floor, which disables further climbing.
        OpenJiuChongTian(2000000);
        Assert.Equal("一重天", Text("JiuChongTianPanel/Title"));
        Assert.Equal("空间之力        3万体魄当量", Text("JiuChongTianPanel/Pressure"));
        Assert.Equal("体魄承受度      1%", Text("JiuChongTianPanel/Suffer"));

        Click("JiuChongTianPanel/UpButton");
        Click("JiuChongTianPanel/UpButton");
        Assert.Equal("体魄承受度      24%", Text("JiuChongTianPanel/Suffer"));
        Click("JiuChongTianPanel/UpButton");
        Assert.Equal("四重天", Text("JiuChongTianPanel/Title"));
        Assert.Equal("体魄承受度      100%    (已达极限)", Text("JiuChongTianPanel/Suffer"));
        Assert.False(Player.Find("JiuChongTianPanel/UpButton").GetComponent<Button>().interactable);

        // 离开再来，从一重天重新开始
        Click("JiuChongTianPanel/CloseButton");
        Click("PanLongCheng/event/JiuChongTian");
        Assert.Equal("一重天", Text("JiuChongTianPanel/Title"));
    }

    [Fact]
    public void JiuChongTianStopsAtTheNinthFloor()
    {
        // Ten clicks exceed the eight needed from floor one to floor nine, so the extra clicks
        // show the cap while the load is only 6%.
        OpenJiuChongTian(1000000000);
        for (int i = 0; i < 10; i++)
        {
            Click("JiuChongTianPanel/UpButton");
        }
        Assert.Equal("九重天", Text("JiuChongTianPanel/Title"));
        Assert.Equal("体魄承受度      6%", Text("JiuChongTianPanel/Suffer"));
    }
}
