// Main scene, panelWorld: WorldController's maps, locations, search, event panel, secret realms, monsters, 九重天, 定安城 and 天机阁.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildWorld(Transform canvas)
    {
    }
}
