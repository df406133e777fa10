// Main scene, the start overlay (StartScene): main menu, stories, name, about, confirm dialog.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildStart(Transform canvas)
    {
    }
}
