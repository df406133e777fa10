// Main scene, panelPerson: PersonController (attributes, 武技, 功法) and the WuJiSlot prefab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// Fills panelPerson with the named children that PersonController and its buttons work with,
    /// then builds the WuJiSlot prefab and hands the controller its starting lists. Build makes
    /// each tab object before it calls this method.
    /// </summary>
    private static void BuildPerson(Transform canvas)
    {
        Transform panel = Kit.Obj(canvas, "panelPerson").transform;
        // The controller is added before any button because several buttons below hook their
        // clicks to its methods by name, so it has to exist first.
        PersonController person = panel.gameObject.AddComponent<PersonController>();

        // 人物属性
        Transform attributes = Kit.Obj(panel, "Attributes").transform;
        Kit.Txt(attributes, "Name");
        Kit.Txt(attributes, "Age");
        Kit.Txt(attributes, "Field");
        Kit.Txt(attributes, "FiledNumText");
        Kit.Sld(attributes, "FieldBar");
        Kit.Txt(attributes, "XiuLianSpeed");
        Kit.Txt(attributes, "WuXueGanWu");
        Kit.Txt(attributes, "TiPo");
        Kit.Txt(attributes, "ShenHun");
        Kit.Txt(attributes, "ShenShi");
        Kit.Txt(attributes, "ShenShiLeft");
        // DetailButton and GongFaButton call PersonController methods. The image and name areas
        // under GongFaButton sit inside the button, so the whole block is clickable.
        Kit.Btn(attributes, "DetailButton", "属性详情", person, "ShowAttributesDetailsPanel");
        Transform gongFaButton = Kit.Btn(attributes, "GongFaButton", "功法", person, "ShowGongFaDetailPanel").transform;
        Kit.Node<Image>(gongFaButton, "GongFaImageArea");
        Kit.Txt(gongFaButton, "GongFaNameArea");
        Kit.Node<Image>(attributes, "WuQiImageArea");
        Kit.Txt(attributes, "WuQiNameArea");

        // 属性详情
        Transform details = Kit.Obj(panel, "AttributesDetailPanel", false).transform;
        Kit.Txt(details, "XiuLianSpeedTotal");
        Kit.Txt(details, "XiuLianFieldAddition");
        Kit.Txt(details, "XiuLianGongFaAddition");
        Kit.Txt(details, "EnvironmentAddition", "0");
        Kit.Txt(details, "TiPoTotal");
        Kit.Txt(details, "TiPoFieldAddition");
        Kit.Txt(details, "DefenseWuJiAddition", "0");
        Kit.Txt(details, "LianTiAddition", "0");
        Kit.Txt(details, "ShenHunTotal");
        Kit.Txt(details, "ShenHunFieldAddition");
        Kit.Txt(details, "ShenHunWuJiAddition", "0");
        Kit.Txt(details, "ShenShiTotal");
        Kit.Txt(details, "ShenShiTotalPercent");
        Kit.Txt(details, "ShenShiFieldPercent", "10%");
        Kit.Txt(details, "ShenHunWuJiPercent", "0%");
        Kit.Btn(details, "Close", "关闭", details.gameObject, "SetActive", false);

        // 武技：种类（全部、攻击、防御）与稀有度（全部、人阶低级……帝阶高级）的筛选，武技格子
        ToggleGroup kinds = Kit.Node<ToggleGroup>(panel, "WuJi/ChooseVariety");
        // Each filter group starts with only its "Total" toggle on, so the first listing shows
        // every kind and every rarity.
        Kit.Tgl(kinds.transform, "Total", "全部", kinds).isOn = true;
        Kit.Tgl(kinds.transform, "GongJi", "攻击武技", kinds);
        Kit.Tgl(kinds.transform, "FangYu", "防御武技", kinds);
        ToggleGroup levels = Kit.Node<ToggleGroup>(panel, "WuJi/ChooseRareLevel");
        Kit.Tgl(levels.transform, "Total", "全部", levels).isOn = true;
        // Adds one toggle per entry of ItemController.rare_3, named by index: rare_3[0] becomes
        // Rare0 and rare_3[1] becomes Rare1. A toggle's name suffix is therefore its index in that
        // array.
        for (int i = 0; i < ItemController.rare_3.Length; i++)
        {
            Kit.Tgl(levels.transform, "Rare" + i, ItemController.rare_3[i], levels);
        }
        Kit.Obj(panel, "WuJi/wujiGrid");

        // 武技详情：升级部分（下一层）在满层时整体隐藏
        Transform wuji = Kit.Obj(panel, "DetailPanel", false).transform;
        Kit.Node<Image>(wuji, "WuJiImage");
        Kit.Txt(wuji, "WuJiName");
        Kit.Txt(wuji, "Desc");
        Kit.Txt(wuji, "WuQiVariety");
        Kit.Txt(wuji, "RareLevel");
        Kit.Txt(wuji, "CurrentLevel");
        Kit.Txt(wuji, "MaxLevel");
        Kit.Txt(wuji, "ThisPower");
        Kit.Txt(wuji, "NeedSpirit");
        Kit.Txt(wuji, "PrepareTime");
        // The next-level texts and the level-up button are children of NextPowerText, so turning
        // that one object off removes the whole upgrade part at once.
        Transform next = Kit.Txt(wuji, "NextPowerText", "下一层").transform;
        Kit.Txt(next, "NextPower");
        Kit.Txt(next, "LevelUpNeed");
        Kit.Txt(next, "LevelUpNeedTime");
        Kit.Btn(next, "LevelUpButton", "升级", person, "WuJiLevelUpAndRefreshPanel");
        Kit.Btn(wuji, "isFirstButton", "设为起手武技", person, "SetWuJiFirst");
        // This only opens the rank dialog below. SetWuJiToFight runs from that dialog's Confirm
        // button.
        Kit.Btn(wuji, "isToFightButton", "设为出战", person, "ShowConfirmSetToFightDialog");
        Kit.Btn(wuji, "Close", "关闭", wuji.gameObject, "SetActive", false);

        // 出战顺序：第一至第六位（PersonController.Awake 给这些开关加监听）
        Transform toFight = Kit.Obj(panel, "ConfirmSetToFightDialog", false).transform;
        ToggleGroup ranks = Kit.Node<ToggleGroup>(toFight, "Ranks");
        string[] rankLabels = { "第一位", "第二位", "第三位", "第四位", "第五位", "第六位" };
        for (int i = 0; i < rankLabels.Length; i++)
        {
            // Toggles are named Rank1 to Rank6 (i + 1), and only Rank1 starts on, so the group
            // opens with exactly one rank chosen.
            Kit.Tgl(ranks.transform, "Rank" + (i + 1), rankLabels[i], ranks).isOn = i == 0;
        }
        // Confirm is made without a target and gets two hooks in this order: the dialog hides
        // itself, then SetWuJiToFight is called.
        Button setToFight = Kit.Btn(toFight, "Confirm", "确定");
        Kit.Hook(setToFight.onClick, toFight.gameObject, "SetActive", false);
        Kit.Hook(setToFight.onClick, person, "SetWuJiToFight");
        Kit.Hook(Kit.Btn(toFight, "Cancel", "取消").onClick, toFight.gameObject, "SetActive", false);

        // 功法
        GameObject notFound = Kit.Txt(panel, "GongFaNotFoundPanel", "尚未修炼任何功法", false).gameObject;
        Kit.Btn(notFound.transform, "Close", "关闭", notFound, "SetActive", false);
        Transform gongfa = Kit.Obj(panel, "GongFaDetailPanel", false).transform;
        Kit.Node<Image>(gongfa, "GongFaImage");
        Kit.Txt(gongfa, "GongFaName");
        Kit.Txt(gongfa, "GongFaDesc");
        Kit.Txt(gongfa, "GongFaRareLevel");
        Kit.Txt(gongfa, "GongFaCurrentLevel");
        Kit.Txt(gongfa, "GongFaMaxLevel");
        Kit.Txt(gongfa, "GongFaThisPower");
        Transform gongfaNext = Kit.Txt(gongfa, "GongFaNextPowerText", "下一层").transform;
        Kit.Txt(gongfaNext, "GongFaNextPower");
        Kit.Txt(gongfaNext, "GongFaLevelUpNeed");
        Kit.Txt(gongfaNext, "GongFaLevelUpNeedTime");
        Kit.Btn(gongfaNext, "GongFaLevelUpButton", "升级", person, "GongFaLevelUpAndRefreshPanel");
        Kit.Txt(gongfa, "IncreaseLingQiPercent");
        Kit.Txt(gongfa, "IncreaseLevelUpPercent");
        Kit.Btn(gongfa, "AbandonGongFaButton", "散功", person, "ShowConfirmAbandonGongFaDialog");
        Kit.Btn(gongfa, "Close", "关闭", gongfa.gameObject, "SetActive", false);
        // Confirm gets three hooks in order: hide this dialog, hide GongFaDetailPanel, then call
        // AbandonGongFa. Cancel only hides the dialog and leaves the detail panel open.
        GameObject abandon = Kit.Txt(panel, "ConfirmAbandonGongFaDialog", "散功后修为大减，确定要散去当前主修功法吗？", false).gameObject;
        Button abandonConfirm = Kit.Btn(abandon.transform, "Confirm", "确定");
        Kit.Hook(abandonConfirm.onClick, abandon, "SetActive", false);
        Kit.Hook(abandonConfirm.onClick, gongfa.gameObject, "SetActive", false);
        Kit.Hook(abandonConfirm.onClick, person, "AbandonGongFa");
        Kit.Hook(Kit.Btn(abandon.transform, "Cancel", "取消").onClick, abandon, "SetActive", false);

        // 提示框：自身的文字即提示内容
        GameObject alert = Kit.Txt(panel, "AlertDialog", "", false).gameObject;
        Kit.Btn(alert.transform, "Close", "确定", alert, "SetActive", false);

        // 武技格子预制体
        GameObject slot = new GameObject("WuJiSlot");
        WuJiSlot wuJiSlot = slot.AddComponent<WuJiSlot>();
        // The Button goes on the slot root, so a click anywhere on the slot calls ClickSlot on
        // that slot's own WuJiSlot.
        Kit.Hook(slot.AddComponent<Button>().onClick, wuJiSlot, "ClickSlot");
        wuJiSlot.wujiImage = Kit.Node<Image>(slot.transform, "wujiImage");
        wuJiSlot.wujiName = Kit.Txt(slot.transform, "wujiName");
        wuJiSlot.wujiLevel = Kit.Txt(slot.transform, "wujiLevel");
        // Both tags start hidden, so a fresh slot shows neither the first-move mark nor the
        // to-fight mark.
        wuJiSlot.isFirstTag = Kit.Txt(slot.transform, "isFirstTag", "起手", false).gameObject;
        wuJiSlot.isToFightTag = Kit.Txt(slot.transform, "isToFightTag", "出战", false).gameObject;
        Engine.MakePrefab(slot);
        Kit.Set(person, "wuJiSlot", wuJiSlot);

        // 新游戏的初始武技、功法与物品（InitBeginningItems：灵石各 708888888，其余每出现一次计一个）
        Kit.Set(person, "testWuJiList", new List<WuJi> { Items.Get("疾风剑法").itsWuJi });
        Kit.Set(person, "testGongFaList", new List<WuJi> { Items.Get("长春功").itsWuJi });
        // Repeats count as separate entries: the two 筑基丹 give two, the loop below adds 12 聚气丹, and
        // AddRange adds 12 more. testItemList therefore ends with 9 + 12 + 12 = 33 entries.
        List<Item> items = Items.List("下品灵石", "中品灵石", "青锋剑", "九阳神功", "长春功", "金刚拳", "疾风剑法", "筑基丹", "筑基丹");
        for (int i = 0; i < 12; i++)
        {
            items.Add(Items.Get("聚气丹"));
        }
        items.AddRange(Items.List("回灵丹", "回灵丹", "回灵丹", "疗伤丹", "疗伤丹", "一级妖兽内丹", "一级妖兽内丹", "百年灵草", "疾风符", "疾风符", "武学心得", "武学心得"));
        Kit.Set(person, "testItemList", items);
    }
}
