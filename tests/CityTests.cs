/*
 * Drives the 天机阁 shop in 定安城 through the UI helpers inherited from Game (Click, Toggle, Text,
 * Visible). It checks the game objects behind the screen: Person's storage list, ItemController's
 * stone counts and EventData's messages. Each test starts a new game through EnterTianJiGe, then
 * sets up stones or amounts by editing storage directly. Stone amounts are compared as one 下品
 * total built by Stones().
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xunit;

// 定安城天机阁：购买、出售、消息
public class CityTests : Game
{
    /// <summary>
    /// Path prefixes joined to row and control names. Rows are numbered Line0, Line1 and so on in
    /// list order.
    /// </summary>
    private const string Buy = "ToBuyPanel/bg/";
    private const string Sale = "ToSalePanel/bg/";
    private const string Lines = "ToSalePanel/bg/SaleArea/ShowPart/GameObject/";
    private const string Messages = "ToGetMessagePanel/bg/ShowPart/Content/";

    // 新游戏，从玄阴山脉地界前往定安城，进入天机阁
    private static void EnterTianJiGe()
    {
        NewGame();
        Click("DingAnChengEntry");
        Toggle("DingAnChengEntry/ConfirmEntry/dialog/ConfirmToggle");
        Click("DingAnCheng/TianJiGe");
    }

    private static List<ItemInfo> Storage()
    {
        // Returns the live list, so changes made through it change the game's storage directly.
        return Person.GetInstance().storageList;
    }

    private static int Held(string name)
    {
        // Find returns the first matching entry. A missing item counts as 0, not as an error.
        ItemInfo info = Storage().Find(i => i.item.itemName == name);
        return info == null ? 0 : info.num;
    }

    // 灵石总数（折成下品）
    private static long Stones()
    {
        int[] arr = ItemController.instance.GetLingShiArr();
        // The weights make 1 中品 = 1000 下品, 1 上品 = 1000 中品 and 1 极品 = 10000 上品. The L suffixes make
        // each product a long, since 70 × 10^10 overflows int.
        return arr[0] * 10000000000L + arr[1] * 1000000L + arr[2] * 1000L + arr[3];
    }

    // 只留下这些灵石：{极品, 上品, 中品, 下品}
    private static void SetStones(params int[] kinds)
    {
        // Removes every currency entry first. Zeros are then skipped, so no zero-count stone entry
        // is left in storage.
        Storage().RemoveAll(i => i.item.variety == Variety.HuoBi);
        string[] names = { "极品灵石", "上品灵石", "中品灵石", "下品灵石" };
        for (int k = 0; k < 4; k++)
        {
            if (kinds[k] > 0)
            {
                // kinds is read at indices 0 to 3, so fewer than four values throws
                // IndexOutOfRangeException.
                Storage().Add(new ItemInfo(Items.Get(names[k]), kinds[k]));
            }
        }
    }

    private static string[] HuoBi(string panel)
    {
        // Order 极品, 上品, 中品, 下品, the same as GetLingShiArr.
        return new[] { Text(panel + "HuoBiA"), Text(panel + "HuoBiB"), Text(panel + "HuoBiC"), Text(panel + "HuoBiD") };
    }

    [Fact]
    public void BuyingPillsWeaponsAndTalismansTakesTheirPriceInStones()
    {
        EnterTianJiGe();
        Click("PaiMai");
        Assert.True(Visible("TianJiGeDetail/NotOpenYetPanel"));
        Click("TianJiGeDetail/NotOpenYetPanel/Close");
        int pills = Held("聚气丹");
        long before = Stones();

        Click("TianJiGeDetail/Buy");
        // The starting 708888888 中品 and 708888888 下品 total 708,888,888,000 + 708,888,888 =
        // 709,597,776,888 下品.
        Assert.Equal(new[] { "0", "0", "708888888", "708888888" }, HuoBi(Buy));
        Assert.Equal("聚气丹", Text(Buy + "DanYaoPanel/Line0/Name"));
        Assert.Equal("20下品灵石", Text(Buy + "DanYaoPanel/Line0/NeedPoints"));
        Toggle(Buy + "DanYaoPanel/Line0/Buy");

        // 709,597,776,888 - 20：重新折成四种灵石
        Assert.Equal(before - 20, Stones());
        // 709,597,776,888 − 20 = 709,597,776,868, shown again as 70 极品, 9597 上品, 776 中品 and 868
        // 下品. The 上品 count can exceed 999 because 极品 is worth 10000 of them.
        Assert.Equal(new[] { "70", "9597", "776", "868" }, HuoBi(Buy));
        Assert.Equal(new[] { 70, 9597, 776, 868 }, ItemController.instance.GetLingShiArr());
        Assert.Equal(pills + 1, Held("聚气丹"));

        Click(Buy + "DanYaoPanel/Line2/Details");
        Assert.Equal("筑基丹", Text("DescriptionPanel/Description/itemName"));
        Assert.Equal("二品丹药", Text("Description/RareLevel"));
        Assert.Equal("晋阶丹药", Text("Description/SecondVariety"));
        Assert.False(Visible("ToBuyPanel/DescriptionPanel/Description/WuQiVarietyText"));

        Toggle(Buy + "Tabs/WuQi");
        Assert.False(Visible(Buy + "DanYaoPanel"));
        Click(Buy + "WuQiPanel/Line1/Details");
        Assert.Equal("玄铁盾", Text("Description/itemName"));
        Assert.Equal("高阶法器", Text("Description/RareLevel"));
        Assert.Equal("防御武器", Text("Description/SecondVariety"));
        Assert.True(Visible("ToBuyPanel/DescriptionPanel/Description/WuQiVarietyText"));
        Assert.Equal("防", Text("WuQiVarietyText/Image/WuQiVariety"));
        Toggle(Buy + "WuQiPanel/Line1/Buy");
        Assert.Equal(1, Held("玄铁盾"));
        // The total fell by 520 in all, so 玄铁盾 took 500 after the 20 for 聚气丹.
        Assert.Equal(before - 520, Stones());

        Toggle(Buy + "Tabs/FuLu");
        int talismans = Held("疾风符");
        Click(Buy + "FuLuPanel/Line0/Details");
        Assert.Equal("速度符箓", Text("Description/SecondVariety"));
        Toggle(Buy + "FuLuPanel/Line0/Buy");
        Assert.Equal(talismans + 1, Held("疾风符"));
        // The 下品 count drops from 368 to 318 with the talisman.
        Assert.Equal("318", Text(Buy + "HuoBiD"));
    }

    [Fact]
    public void BuyingNeedsTheStonesAndChangesBetweenKinds()
    {
        EnterTianJiGe();
        SetStones(0, 0, 1, 0);
        int pills = Held("聚气丹");

        Click("TianJiGeDetail/Buy");
        Assert.Equal(new[] { "0", "0", "1", "0" }, HuoBi(Buy));
        Toggle(Buy + "DanYaoPanel/Line0/Buy");
        // 一块中品换成 980 块下品
        Assert.Equal(new[] { 0, 0, 0, 980 }, ItemController.instance.GetLingShiArr());
        Assert.Equal(new[] { "0", "0", "0", "980" }, HuoBi(Buy));
        Assert.Equal(0, Held("中品灵石"));

        // 筑基丹 5 中品 = 5000 下品：不够，不买
        Toggle(Buy + "DanYaoPanel/Line2/Buy");
        // 5000 needed against 980 held, so only the warning panel appears and nothing is taken.
        Assert.True(Visible("TianJiGeDetail/NotEnoughToBuyPanel"));
        Assert.Equal(980, Stones());
        Click("NotEnoughToBuyPanel/Close");
        Assert.False(Visible("TianJiGeDetail/NotEnoughToBuyPanel"));

        // 恰好够：买下后灵石用尽
        Click(Buy + "Close");
        SetStones(0, 0, 0, 20);
        Click("TianJiGeDetail/Buy");
        // The Buy toggle is passed false here and this still buys one more (pills + 2). A purchase
        // therefore follows a change of the toggle in either direction.
        Toggle(Buy + "DanYaoPanel/Line0/Buy", false);
        Assert.Equal(pills + 2, Held("聚气丹"));
        Assert.Equal(0, Stones());
        // Spending exactly all stones leaves no currency entry at all, not one with zero count.
        Assert.False(Storage().Exists(i => i.item.variety == Variety.HuoBi));
        Toggle(Buy + "DanYaoPanel/Line0/Buy");
        Assert.True(Visible("TianJiGeDetail/NotEnoughToBuyPanel"));
        Assert.Equal(pills + 2, Held("聚气丹"));
    }

    [Fact]
    public void SellingChosenItemsPaysStonesAndRemovesThem()
    {
        EnterTianJiGe();
        long before = Stones();
        Click("TianJiGeDetail/Sale");
        // Confirm with nothing chosen shows NothingToSalePanel instead of selling.
        Click(Sale + "Confirm");
        Assert.True(Visible("ToSalePanel/NothingToSalePanel"));
        Click("NothingToSalePanel/Close");

        Assert.Equal("一级妖兽内丹", Text(Lines + "Line0/Name"));
        Assert.Equal("2", Text(Lines + "Line0/Amount"));
        Assert.Equal("百年灵草", Text(Lines + "Line1/Name"));
        Assert.False(Visible(Lines + "Line2"));
        // Choose selects the whole held amount at once, 2 here.
        Toggle(Lines + "Line0/Choose");
        Assert.Equal("2", Text(Lines + "Line0/SaleNum"));
        Click(Lines + "Line1/Plus1");
        // With 一级妖兽内丹 at 30 each, 2 × 30 = 60, so the one 百年灵草 adds 50 for 110.
        Assert.Equal(new[] { "0", "0", "0", "110" }, HuoBi(Sale));
        Click(Sale + "Confirm");
        Assert.True(Visible("ToSalePanel/SaleSuccessPanel"));
        Click("SaleSuccessPanel/Close");
        Assert.Equal(before + 110, Stones());
        Assert.Equal(0, Held("一级妖兽内丹"));
        Assert.Equal(0, Held("百年灵草"));
        // A row that is sold out disappears and the next row moves up.
        Assert.False(Visible(Lines + "Line0"));
        Assert.Equal("0", Text(Sale + "HuoBiD"));

        // 武器：手持的青锋剑（如读档后，是另一份副本）卖出后收起，神识归还
        Person per = Person.GetInstance();
        // The JSON round trip gives an Item object separate from the one Items.Get returns, yet
        // the sale must still unequip it.
        per.WuQiFirst = JsonConvert.DeserializeObject<Item>(JsonConvert.SerializeObject(Items.Get("青锋剑")));
        // Takes off the 神识 as equipping would, so the assertion below can see the sale give it
        // back; 20 for 青锋剑.
        per.shenshiLeft -= per.WuQiFirst.needSpirit;
        int shenshi = per.shenshiLeft;
        Toggle(Sale + "Tabs/WuQi");
        Assert.Equal("青锋剑", Text(Lines + "Line0/Name"));
        Click(Lines + "Line0/Plus1");
        Click(Sale + "Confirm");
        Assert.Null(per.WuQiFirst);
        Assert.Equal(shenshi + 20, per.shenshiLeft);
        Assert.Equal(0, Held("青锋剑"));

        Toggle(Sale + "Tabs/WuJi");
        Assert.Equal("金刚拳", Text(Lines + "Line0/Name"));
        Assert.Equal("疾风剑法", Text(Lines + "Line1/Name"));
    }

    [Fact]
    public void SaleAmountsStayWithinWhatIsHeldAndTotalInFourKinds()
    {
        EnterTianJiGe();
        Storage().Find(i => i.item.itemName == "一级妖兽内丹").num = 45;
        Click("TianJiGeDetail/Sale");
        string line = Lines + "Line0/";
        string[] steps = { "Minus1", "Minus10", "Plus10", "Plus10", "Plus10", "Plus10", "Plus10", "Plus1", "Minus10", "Plus1", "Plus1" };
        // Minus at 0 stays 0. Four Plus10 reach 40, and a fifth would make 50 > 45, so it is
        // refused, not cut down to 45. Plus1 gives 41, Minus10 gives 31, and two Plus1 give 33.
        string[] nums = { "0", "0", "10", "20", "30", "40", "40", "41", "31", "32", "33" };
        for (int i = 0; i < steps.Length; i++)
        {
            Click(line + steps[i]);
            Assert.Equal(nums[i], Text(line + "SaleNum"));
        }
        // 33 × 30 = 990 下品；再全部选上 45 × 30 = 1350 = 1 中品 350 下品
        Assert.Equal(new[] { "0", "0", "0", "990" }, HuoBi(Sale));
        Toggle(line + "Choose");
        Assert.Equal("45", Text(line + "SaleNum"));
        Click(line + "Plus1");
        // Plus1 at the full held amount leaves it at 45.
        Assert.Equal("45", Text(line + "SaleNum"));
        Assert.Equal(new[] { "0", "0", "1", "350" }, HuoBi(Sale));
        Toggle(line + "Choose", false);
        // Unchoosing resets the amount to 0, and the 1 中品 from the previous total clears with it.
        Assert.Equal("0", Text(line + "SaleNum"));
        Assert.Equal("0", Text(Sale + "HuoBiC"));
    }

    [Fact]
    public void SaleChoicesDoNotOutliveTheirPage()
    {
        EnterTianJiGe();
        long before = Stones();
        Click("TianJiGeDetail/Sale");

        // 选中材料后换到只有一件的武器页：材料不再算入，也不会被卖掉
        Toggle(Lines + "Line0/Choose");
        Toggle(Lines + "Line1/Choose");
        Toggle(Sale + "Tabs/WuQi");
        Assert.Equal("青锋剑", Text(Lines + "Line0/Name"));
        Assert.False(Visible(Lines + "Line1"));
        // Nothing on the weapon page is chosen, so the total shows 0 although two material rows
        // were chosen before.
        Assert.Equal("0", Text(Sale + "HuoBiD"));
        Click(Sale + "Confirm");
        Assert.True(Visible("ToSalePanel/NothingToSalePanel"));
        Click("NothingToSalePanel/Close");

        // 离开后再进来：数量归零，总价也归零
        Toggle(Sale + "Tabs/CaiLiao");
        Click(Lines + "Line0/Plus1");
        // One 一级妖兽内丹 (Line0) is worth 30 下品.
        Assert.Equal("30", Text(Sale + "HuoBiD"));
        Click(Sale + "Close");
        Click("TianJiGeDetail/Sale");
        Assert.Equal("0", Text(Lines + "Line0/SaleNum"));
        Assert.Equal("0", Text(Sale + "HuoBiD"));
        Click(Sale + "Confirm");
        Assert.True(Visible("ToSalePanel/NothingToSalePanel"));
        // Nothing was sold: both materials keep their starting counts and the stones are
        // unchanged.
        Assert.Equal(2, Held("一级妖兽内丹"));
        Assert.Equal(1, Held("百年灵草"));
        Assert.Equal(before, Stones());
    }

    [Fact]
    public void MessagesAreBoughtWithStonesAndThenRead()
    {
        EnterTianJiGe();
        List<Message> list = EventData.GetInstance().BuyMessageList;
        // The message list belongs to the shared EventData object and outlives a single test, so
        // purchase flags are cleared first.
        list.ForEach(m => m.hasBought = false);
        // 2029 = 30 for Line0 plus 1999, one short of the 2000 that Line4 costs.
        SetStones(0, 0, 0, 2029);

        Click("TianJiGeDetail/Message");
        Assert.Equal(list[0].head, Text(Messages + "Line0/Info"));
        Assert.Equal("价格：30下品灵石", Text(Messages + "Line0/Price"));
        Assert.Equal("价格：2中品灵石", Text(Messages + "Line4/Price"));
        Assert.Equal("购买", Text(Messages + "Line0/Buy/Text"));
        Click(Messages + "Line0/Buy");
        Assert.True(list[0].hasBought);
        Assert.Equal(list[0].head + "：" + list[0].body, Text(Messages + "Line0/Info"));
        Assert.Equal("已购", Text(Messages + "Line0/Buy/Text"));
        Assert.Equal(1999, Stones());

        // 2 中品 = 2000 下品：差一块，不卖
        Click(Messages + "Line4/Buy");
        Assert.True(Visible("TianJiGeDetail/NotEnoughToBuyPanel"));
        Assert.False(list[4].hasBought);
        Assert.Equal(list[4].head, Text(Messages + "Line4/Info"));
        Assert.Equal(1999, Stones());
        Click("NotEnoughToBuyPanel/Close");

        // 再来时已购的仍显示内容，不能再买
        Click("ToGetMessagePanel/bg/Close");
        SetStones(0, 0, 0, 2000);
        Click("TianJiGeDetail/Message");
        Assert.Equal(list[0].head + "：" + list[0].body, Text(Messages + "Line0/Info"));
        // The test expects Click on an already bought line's button to throw
        // InvalidOperationException.
        Assert.Throws<System.InvalidOperationException>(() => Click(Messages + "Line0/Buy"));
        Click(Messages + "Line4/Buy");
        Assert.True(list[4].hasBought);
        // 2000 下品 pays the 2 中品 price exactly, leaving nothing.
        Assert.Equal(0, Stones());
    }
}
