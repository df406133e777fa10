// Main scene, panelStorage: ItemController and the Slot prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildStorage(Transform canvas)
    {
        Transform panel = Kit.Obj(canvas, "panelStorage").transform;
        // ItemController is added directly on the panel root, so storage is the click target for
        // the detail buttons and receives slotPrefab and LingShiList.
        ItemController storage = panel.gameObject.AddComponent<ItemController>();

        // 物品种类：ItemController.Start 按名字读取子树中最先的 12 个开关
        ToggleGroup kinds = Kit.Node<ToggleGroup>(panel, "Kinds");
        string[] kindNames = { "Total", "WuQi", "GongFa", "WuJi", "DanYao", "HuoBi", "CaiLiao", "ZhenFaFuLu", "LingChong", "KuiLei", "XinWu", "QiTa" };
        string[] kindLabels = { "全部", "武器", "功法", "武技", "丹药", "货币", "材料", "阵法符箓", "灵宠", "傀儡", "信物", "其他" };
        // The loop is bounded by kindNames, so kindLabels needs at least as many entries. Toggle i
        // gets the name kindNames[i] and the label kindLabels[i], and only i == 0 (Total, 全部)
        // starts on.
        for (int i = 0; i < kindNames.Length; i++)
        {
            Kit.Tgl(kinds.transform, kindNames[i], kindLabels[i], kinds).isOn = i == 0;
        }
        Kit.Obj(panel, "slotGrid");

        // 物品详情
        Transform description = Kit.Obj(panel, "Description", false).transform;
        Kit.Txt(description, "itemName");
        Kit.Txt(description, "itemDesc");
        Kit.Txt(description, "RareLevel");
        Kit.Txt(description, "SecondVariety");
        Transform wuQiVarietyText = Kit.Txt(description, "WuQiVarietyText", "武器类型").transform;
        Kit.Txt(wuQiVarietyText, "WuQiVari");
        Kit.Btn(description, "UseButton", "使用", storage, "UseItem");
        Kit.Btn(description, "UseTenButton", "使用十个", storage, "UseTenItem");
        Kit.Btn(description, "SetFirstButton", "设为手持", storage, "SetFirstButtonFunc");
        Kit.Btn(description, "CancelFirstButton", "取消手持", storage, "CancelFirstButtonFunc");
        // 武技、功法的各层威力：每层一对文字（第几层、威力），共十层
        string[] numbers = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        Transform wuji = Kit.Obj(description, "AttributesWuJi").transform;
        Kit.Txt(wuji, "NeedSpirit");
        Kit.Txt(wuji, "PrepareTime");
        Kit.Txt(wuji, "TotalLevelNum");
        Transform gongfa = Kit.Obj(description, "AttributesGongFa").transform;
        Kit.Txt(gongfa, "TotalLevelNumGongFa");
        // One pass per entry of numbers builds four texts with 1-based names. For example, i = 0
        // gives Level1 and Power1 labelled 第一层, and i = 9 gives Level10 and Power10 labelled 第十层,
        // so each group ends up with ten level/power pairs.
        for (int i = 0; i < numbers.Length; i++)
        {
            Kit.Txt(wuji, "AllLevelsWuJi/Level" + (i + 1), "第" + numbers[i] + "层");
            Kit.Txt(wuji, "AllLevelsWuJi/Power" + (i + 1));
            Kit.Txt(gongfa, "AllLevelsGongFa/Level" + (i + 1), "第" + numbers[i] + "层");
            Kit.Txt(gongfa, "AllLevelsGongFa/Power" + (i + 1));
        }
        Kit.Btn(description, "Close", "关闭", description.gameObject, "SetActive", false);

        // 使用结果与提示框（在详情之外：服用后刷新会隐藏详情）
        Transform confirm = Kit.Obj(panel, "ItemUseConfirmPanel", false).transform;
        Kit.Txt(confirm, "ItemUseConfirmInfo");
        Kit.Btn(confirm, "Close", "确定", confirm.gameObject, "SetActive", false);
        // AlertDialog is itself a text object with empty text, created hidden, and holds its own
        // close button.
        GameObject alert = Kit.Txt(panel, "AlertDialog", "", false).gameObject;
        Kit.Btn(alert.transform, "Close", "确定", alert, "SetActive", false);

        // 物品格子预制体
        GameObject slotObject = new GameObject("Slot");
        Slot slot = slotObject.AddComponent<Slot>();
        Kit.Hook(slotObject.AddComponent<Button>().onClick, slot, "ClickSlot");
        slot.itemImage = Kit.Node<Image>(slotObject.transform, "itemImage");
        slot.itemName = Kit.Txt(slotObject.transform, "itemName");
        slot.itemNum = Kit.Txt(slotObject.transform, "itemNum");
        slot.choosedFlag = Kit.Txt(slotObject.transform, "ChoosedFlag", "已选", false).gameObject;
        Engine.MakePrefab(slotObject);
        // storage receives the Slot component, not the GameObject.
        Kit.Set(storage, "slotPrefab", slot);

        // The order runs from 极品 to 下品, the same order as the world's HuoBiList and as
        // Message.lingshiKind's 0 to 3.
        Kit.Set(storage, "LingShiList", Items.List("极品灵石", "上品灵石", "中品灵石", "下品灵石"));
    }
}
