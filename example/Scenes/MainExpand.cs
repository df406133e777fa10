// Main scene, panelExpand: achievements (AchievementController) and memories (MemoryController).
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    // 成就，按 AchievementController 的下标顺序
    private static readonly string[] AchievementNames =
    {
        "炼气奇缘：经历六段炼气期奇遇", "筑基奇缘：经历四段筑基期奇遇", "结丹奇缘：经历五段结丹期奇遇",
        "金丹大道：修为达到结丹期", "元婴奇缘：经历三段元婴期奇遇", "元婴真君：修为达到元婴期",
        "化神奇缘：经历四段化神期奇遇", "化神尊者：修为达到化神期", "缘若初见：初次完成一段奇遇",
        "初生牛犊：在宗门事件中崭露头角", "外门魁首：外门大比第一", "内门魁首：内门大比第一",
        "天选之人：突破化神之前从未失败", "步步为营：突破元婴之前从未失败", "百折不挠：连续突破失败十次",
    };

    // 带进度的成就（AchievementController 写它们的 Schedule）
    private static readonly int[] ScheduledAchievements = { 0, 1, 2, 4, 6 };

    /// <summary>
    /// Builds the expand tab's two overlay panels, achievements and memories. Both are made with
    /// false, like NotPanel, and each is opened by a button on the tab and closed by its own Close
    /// button, both calling SetActive on the panel with a fixed argument.
    /// </summary>
    private static void BuildExpand(Transform canvas)
    {
        Transform expand = canvas.Find("panelExpand");

        // 成就：背景本身是第一个 Image，其后每个成就一个 Image；NotPanel 隐藏，不计入
        AchievementController achievement = Kit.Node<AchievementController>(expand, "AchievementPanel", false);
        Image background = Kit.Node<Image>(achievement.transform, "GeneralContent/background");
        for (int i = 0; i < AchievementNames.Length; i++)
        {
            // Child names count from 1, so AchievementNames[0] goes in "Achievement1" and index 14
            // in "Achievement15". This keeps AchievementController's index i on node
            // Achievement(i+1).
            Image item = Kit.Node<Image>(background.transform, "Achievement" + (i + 1));
            Kit.Txt(item.transform, "AchievementName", AchievementNames[i]);
            // Only indices 0, 1, 2, 4 and 6 get a Schedule text. For i = 3 ("金丹大道") IndexOf
            // returns -1, so that row has no Schedule node.
            if (System.Array.IndexOf(ScheduledAchievements, i) >= 0)
            {
                Kit.Txt(item.transform, "Schedule");
            }
            Image notPanel = Kit.Node<Image>(item.transform, "NotPanel", false);
            Kit.Txt(notPanel.transform, "Text", "未达成");
        }
        Kit.Btn(achievement.transform, "Close", "关闭", achievement.gameObject, "SetActive", false);
        Kit.Btn(expand, "AchievementButton", "成就", achievement.gameObject, "SetActive", true);

        // 记忆：每一世一个开关
        MemoryController memory = Kit.Node<MemoryController>(expand, "MemoryPanel", false);
        ToggleGroup lives = Kit.Node<ToggleGroup>(memory.transform, "LifeToggles");
        string[] numbers = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        for (int i = 0; i < numbers.Length; i++)
        {
            // Builds ten toggles, Life1 to Life10, labelled 第一世 to 第十世. All share one ToggleGroup,
            // so turning one on turns the others off.
            Kit.Tgl(lives.transform, "Life" + (i + 1), "第" + numbers[i] + "世", lives);
        }
        Kit.Txt(memory.transform, "MemoryText");
        Kit.Btn(memory.transform, "CopyButton", "复制");
        Kit.Btn(memory.transform, "Close", "关闭", memory.gameObject, "SetActive", false);
        Kit.Btn(expand, "MemoryButton", "记忆", memory.gameObject, "SetActive", true);
    }
}
