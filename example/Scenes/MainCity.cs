// Main scene, 定安城 (DingAnChengController) and 天机阁: buy, sell, messages.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildCity(Transform canvas)
    {
        // 定安城：世界部分在玄阴山脉地界里建的地点物体（没有时才在世界界面下建一个）
        GameObject city = Kit.BreadthFirst(canvas.gameObject).Find(g => g.name == "DingAnCheng");
        if (city == null)
        {
            city = Kit.Obj(canvas.Find("panelWorld"), "DingAnCheng");
        }
        // AddComponent is used here, not Node, so each call adds another controller.
        DingAnChengController controller = city.AddComponent<DingAnChengController>();

        // 天机阁：购买、出售、消息，拍卖会未开放
        TianJiGeDetail detail = Kit.Node<TianJiGeDetail>(city.transform, "TianJiGeDetail");
        // The TianJiGe button sits beside the detail panel, not inside it, so it stays reachable
        // while the detail panel is hidden.
        Kit.Btn(city.transform, "TianJiGe", "天机阁", controller, "ShowTianJiGeDetail");
        Kit.Txt(detail.transform, "Head", "天机阁");
        Kit.Btn(detail.transform, "Buy", "购买", detail, "ShowToBuyPanel");
        Kit.Btn(detail.transform, "Sale", "出售", detail, "ShowToSalePanel");
        Kit.Btn(detail.transform, "Message", "消息", detail, "ShowToGetMessagePanel");
        Kit.Btn(detail.transform, "PaiMai", "拍卖会", detail, "NotOpenYet");
        // Leaving needs no script: the button calls SetActive(false) on the detail object
        // directly.
        Kit.Btn(detail.transform, "Close", "离开", detail.gameObject, "SetActive", false);
        // The three sub-panels are built while detail is still active and hide themselves at the
        // end, and detail is hidden last at the bottom of this method.
        BuildToBuyPanel(detail.transform);
        BuildToSalePanel(detail.transform);
        BuildToGetMessagePanel(detail.transform);

        // 灵石不足（购买物品和消息共用）、暂未开放
        NotEnoughToBuy notEnough = Kit.Node<NotEnoughToBuy>(detail.transform, "NotEnoughToBuyPanel");
        Kit.Txt(notEnough.transform, "Text", "灵石不足");
        Kit.Btn(notEnough.transform, "Close", "确定", notEnough, "CloseNotEnoughToBuyPanel");
        notEnough.gameObject.SetActive(false);
        // Both the buy panel and the message panel get the same dialog object, which exists only
        // because the panels were built above.
        Kit.Set(detail.transform.Find("ToBuyPanel").GetComponent<ToBuyPanel>(), "NotEnoughToBuyPanel", notEnough.gameObject);
        Kit.Set(detail.transform.Find("ToGetMessagePanel").GetComponent<ToGetMessagePanel>(), "NotEnoughToBuyPanel", notEnough.gameObject);
        // This panel carries no script; only its own button hides it again.
        GameObject notOpen = Kit.Obj(detail.transform, "NotOpenYetPanel");
        Kit.Txt(notOpen.transform, "Text", "暂未开放，敬请期待");
        Kit.Btn(notOpen.transform, "Close", "确定", notOpen, "SetActive", false);
        notOpen.SetActive(false);
        detail.gameObject.SetActive(false);
    }

    // 购买：丹药、武器、符箓三页，每行一个购买开关、一个详情按钮和图、名字、价格
    private static void BuildToBuyPanel(Transform detail)
    {
        ToBuyPanel buy = Kit.Node<ToBuyPanel>(detail, "ToBuyPanel");
        // The lists hold 4, 2 and 1 items, matching the 4, 2 and 1 lines built below for each
        // page.
        Kit.Set(buy, "DanYaoList", Items.List("聚气丹", "回灵丹", "筑基丹", "疗伤丹"));
        Kit.Set(buy, "WuQiList", Items.List("青锋剑", "玄铁盾"));
        Kit.Set(buy, "FuLuList", Items.List("疾风符"));
        Transform bg = Kit.Obj(buy.transform, "bg").transform;
        // The four HuoBi texts below hold the four grades of spirit stone named in this line, in
        // the order A to D.
        Kit.Txt(bg, "LingShi", "持有灵石：极品 / 上品 / 中品 / 下品");
        Kit.Txt(bg, "HuoBiA", "0");
        Kit.Txt(bg, "HuoBiB", "0");
        Kit.Txt(bg, "HuoBiC", "0");
        Kit.Txt(bg, "HuoBiD", "0");
        ToggleGroup tabs = Kit.Node<ToggleGroup>(bg, "Tabs");
        Toggle danYao = Kit.Tgl(tabs.transform, "DanYao", "丹药", tabs);
        // isOn is set before the listener is hooked, so building the panel does not call
        // ShowDanYaoPanel.
        danYao.isOn = true;
        Kit.Hook(danYao.onValueChanged, buy, "ShowDanYaoPanel");
        Kit.Tgl(tabs.transform, "WuQi", "武器", tabs, buy, "ShowWuQiPanel");
        Kit.Tgl(tabs.transform, "FuLu", "符箓", tabs, buy, "ShowFuLuPanel");
        // Only the default tab's page starts visible; the WuQi and FuLu pages start hidden.
        BuildBuyLines(Kit.Obj(bg, "DanYaoPanel").transform, 4);
        BuildBuyLines(Kit.Obj(bg, "WuQiPanel", false).transform, 2);
        BuildBuyLines(Kit.Obj(bg, "FuLuPanel", false).transform, 1);
        Kit.Btn(bg, "Close", "返回", buy.gameObject, "SetActive", false);

        // 物品详情
        GameObject descriptionPanel = Kit.Obj(buy.transform, "DescriptionPanel");
        Transform description = Kit.Obj(descriptionPanel.transform, "Description").transform;
        Kit.Txt(description, "itemName");
        Kit.Txt(description, "itemDesc");
        Kit.Txt(description, "RareLevel");
        Kit.Txt(description, "SecondVariety");
        Kit.Txt(description, "WuQiVarietyText", "武器类型");
        // The path also creates a bare Image object between WuQiVarietyText and WuQiVariety.
        Kit.Txt(description, "WuQiVarietyText/Image/WuQiVariety");
        Kit.Btn(descriptionPanel.transform, "Close", "关闭", descriptionPanel, "SetActive", false);
        descriptionPanel.SetActive(false);
        buy.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds Line0 to Line(count-1); with count 4 that is Line0 to Line3. No listeners are wired
    /// on these lines.
    /// </summary>
    private static void BuildBuyLines(Transform panel, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform line = Kit.Obj(panel, "Line" + i).transform;
            Kit.Node<Image>(line, "Image");
            Kit.Txt(line, "Name");
            Kit.Txt(line, "NeedPoints");
            Kit.Tgl(line, "Buy", "购买");
            Kit.Btn(line, "Details", "详情");
        }
    }

    // 出售：材料、武器、武技三类，每行一个选择开关、-10/-1/+1/+10 和图、名字、售价、持有数、出售数
    private static void BuildToSalePanel(Transform detail)
    {
        ToSalePanel sale = Kit.Node<ToSalePanel>(detail, "ToSalePanel");
        Transform bg = Kit.Obj(sale.transform, "bg").transform;
        ToggleGroup tabs = Kit.Node<ToggleGroup>(bg, "Tabs");
        Toggle caiLiao = Kit.Tgl(tabs.transform, "CaiLiao", "材料", tabs);
        caiLiao.isOn = true;
        // As on the buy panel, the default tab is turned on before its listener is hooked.
        Kit.Hook(caiLiao.onValueChanged, sale, "ChooseCaiLiaoToSale");
        Kit.Tgl(tabs.transform, "WuQi", "武器", tabs, sale, "ChooseWuQiToSale");
        Kit.Tgl(tabs.transform, "WuJi", "武技", tabs, sale, "ChooseWuJiToSale");
        // This one call creates three nested objects, and the six lines go in the innermost one.
        Transform lines = Kit.Obj(bg, "SaleArea/ShowPart/GameObject").transform;
        for (int i = 0; i < 6; i++)
        {
            Transform line = Kit.Obj(lines, "Line" + i).transform;
            Kit.Node<Image>(line, "Image");
            Kit.Txt(line, "Name");
            Kit.Txt(line, "SalePrice");
            Kit.Txt(line, "Amount", "0");
            Kit.Txt(line, "SaleNum", "0");
            // The row buttons and this toggle get no listeners here.
            Kit.Tgl(line, "Choose", "全部");
            Kit.Btn(line, "Minus10", "-10");
            Kit.Btn(line, "Minus1", "-1");
            Kit.Btn(line, "Plus1", "+1");
            Kit.Btn(line, "Plus10", "+10");
        }
        Kit.Txt(bg, "SaleTotal", "可得灵石：极品 / 上品 / 中品 / 下品");
        Kit.Txt(bg, "HuoBiA", "0");
        Kit.Txt(bg, "HuoBiB", "0");
        Kit.Txt(bg, "HuoBiC", "0");
        Kit.Txt(bg, "HuoBiD", "0");
        Kit.Btn(bg, "Confirm", "确认出售", sale, "ConfirmToSale");
        Kit.Btn(bg, "Close", "返回", sale.gameObject, "SetActive", false);

        // Both result panels come after bg, so they draw above the list and start hidden.
        GameObject success = Kit.Obj(sale.transform, "SaleSuccessPanel");
        Kit.Txt(success.transform, "Text", "出售成功");
        Kit.Btn(success.transform, "Close", "确定", success, "SetActive", false);
        success.SetActive(false);
        GameObject nothing = Kit.Obj(sale.transform, "NothingToSalePanel");
        Kit.Txt(nothing.transform, "Text", "请先选择要出售的物品");
        Kit.Btn(nothing.transform, "Close", "确定", nothing, "SetActive", false);
        nothing.SetActive(false);
        sale.gameObject.SetActive(false);
    }

    // 消息：EventData.BuyMessageList 的 6 条，每行标题（买后是内容）、价格、购买按钮
    private static void BuildToGetMessagePanel(Transform detail)
    {
        ToGetMessagePanel message = Kit.Node<ToGetMessagePanel>(detail, "ToGetMessagePanel");
        Transform bg = Kit.Obj(message.transform, "bg").transform;
        Transform content = Kit.Obj(bg, "ShowPart/Content").transform;
        // Six lines are built, one for each of the six messages in the list.
        for (int i = 0; i < 6; i++)
        {
            Transform line = Kit.Obj(content, "Line" + i).transform;
            Kit.Txt(line, "Info");
            Kit.Txt(line, "Price");
            Kit.Btn(line, "Buy", "购买");
        }
        Kit.Btn(bg, "Close", "返回", message.gameObject, "SetActive", false);
        message.gameObject.SetActive(false);
    }
}
