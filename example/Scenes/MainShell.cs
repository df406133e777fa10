// Main scene, GameSaveManager, the top bar (TimeController), the bottom menu (BottomMenu) with settings, save notice, help pages and time help.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildShell(Transform canvas)
    {
    }
}
