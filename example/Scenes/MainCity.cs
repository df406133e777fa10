// Main scene, 定安城 (DingAnChengController) and 天机阁: buy, sell, messages.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildCity(Transform canvas)
    {
    }
}
