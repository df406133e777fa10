// Main scene, panelStorage: ItemController and the Slot prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildStorage(Transform canvas)
    {
    }
}
