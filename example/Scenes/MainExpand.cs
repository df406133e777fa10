// Main scene, panelExpand: achievements (AchievementController) and memories (MemoryController).
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildExpand(Transform canvas)
    {
    }
}
