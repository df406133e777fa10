// Main scene, panelSect: SectController and the sect's sub-panels.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildSect(Transform canvas)
    {
    }
}
