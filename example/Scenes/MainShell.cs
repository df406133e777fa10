// Main scene, GameSaveManager, the top bar (TimeController), the bottom menu (BottomMenu) with settings, save notice, help pages and time help.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildShell(Transform canvas)
    {
        // Created first and named exactly GameSaveManager: BuildStart fetches it with
        // canvas.Find("GameSaveManager"), so BuildShell has to run before BuildStart and the name
        // must stay in step.
        GameSaveManager save = Kit.Node<GameSaveManager>(canvas, "GameSaveManager");

        // 顶栏：日历、出生后经过的时间、时间说明、寿元耗尽
        TimeController time = Kit.Node<TimeController>(canvas, "TopBar");
        Kit.Txt(time.transform, "TopTimeText", "真武历");
        Kit.Txt(time.transform, "PersonBornedTimeText", "出生后");
        Button timeHelp = Kit.Btn(time.transform, "TimeHelp", "时间说明");
        GameObject timeHelpPanel = Kit.Obj(time.transform, "TimeHelpButton", false);
        Kit.Txt(timeHelpPanel.transform, "Text", "时间说明：一年十二个月，一月三十天，一天十二个时辰，一个时辰八刻。修炼、赶路、探索、战斗都会耗费时间，寿元耗尽则身死道消。");
        Button timeHelpClose = Kit.Btn(timeHelpPanel.transform, "Close", "关闭");
        // The game-over overlay's ReturnButton is left unhooked here. BuildStart finds it by the
        // path TopBar/OutOfAgeAndGameOver/ReturnButton and hooks it to StartScene, so renaming or
        // re-parenting any of these three nodes breaks that lookup.
        GameObject outOfAge = Kit.Obj(time.transform, "OutOfAgeAndGameOver", false);
        Kit.Cover(outOfAge, canvas);
        Kit.Txt(outOfAge.transform, "Text", "寿元已尽，大道未成，身死道消。");
        Kit.Btn(outOfAge.transform, "ReturnButton", "返回主菜单");

        // 底部菜单（标签按钮由 MainScene.Build 加上）
        BottomMenu menu = Kit.Node<BottomMenu>(canvas, "BottomMenu");
        // Opening and closing the time help both go to the one ClickTimeHelpButton handler on
        // BottomMenu; no separate close handler is hooked.
        Kit.Hook(timeHelp.onClick, menu, "ClickTimeHelpButton");
        Kit.Hook(timeHelpClose.onClick, menu, "ClickTimeHelpButton");
        Kit.Txt(menu.transform, "MapTitle", "地图");

        // 设置：保存、返回主菜单、退出
        Kit.Btn(menu.transform, "SettingButton", "设置", menu, "ClickSettingButton");
        GameObject setting = Kit.Obj(menu.transform, "settingPanel", false);
        Button saveButton = Kit.Btn(setting.transform, "Save", "保存", save, "SaveGame");
        // Saving and the success notice share one button, and the notice hook is added after the
        // SaveGame call. SaveSuccess lives under the menu rather than under the settings panel, so
        // it does not depend on settingPanel being open.
        Kit.Hook(saveButton.onClick, menu, "ShowSaveSuccess");
        Button returnButton = Kit.Btn(setting.transform, "ReturnMainMenu", "返回主菜单", save, "ReturnMainMenu");
        // Returning to the main menu also hides settingPanel, so it is not already open the next
        // time the shell is used.
        Kit.Hook(returnButton.onClick, setting, "SetActive", false);
        Kit.Btn(setting.transform, "Quit", "退出", save, "QuitGame");
        Kit.Btn(setting.transform, "Close", "关闭", setting, "SetActive", false);
        GameObject saveSuccess = Kit.Obj(menu.transform, "SaveSuccess", false);
        Kit.Txt(saveSuccess.transform, "Text", "保存成功！");
        Kit.Btn(saveSuccess.transform, "Close", "确定", saveSuccess, "SetActive", false);

        // 帮助：四个页签
        Kit.Btn(menu.transform, "StrategyButton", "帮助", menu, "ClickStrategyButton");
        GameObject strategy = Kit.Obj(menu.transform, "strategyPanel", false);
        ToggleGroup pages = Kit.Node<ToggleGroup>(strategy.transform, "Toggles");
        Toggle general = Kit.Tgl(pages.transform, "General", "综合", pages);
        // General is switched on before its listener is hooked, so ShowStrategyGeneral is not
        // fired during building. Its text is likewise the only one of the four page texts created
        // visible, which matches the initially selected page.
        general.isOn = true;
        Kit.Hook(general.onValueChanged, menu, "ShowStrategyGeneral");
        Kit.Tgl(pages.transform, "Fight", "战斗", pages, menu, "ShowStrategyFight");
        Kit.Tgl(pages.transform, "Explain", "说明", pages, menu, "ShowStrategyExplain");
        Kit.Tgl(pages.transform, "Debug", "调试", pages, menu, "ShowStrategyDebug");
        Kit.Txt(strategy.transform, "strategyGeneral", "修炼积攒灵气，灵气满后尝试突破；探索世界触发奇遇，加入宗门完成任务换取贡献点。");
        Kit.Txt(strategy.transform, "strategyFight", "战斗中武技按出招顺序施展，神识决定先手武技，护盾耗尽者落败；切磋无性命之忧，生死斗败则身死。", false);
        Kit.Txt(strategy.transform, "strategyExplain", "根骨影响突破概率，体魄影响护盾，神魂与神识影响武技施展，贡献点可在宗门各阁兑换物品。", false);
        Kit.Txt(strategy.transform, "strategyDebug", "游戏会在时间流逝与各种操作后自动保存；遇到问题可返回主菜单后继续游戏。", false);
        Kit.Btn(strategy.transform, "Close", "关闭", strategy, "SetActive", false);
    }
}
