// Main scene, the fight panel (FightController) and the ConsumeSlot prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildFight(Transform canvas)
    {
    }
}
