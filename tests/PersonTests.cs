/*
 * Checks the person tab: attributes, skill filters, skill levelling, fight order, the opening move
 * and the cultivation method. Setup writes spirit, speed, spirit sense, insight and a new skill
 * list to the Person singleton before opening the tab, so the panel is built from those values.
 * Info wraps a catalogue skill with its fight flag and level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 属性、武技、功法
public class PersonTests : Game
{
    private static Person Setup(params WuJiInfo[] wuji)
    {
        Person p = Person.GetInstance();
        p.fieldCurrent = 2000;
        p.cultivationSpeed = 9;
        p.shenshiLeft = 3;
        p.wuxueGanWu = 300;
        p.wujiInfoList = new List<WuJiInfo>(wuji);
        Click("Tabs/Person");
        return p;
    }

    private static WuJiInfo Info(string name, bool toFight, int level = 0)
    {
        return new WuJiInfo { wuji = Items.Get(name).itsWuJi, isToFight = toFight, currentLevel = level };
    }

    private static string Slots()
    {
        // Joins each slot's name with ';' after it, so an empty grid yields "".
        Transform grid = Player.Find("wujiGrid").transform;
        string names = "";
        for (int i = 0; i < grid.childCount; i++)
        {
            names += grid.GetChild(i).GetComponent<WuJiSlot>().wujiName.text + ";";
        }
        return names;
    }

    private static bool Enabled(string path)
    {
        return Player.Find(path).GetComponent<Button>().interactable;
    }

    [Fact]
    public void PersonPanelShowsAttributesAndTheirBreakdown()
    {
        NewGame();
        Setup();
        Assert.Equal("韩立", Text("Attributes/Name"));
        Assert.Equal("(14/120)", Text("Attributes/Age"));
        Assert.Equal("(2000/2500)", Text("Attributes/FiledNumText"));
        Assert.Equal("3", Text("Attributes/ShenShiLeft"));
        Assert.Equal("长春功", Text("GongFaNameArea"));
        Click("DetailButton");
        // The total speed of 9 splits into 4 from the realm and 5 from the method.
        Assert.Equal("9", Text("XiuLianSpeedTotal"));
        Assert.Equal("4", Text("XiuLianFieldAddition"));
        Assert.Equal("5", Text("XiuLianGongFaAddition"));
        Assert.Equal("130", Text("ShenHunFieldAddition"));
    }

    [Fact]
    public void WuJiAreFilteredLevelledSetAsOpeningMoveAndPlacedInTheFightOrder()
    {
        NewGame();
        WuJiInfo jinGang = Info("金刚拳", false);
        Person p = Setup(Info("疾风剑法", true), Info("长春功", true), jinGang);
        long time = p.currentTime;
        Assert.Equal("疾风剑法;长春功;金刚拳;", Slots());
        // The type filter keeps only the defence skill. Rare0 then hides it and Rare1 shows it
        // again.
        Toggle("ChooseVariety/FangYu");
        Assert.Equal("金刚拳;", Slots());
        Toggle("ChooseRareLevel/Rare0");
        Assert.Equal("", Slots());
        Toggle("ChooseRareLevel/Rare1");
        Assert.Equal("金刚拳;", Slots());

        Click("WuJiSlot(Clone)");
        Assert.Equal("14天", Text("LevelUpNeedTime"));
        Assert.False(Visible("isFirstButton"));
        // Levelling costs 200 insight (300 → 100) and 14 days of game time at 96 units a day. With
        // 100 left, the button disables.
        Click("LevelUpButton");
        Assert.Equal(100, p.wuxueGanWu);
        Assert.Equal(14 * 96, p.currentTime - time);
        Assert.Equal("二", Text("wujiLevel"));
        Assert.False(Enabled("LevelUpButton"));

        Click("isToFightButton");
        // Rank2 moves 金刚拳 to index 1, pushes 长春功 to index 2 and marks 金刚拳 for fighting.
        Toggle("Ranks/Rank2");
        Click("ConfirmSetToFightDialog/Confirm");
        Assert.Same(jinGang, p.wujiInfoList[1]);
        Assert.Equal("长春功", p.wujiInfoList[2].wuji.wujiName);
        Assert.True(jinGang.isToFight);

        p.shenshiLeft = 20;
        Click("WuJiSlot(Clone)");
        // The opening move costs 15 spirit sense (20 → 5), and cancelling it returns them.
        Click("isFirstButton");
        Assert.True(jinGang.isFirst);
        Assert.Equal("5", Text("Attributes/ShenShiLeft"));
        Assert.Equal("取消起手武技", Text("isFirstButton/Text"));
        Assert.True(Visible("isFirstTag"));
        Click("isFirstButton");
        Assert.False(jinGang.isFirst);
        Assert.Equal(20, p.shenshiLeft);
    }

    [Fact]
    public void ShortShenShiOrGanWuIsRefusedAndTheTopLevelHasNoNextLevel()
    {
        NewGame();
        WuJiInfo jiFeng = Info("疾风剑法", true);
        Person p = Setup(jiFeng, Info("金刚拳", true, 4));
        // 199 insight is one short of 200, so levelling is disabled. 3 spirit sense is refused
        // with an alert and nothing is spent.
        p.wuxueGanWu = 199;
        Click("WuJiSlot(Clone)#1");
        Assert.False(Enabled("LevelUpButton"));
        Click("isFirstButton");
        Assert.Contains("神识不足", Text("panelPerson/AlertDialog"));
        Assert.False(jiFeng.isFirst);
        Assert.Equal(3, p.shenshiLeft);
        Click("panelPerson/AlertDialog/Close");
        Click("WuJiSlot(Clone)#2");
        // currentLevel 4 displays as 五, and at this level no next-level power is shown.
        Assert.Equal("五", Text("DetailPanel/CurrentLevel"));
        Assert.False(Visible("NextPowerText"));
    }

    [Fact]
    public void GongFaIsLevelledAndAbandonedAfterConfirming()
    {
        NewGame();
        Person p = Setup();
        Item item = Items.Get("长春功");
        // canSale is cleared so that the check below shows abandoning sets it back to true.
        item.canSale = false;
        p.gongfaUsing = new WuJiInfo { wuji = item.itsWuJi };
        long time = p.currentTime;
        Click("GongFaButton");
        Assert.Equal("200", Text("GongFaLevelUpNeed"));
        // Levelling the method costs 200 insight and 14 days of game time, and it raises speed
        // from 9 to 12.
        Click("GongFaLevelUpButton");
        Assert.Equal(12, p.cultivationSpeed);
        Assert.Equal(100, p.wuxueGanWu);
        Assert.Equal(14 * 96, p.currentTime - time);
        Assert.False(Enabled("GongFaLevelUpButton"));

        Click("AbandonGongFaButton");
        Assert.NotNull(p.gongfaUsing);
        // Abandoning only happens on confirm. It removes the method, drops speed to the realm's 4
        // and spirit from 2000 to 400, and makes the item saleable again.
        Click("ConfirmAbandonGongFaDialog/Confirm");
        Assert.Null(p.gongfaUsing);
        Assert.Equal(4, p.cultivationSpeed);
        Assert.Equal(400, p.fieldCurrent);
        Assert.True(item.canSale);
        Assert.Equal("", Text("GongFaNameArea"));
        Click("GongFaButton");
        Assert.True(Visible("GongFaNotFoundPanel"));
    }
}
