/*
 * Plays fights end to end from the UI, against the mountain's first beast, the puppet hall, outer
 * disciples and the sect competition. FindWolf walks into the first outer area and searches until
 * the beast appears, answering any rescue event on the way. FightWolf then starts a fight from
 * that beast's panel and can be called again after a fight ends without searching. Fighter sets
 * spirit and physique on the Person singleton so the shield and per-breath damage are known in
 * advance. A wait slightly over one second lets one breath resolve.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 战斗：从妖兽、傀儡阁、外门弟子、宗门大比开战，一息一息地交手
public class FightTests : Game
{
    // 护盾 = 灵气 × 5%，每息普通攻击 = 灵气 × 0.5%，体魄 × 5
    private static Person Fighter(long field, int tipo)
    {
        Person person = Person.GetInstance();
        // With 100000 spirit and 1000 physique this gives a 5000 shield, a 500 normal attack and
        // 5000 physique. With 2000 spirit it gives a 100 shield and a 10 attack.
        person.fieldCurrent = field;
        person.tipo = tipo;
        return person;
    }

    private static int Count(string itemName)
    {
        // Returns 0 when no stack of that name is in storage.
        ItemInfo info = Person.GetInstance().storageList.Find(i => i.item.itemName == itemName);
        return info == null ? 0 : info.num;
    }

    private static string[] Slots(string grid)
    {
        // Only Text children named ItemName are kept, in the order GetComponentsInChildren returns
        // them, giving the item names of the grid's slots.
        return Player.Find(grid).GetComponentsInChildren<Text>().Where(t => t.name == "ItemName").Select(t => t.text).ToArray();
    }

    private static bool InUse()
    {
        // Reads the flag on the first artifact slot that marks it as taken into the fight.
        return Player.Find("QiJuGrid/ConsumeSlot(Clone)").transform.Find("ToFightFlag").gameObject.activeSelf;
    }

    // 玄阴山脉最外围，搜寻到黑风鬼狼（生死斗）
    private static void FindWolf()
    {
        Click("XuanYinShanMaiEntry");
        Toggle("XuanYinShanMaiEntry/ConfirmEntry/dialog/ConfirmToggle");
        Click("FirstOutsideEntry");
        // The outer area's confirm toggle may not be shown, so it is only toggled when visible.
        if (Visible("FirstOutsideEntry/ConfirmEntry/dialog/ConfirmToggle"))
        {
            Toggle("FirstOutsideEntry/ConfirmEntry/dialog/ConfirmToggle");
        }
        // At most eight searches are made, and the loop stops as soon as the beast is visible. If
        // eight searches find nothing, the click below is still attempted.
        for (int i = 0; i < 8 && !Visible("FirstOutside/event/HideEvent/YaoShou0"); i++)
        {
            Click("FindEventButton");
            if (Visible("EventPanel"))
            {
                // 山脉救人：绕道而行
                Click("Answer2");
                Click("Answer1");
            }
        }
        Click("FirstOutside/event/HideEvent/YaoShou0");
    }

    private static void FightWolf()
    {
        Click("YaoShou0/FightButton");
    }

    [Fact]
    public void MonsterFightIsToTheDeathAndWonBreathByBreath()
    {
        NewGame();
        Person person = Fighter(100000, 1000);
        long ganWu = person.wuxueGanWu;
        int cores = Count("一级妖兽内丹");
        FindWolf();
        long time = person.currentTime;
        Enemy wolf = EnemyData.GetInstance().YaoShouArr[0];
        // The header still reads 生死斗 with the flag set while the fight starts, so a beast fight is
        // to the death whatever the flag says.
        wolf.isQieCuo = true;
        FightWolf();
        wolf.isQieCuo = false;

        Assert.Equal("生死斗", Text("FightOrQieCuoText"));
        Assert.Equal("5000", Text("PersonInfo/HuDunLeft"));
        Assert.Equal("130", Text("EnemyInfo/EnemyHuDunLeft"));
        Assert.Equal("1000", Text("EnemyInfo/EnemyTiPoLeft"));
        // The player deals 500 from the normal attack plus 100 from the charged 疾风剑法. The wolf
        // deals 56 a breath, so the player's shield falls from 5000 to 4944.
        Assert.Equal("普通攻击   500\n疾风剑法      100\n", Text("personDamageExplain"));
        Assert.Equal("每息总伤害：56\n", Text("enemyDamageExplain"));
        Wait(1.1f);
        Assert.Equal("4944", Text("PersonInfo/HuDunLeft"));
        Assert.Equal("5000", Text("PersonInfo/TiPoLeft"));
        Assert.Equal("0", Text("EnemyInfo/EnemyHuDunLeft"));
        // After one breath the wolf's 130 shield is gone and its physique is down to 400, and the
        // next breath ends the fight.
        Assert.Equal("400", Text("EnemyInfo/EnemyTiPoLeft"));
        Assert.False(Visible("FightVictory"));

        Wait(1.1f);
        Assert.True(Visible("FightVictory"));
        Assert.Equal("一级妖兽内丹", Text("RewardItems/Item1/Name"));
        Assert.Equal("7", Text("RewardItems/Item1/Num"));
        Assert.Equal(cores + 7, Count("一级妖兽内丹"));
        Assert.Equal("10", Text("GetWuXueGanWu"));
        Assert.Equal(ganWu + 10, person.wuxueGanWu);
        Assert.Equal("0", Text("FightVictory/Panel/FightTimeText/FightHours"));
        Assert.Equal("3", Text("FightVictory/Panel/FightTimeText/FightMinutes"));
        // The fight took 3 units of game time. Time scale is 0 while the victory panel is open and
        // returns to 1 once it is dismissed.
        Assert.Equal(time + 3, person.currentTime);
        Assert.Equal(0f, Time.timeScale);

        Click("FightVictoryButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Visible("FightPanel"));

        // 上一场蓄满的武技不再出战：下一场不算它的伤害
        person.wujiInfoList[0].isToFight = false;
        FightWolf();
        Assert.Equal("普通攻击   500\n", Text("personDamageExplain"));
    }

    [Fact]
    public void DeathInALifeAndDeathFightEndsTheGame()
    {
        NewGame();
        Person person = Fighter(2000, 20);
        FindWolf();
        // The save folder exists once play has started and is deleted on death.
        string save = Path.Combine(saveDir, "game_SaveData");
        Assert.True(Directory.Exists(save));
        FightWolf();
        // Two breaths of 56 leave the 100 shield at 0 and physique at 44, and the third breath
        // kills the player.
        Wait(2.1f);
        Assert.Equal("0", Text("PersonInfo/HuDunLeft"));
        Assert.Equal("44", Text("PersonInfo/TiPoLeft"));
        Assert.False(Visible("GameOver"));

        Wait(1f);
        Assert.True(Visible("GameOver"));
        MemoryData memory = MemoryData.GetInstance();
        Assert.EndsWith("，与黑风鬼狼战斗，不敌，身陨魂灭。\n\r", memory.memoryList[memory.rank]);
        Assert.True(EnemyData.GetInstance().gameOver);
        Assert.False(Directory.Exists(save));
        Assert.Equal(0f, Time.timeScale);

        Click("GameOver/ReturnButton");
        Wait(0.1f);
        Assert.True(Visible("NewGame"));
        Assert.Equal(1f, Time.timeScale);

        // 下一世的记忆里仍有这一世的死因
        Click("NewGame");
        Wait(0.1f);
        // The singleton is fetched again after the new game, and the death entry sits at rank − 1,
        // one life back.
        memory = MemoryData.GetInstance();
        Assert.EndsWith("，与黑风鬼狼战斗，不敌，身陨魂灭。\n\r", memory.memoryList[memory.rank - 1]);
    }

    [Fact]
    public void SkillsStartOnlyWithEnoughSpiritAndStoppingGivesItBack()
    {
        NewGame();
        Person person = Fighter(2000, 1000);
        // Ten spirit sense is less than the 15 that 金刚拳 needs, so its first start is refused with
        // an alert and nothing is spent.
        person.shenshiLeft = 10;
        person.wujiInfoList.Add(new WuJiInfo { wuji = Items.Get("金刚拳").itsWuJi, isToFight = true });
        FindWolf();
        FightWolf();

        Assert.Equal("10", Text("SpiritLeft"));
        Assert.True(Visible("Image1/StopButton"));
        Assert.Equal(100f, Player.Find("Image1/Slider").GetComponent<Slider>().value);
        Assert.Equal("金刚拳", Text("Image2/Name"));
        Assert.Equal("15", Text("Image2/NeedSpiritText/NeedSpirit"));
        Assert.Equal("2s ", Text("Image2/Slider/Text"));
        Click("Image2/BeginButton");
        Assert.True(Visible("AlertPanel"));
        Assert.Equal("10", Text("SpiritLeft"));
        Assert.True(Visible("Image2/BeginButton"));
        Click("AlertPanel/CloseButton");

        // Stopping the charged first skill returns its 10 spirit sense (10 → 20), empties its
        // slider and drops its 100 damage.
        Click("Image1/StopButton");
        Assert.Equal("20", Text("SpiritLeft"));
        Assert.Equal("普通攻击   10\n", Text("personDamageExplain"));
        Assert.True(Visible("Image1/BeginButton"));
        Assert.Equal(0f, Player.Find("Image1/Slider").GetComponent<Slider>().value);

        Click("Image2/BeginButton");
        // Starting 金刚拳 now costs 15 (20 → 5), and its 2s charge is about half full after one
        // second.
        Assert.Equal("5", Text("SpiritLeft"));
        Assert.True(Visible("Image2/StopButton"));
        Wait(1f);
        Slider slider = Player.Find("Image2/Slider").GetComponent<Slider>();
        Assert.InRange(slider.value, 40f, 60f);
        Assert.Equal("普通攻击   10\n", Text("personDamageExplain"));
        Assert.Equal("120", Text("EnemyInfo/EnemyHuDunLeft"));
        Wait(1.1f);
        Assert.Equal(100f, slider.value);
        Assert.Equal("普通攻击   10\n金刚拳      80\n", Text("personDamageExplain"));
        Wait(1f);
        Assert.Equal("-80", Text("personDamageText/Skill2"));
        // Over breaths two and three, two normal attacks of 10 and one 金刚拳 hit of 80 take the
        // wolf's shield from 120 to 20.
        Assert.Equal("20", Text("EnemyInfo/EnemyHuDunLeft"));
    }

    [Fact]
    public void PillsRestoreTheShieldAndAWeaponBuffsUntilPutAway()
    {
        NewGame();
        Person person = Fighter(2000, 1000);
        person.shenshiLeft = 25;
        ItemController.AddItemToStorage(Items.Get("养魂丹"), 1, person.storageList);
        ItemController.AddItemToStorage(Items.Get("玄铁盾"), 1, person.storageList);
        FindWolf();
        FightWolf();

        // The added pill and shield appear last, after the pills and artifacts already held.
        Assert.Equal(new[] { "回灵丹", "疗伤丹", "养魂丹" }, Slots("YaoPinGrid"));
        Assert.Equal(new[] { "青锋剑", "疾风符", "玄铁盾" }, Slots("QiJuGrid"));
        Wait(1.1f);
        Assert.Equal("44", Text("PersonInfo/HuDunLeft"));
        // The first pill slot is 回灵丹. Its +300 brings the 44 shield back to 100 and leaves 2 pills
        // in storage.
        Click("YaoPinGrid/ConsumeSlot(Clone)");
        Assert.Equal("100", Text("PersonInfo/HuDunLeft"));
        Assert.Equal(2, Count("回灵丹"));
        Assert.Equal("2", Text("YaoPinGrid/ConsumeSlot(Clone)/ItemNum"));
        Assert.Equal("+300", Text("personRegenerationText/Text"));
        Assert.True(Visible("personRegenerationText/Text"));
        Wait(1f);
        // The regeneration label hides again after a second.
        Assert.False(Visible("personRegenerationText/Text"));

        Click("QiJuGrid/ConsumeSlot(Clone)");
        // Using 青锋剑 spends 20 spirit sense (25 → 5) and adds 10% damage, so the normal attack of
        // 10 hits for 11.
        Click("QiJuGrid/ConsumeSlot(Clone)/UseButton");
        Assert.True(InUse());
        Assert.Equal("5", Text("SpiritLeft"));
        Assert.Contains("青锋剑    伤害加成：10%", Text("personDamageExplain"));
        Wait(1f);
        Assert.Equal("-11", Text("personDamageText/Attack"));
        Assert.Equal("-130", Text("personDamageText/Skill1"));

        // "#3" selects the third slot. While the sword is in use, Text1 of the alert shows.
        Click("QiJuGrid/ConsumeSlot(Clone)#3");
        Click("QiJuGrid/ConsumeSlot(Clone)/UseButton");
        Assert.True(Visible("EquipmentAlertPanel/Text1"));
        Assert.False(Visible("EquipmentAlertPanel/Text2"));
        Click("EquipmentAlertPanel/CloseButton");

        Click("QiJuGrid/ConsumeSlot(Clone)");
        // Putting the weapon away returns its 20 spirit sense and removes its bonus from the
        // damage list.
        Click("QiJuGrid/ConsumeSlot(Clone)/CancelButton");
        Assert.False(InUse());
        Assert.Equal("25", Text("SpiritLeft"));
        Assert.Equal("普通攻击   10\n疾风剑法      100\n", Text("personDamageExplain"));

        Click("QiJuGrid/ConsumeSlot(Clone)#3");
        Click("QiJuGrid/ConsumeSlot(Clone)/UseButton");
        Assert.False(Visible("EquipmentAlertPanel/Text1"));
        // With the sword put away, the alert shows Text2 instead, and spirit sense is not spent.
        Assert.True(Visible("EquipmentAlertPanel/Text2"));
        Assert.Equal("25", Text("SpiritLeft"));
    }

    [Fact]
    public void FightSpeedStaysBetweenOneAndFourAndTheLockKeepsIt()
    {
        NewGame();
        Fighter(100000, 1000);
        FindWolf();
        FightWolf();
        // Four adds from 1 stop at 4 and four subs stop at 1, and time scale follows the shown
        // number.
        for (int i = 0; i < 4; i++)
        {
            Click("AddFightSpeed");
        }
        Assert.Equal("4", Text("FightSpeedNumText"));
        Assert.Equal(4f, Time.timeScale);
        for (int i = 0; i < 4; i++)
        {
            Click("SubstractFightSpeed");
        }
        Assert.Equal("1", Text("FightSpeedNumText"));
        Assert.Equal(1f, Time.timeScale);
        Click("AddFightSpeed");
        Click("AddFightSpeed");
        // With the lock on, a speed of 3 carries into the next fight, although the victory button
        // resets time scale to 1 between fights.
        Toggle("TimeLockToggle");
        Wait(1f);
        Click("FightVictoryButton");
        Assert.Equal(1f, Time.timeScale);

        FightWolf();
        Assert.Equal("3", Text("FightSpeedNumText"));
        Assert.Equal(3f, Time.timeScale);
        // With the lock off, the next fight starts back at speed 1.
        Toggle("TimeLockToggle", false);
        Wait(1f);
        Click("FightVictoryButton");
        FightWolf();
        Assert.Equal("1", Text("FightSpeedNumText"));
        Assert.Equal(1f, Time.timeScale);
    }

    // 傀儡阁的挑战开关：每次拨动都开战
    private static void Challenge(int row)
    {
        string path = "Row" + row + "/Challenge";
        // The toggle is set to the opposite of its current state, so every call is a change and
        // starts a fight.
        Toggle(path, !Player.Find(path).GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void PuppetsSparGivingTheirFirstAwardOnceAndADefeatSparesTheBody()
    {
        NewGame();
        Person person = Fighter(2000, 1000);
        // With rewardTimes at 1, only the first win pays 2 聚气丹 and 1 insight. The second win shows
        // no reward item and 0 insight.
        EnemyData.GetInstance().KuiLeiArr[0].rewardTimes = 1;
        long ganWu = person.wuxueGanWu;
        int pills = Count("聚气丹");
        Click("Tabs/Sect");
        Click("Buildings/KuiLeiGe");
        Challenge(1);
        Assert.Equal("切磋", Text("FightOrQieCuoText"));
        Assert.Equal("傀儡一号", Text("EnemyName"));
        Wait(1.1f);
        Assert.True(Visible("FightVictory"));
        Assert.Equal("聚气丹", Text("RewardItems/Item1/Name"));
        Assert.Equal(pills + 2, Count("聚气丹"));
        Assert.Equal("1", Text("GetWuXueGanWu"));
        Assert.Equal(ganWu + 1, person.wuxueGanWu);
        Assert.True(Visible("Row1/firstAward/IfGoten"));
        Click("FightVictoryButton");

        Challenge(1);
        Wait(1.1f);
        Assert.True(Visible("FightVictory"));
        Assert.False(Visible("FightVictory/Panel/RewardItems/Item1"));
        Assert.Equal("0", Text("GetWuXueGanWu"));
        Assert.Equal(pills + 2, Count("聚气丹"));
        Assert.Equal(ganWu + 1, person.wuxueGanWu);
        Click("FightVictoryButton");

        long time = person.currentTime;
        // The row 4 puppet beats the player in one breath. As a spar, it leaves physique at 5000,
        // yet it still costs 3 units of time and pauses time until dismissed.
        Challenge(4);
        Wait(1.1f);
        Assert.True(Visible("FightDefeat"));
        Assert.False(Visible("FightVictory"));
        Assert.Equal("5000", Text("PersonInfo/TiPoLeft"));
        Assert.Equal("3", Text("FightDefeat/Panel/FightTimeText/FightMinutes"));
        Assert.Equal(time + 3, person.currentTime);
        Assert.Equal(0f, Time.timeScale);
        Click("FightDefeatButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Visible("FightPanel"));
    }

    [Fact]
    public void DisciplesAndTheCompetitionOnlySpar()
    {
        NewGame();
        Person person = Fighter(100000, 1000);
        Click("Tabs/Sect");
        Click("Buildings/WaiMenDiZi");
        Toggle("WaiMenDiZis/DiZi1");
        string name = Text("DiZiDetailPanel/DiZiname");
        Click("DiZiDetailPanel/QieCuoButton");
        Assert.Equal("切磋", Text("FightOrQieCuoText"));
        Assert.Equal(name, Text("EnemyName"));
        Wait(1.1f);
        Click("FightVictoryButton");
        Click("Panel_WaiMenDiZi/DiZiDetailPanel/Close");
        Click("Panel_WaiMenDiZi/bg/Close");

        person.roleRank = 1;
        person.currentTime = TimeController.instance.GetTimeByYearMonthDay(3755, 3, 1);
        Click("Buildings/BuGaoGuangChang");
        Click("AttendCompetition1");
        Click("ChooseWay/WaiMen");
        Click("ChouQian/DrawButton");
        Click("DivideGroupResult/FightButton");
        string rival = Text("FightInGroup/EnemyNameText");
        Click("FightInGroup/FightButton");
        Assert.Equal("切磋", Text("FightOrQieCuoText"));
        // The rival named on the group screen must be the enemy fought, and the win is added to
        // the group tally.
        Assert.Equal("对手：" + Text("EnemyName"), rival);
        Wait(1.1f);
        Click("FightVictoryButton");
        Assert.Equal("1", Text("FightInGroup/WinTimes"));
    }

    // 第一个随机数小于 15（或不小于）的种子
    private static int Seed(bool low)
    {
        // Tries seeds from 0 upward and returns the first whose first Range(0, 100) roll is below
        // 15 when low is true, or 15 or more when low is false. The loop has no upper bound.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, 100) < 15 == low)
            {
                return seed;
            }
        }
    }

    [Fact]
    public void AFourthLevelCoreDropsOnlyOnALuckyWin()
    {
        NewGame();
        Fighter(100000, 1000);
        Enemy wolf = EnemyData.GetInstance().YaoShouArr[0];
        System.Collections.Generic.List<ItemInfo> rewards = wolf.rewardList;
        // The 4th-level core goes first in the reward list, so it fills Item1 and the usual core
        // fills Item2.
        wolf.rewardList = new System.Collections.Generic.List<ItemInfo> { new ItemInfo(Items.Get("四级妖兽内丹"), 2), rewards[0] };
        try
        {
            int cores = Count("四级妖兽内丹");
            FindWolf();
            FightWolf();
            // The seed is set just before the deciding breaths. With a first roll of 15 or more,
            // the 4th-level core does not drop and Item1 stays hidden. With a roll below 15, 2 of
            // them drop.
            UnityEngine.Random.InitState(Seed(false));
            Wait(2.2f);
            Assert.False(Visible("FightVictory/Panel/RewardItems/Item1"));
            Assert.Equal("一级妖兽内丹", Text("RewardItems/Item2/Name"));
            Assert.Equal(cores, Count("四级妖兽内丹"));
            Click("FightVictoryButton");

            FightWolf();
            UnityEngine.Random.InitState(Seed(true));
            Wait(2.2f);
            Assert.Equal("四级妖兽内丹", Text("RewardItems/Item1/Name"));
            Assert.Equal("2", Text("RewardItems/Item1/Num"));
            Assert.Equal(cores + 2, Count("四级妖兽内丹"));
        }
        finally
        {
            // The original list is put back even when an assertion throws, because the wolf object
            // belongs to the EnemyData singleton.
            wolf.rewardList = rewards;
        }
    }
}
