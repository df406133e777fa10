/*
 * Storage-tab tests covering listing by kind, selecting a slot, and using, learning or holding
 * items. Each test starts a new game, sets Person fields to known values, presses buttons through
 * Use, and checks both the confirmation text and the changed fields. Slots renders the grid as
 * names, with * on the chosen slot. Count reads a quantity by name and gives 0 when the item is
 * missing.
 */
using UnityEngine;
using Xunit;

// 按种类列出、物品详情，使用物品
public class StorageTests : Game
{
    private static string Slots()
    {
        Transform grid = Player.Find("slotGrid").transform;
        string names = "";
        for (int i = 0; i < grid.childCount; i++)
        {
            Slot slot = grid.GetChild(i).GetComponent<Slot>();
            // "*" marks the slot whose choosedFlag is active, for example "筑基丹;聚气丹*;回灵丹;疗伤丹;"
            // after choosing slot 2.
            names += slot.itemName.text + (slot.choosedFlag.activeSelf ? "*;" : ";");
        }
        return names;
    }

    private static int Count(string name)
    {
        ItemInfo info = Person.GetInstance().storageList.Find(i => i.item.itemName == name);
        return info == null ? 0 : info.num;
    }

    private static void Use(string kind, int slot, string button = "UseButton")
    {
        // Use first closes whichever confirm or alert dialog is left open from an earlier use. It
        // then picks the kind tab, the numbered slot and the button.
        foreach (string dialog in new[] { "ItemUseConfirmPanel", "panelStorage/AlertDialog" })
        {
            if (Visible(dialog))
            {
                Click(dialog + "/Close");
            }
        }
        Toggle("Kinds/" + kind);
        Click("slotGrid/Slot(Clone)#" + slot);
        Click(button);
    }

    [Fact]
    public void StorageListsItemsByKindAndShowsTheChosenOnesDetails()
    {
        NewGame();
        Click("Tabs/Storage");
        Toggle("Kinds/DanYao");
        Assert.Equal("筑基丹;聚气丹;回灵丹;疗伤丹;", Slots());
        Toggle("Kinds/Total");
        // The Total kind shows one slot per storageList entry.
        Assert.Equal(Person.GetInstance().storageList.Count, Player.Find("slotGrid").transform.childCount);

        Toggle("Kinds/DanYao");
        Click("slotGrid/Slot(Clone)#1");
        Assert.Equal("筑基丹", Text("Description/itemName"));
        Assert.Equal("二品丹药", Text("Description/RareLevel"));
        Click("slotGrid/Slot(Clone)#2");
        Assert.Equal("筑基丹;聚气丹*;回灵丹;疗伤丹;", Slots());
        Assert.True(Visible("UseTenButton"));

        Toggle("Kinds/WuQi");
        Click("slotGrid/Slot(Clone)");
        Assert.Equal("剑", Text("WuQiVari"));
        Assert.True(Visible("SetFirstButton"));
        Assert.False(Visible("UseButton"));
    }

    [Fact]
    public void ItemsAreLearnedTakenUsedAndTheWeaponIsHeld()
    {
        NewGame();
        Person p = Person.GetInstance();
        Item jiuYang = Items.Get("九阳神功");
        // canSale is set to true so the test can see learning the gongfa clear it.
        jiuYang.canSale = true;
        p.gongfaUsing = null;
        // With no main gongfa, cultivationSpeed 9 becomes 29 once 九阳神功 is learned.
        p.cultivationSpeed = 9;
        p.fieldMax = 16900;
        p.fieldCurrent = p.wuxueGanWu = 0;
        p.shenshiLeft = 30;
        // Index 12 is the ZhuJi promotion chance. Starting from 40 with no pills eaten, one pill
        // adds 30 to reach 70.
        p.probabilityArr[12] = 40;
        p.probabilityEatenTimesArr[12] = 0;
        Click("Tabs/Storage");

        Use("GongFa", 1);
        Assert.Same(jiuYang.itsWuJi, p.gongfaUsing.wuji);
        Assert.Equal(29, p.cultivationSpeed);
        Assert.False(jiuYang.canSale);
        Assert.Equal("已修", Text("UseButton/Text"));

        Use("WuJi", 1);
        Assert.Equal("金刚拳", p.wujiInfoList[p.wujiInfoList.Count - 1].wuji.wujiName);
        Assert.Equal("已学", Text("UseButton/Text"));

        Use("DanYao", 1);
        Assert.Equal("晋阶筑基的概率提升了30%", Text("ItemUseConfirmInfo"));
        Assert.Equal(70, p.probabilityArr[12]);
        Assert.Equal(1, Count("筑基丹"));
        // Ten 聚气丹 report 5000 and leave 2 in storage, so each gives 500. One more brings
        // fieldCurrent from 5000 to 5500.
        Use("DanYao", 2, "UseTenButton");
        Assert.Equal("灵气增加了5000", Text("ItemUseConfirmInfo"));
        Assert.Equal(2, Count("聚气丹"));
        Use("DanYao", 2);
        Assert.Equal(5500, p.fieldCurrent);

        Use("QiTa", 1);
        Assert.Equal("获得了2000点武学感悟", Text("ItemUseConfirmInfo"));
        Assert.Equal(2000, p.wuxueGanWu);

        // Holding the sword takes 20 shenshi (30 to 10), and releasing it gives them back and
        // clears the name on the person tab.
        Use("WuQi", 1, "SetFirstButton");
        Assert.Equal("青锋剑", p.WuQiFirst.itemName);
        Assert.Equal(10, p.shenshiLeft);
        Click("Tabs/Person");
        Assert.Equal("青锋剑", Text("WuQiNameArea"));
        Click("Tabs/Storage");
        Click("slotGrid/Slot(Clone)");
        Click("CancelFirstButton");
        Assert.Null(p.WuQiFirst);
        Assert.Equal(30, p.shenshiLeft);
        Click("Tabs/Person");
        Assert.Equal("", Text("WuQiNameArea"));
    }

    [Fact]
    public void SecondGongFaAndShortShenShiAreRefusedAndEachPillHalvesTheGain()
    {
        NewGame();
        Person p = Person.GetInstance();
        // 19 is one short of the sword's 20 shenshi, so holding it is refused and nothing changes.
        p.shenshiLeft = 19;
        p.WuQiFirst = null;
        p.probabilityArr[12] = 40;
        p.probabilityEatenTimesArr[12] = 0;
        WuJiInfo gongFa = p.gongfaUsing;
        Click("Tabs/Storage");
        // Learning a second gongfa while one is main is refused with a 散功 alert, and gongfaUsing
        // stays the same object.
        Use("GongFa", 1);
        Assert.Contains("散功", Text("panelStorage/AlertDialog"));
        Assert.Same(gongFa, p.gongfaUsing);

        Use("WuQi", 1, "SetFirstButton");
        Assert.Contains("神识不足", Text("panelStorage/AlertDialog"));
        Assert.Null(p.WuQiFirst);
        Assert.Equal(19, p.shenshiLeft);

        // Each pill adds half of the previous gain: 40 rises by 30 to 70, then by 15 to 85.
        Use("DanYao", 1);
        Use("DanYao", 1);
        Assert.Equal("晋阶筑基的概率提升了15%", Text("ItemUseConfirmInfo"));
        Assert.Equal(85, p.probabilityArr[12]);
    }
}
