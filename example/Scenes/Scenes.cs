// The game's build settings: scene 0 the loading screen, 1, 2 and 3 the one main scene
// (StartScene reads the index: 2 begins a new game, 3 loads the save).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(0, BuildLoadingScene);
        for (int i = 1; i <= 3; i++)
        {
            Engine.RegisterScene(i, MainScene.Build);
        }
    }

    private static void BuildLoadingScene()
    {
        GameObject canvas = Kit.Obj(null, "Canvas");
        Kit.Txt(canvas.transform, "gameAdvice", "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。");
        Kit.Txt(canvas.transform, "gameIdea", "梦幻苍穹");
        canvas.AddComponent<LoadingScene>();
        Kit.BindAll();
    }
}
