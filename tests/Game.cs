/*
 * Base for the UI-driven tests. Each instance gets its own save folder under the temp directory,
 * exposed through PERSISTENT_DATA_PATH, and it reseeds Unity's random generator with 7 and
 * registers the scenes. Dispose deletes the folder. The static helpers forward to Player, and
 * NewGame clicks from the main menu into a fresh game.
 */
using System;
using System.IO;
using UnityEngine;

// 每个测试：存档放在临时目录，随机数固定种子，从载入画面开始玩
public abstract class Game : IDisposable
{
    /// <summary>
    /// A GUID in N form gives every instance a separate folder, so saves are never shared.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "mhcq-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    public void Dispose()
    {
        if (Directory.Exists(saveDir))
        {
            Directory.Delete(saveDir, true);
        }
    }

    protected static void Click(string path)
    {
        Player.Click(path);
    }

    protected static void Toggle(string path, bool on = true)
    {
        Player.Toggle(path, on);
    }

    protected static void Type(string path, string text)
    {
        Player.Type(path, text);
    }

    protected static void Wait(float seconds)
    {
        Player.Wait(seconds);
    }

    protected static string Text(string path)
    {
        return Player.Text(path).text;
    }

    protected static bool Visible(string path)
    {
        return Player.Visible(path);
    }

    // 新游戏：主菜单，故事（跳过），起名，第二段故事，进入游戏
    protected static void NewGame(string name = "韩立")
    {
        // A 0.1s wait after each scene change lets the new scene appear before its buttons are
        // clicked.
        Engine.LoadScene(1);
        Wait(0.1f);
        Click("NewGame");
        Wait(0.1f);
        Click("SkipButton1");
        Wait(0.1f);
        Type("inputName", name);
        Click("ConfirmName");
        Click("BeginStory2");
        Click("SkipButton2");
        Wait(0.1f);
        Click("Story2Button");
    }
}
