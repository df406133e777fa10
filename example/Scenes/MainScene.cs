// The main scene (build index 1, 2 and 3): every panel and object the scripts look up or bind.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    public static void Build()
    {
        GameObject canvas = Kit.Obj(null, "Canvas");
        Kit.BindAll();
    }
}
