// Main scene, panelCultivation: CultivationController, TimeChoose, WaitingLevelUpBar.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildCultivation(Transform canvas)
    {
    }
}
