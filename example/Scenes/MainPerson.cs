// Main scene, panelPerson: PersonController (attributes, 武技, 功法) and the WuJiSlot prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildPerson(Transform canvas)
    {
    }
}
