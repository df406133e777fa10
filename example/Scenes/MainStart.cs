// Main scene, the start overlay (StartScene): main menu, stories, name, about, confirm dialog.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildStart(Transform canvas)
    {
        // Runs after BuildShell: canvas.Find returns null if GameSaveManager has not been built
        // yet, and GetComponent on that null throws.
        StartScene start = Kit.Node<StartScene>(canvas, "StartScene");
        GameSaveManager save = canvas.Find("GameSaveManager").GetComponent<GameSaveManager>();
        Kit.Set(start, "textSpeed", 0.02f);
        Kit.Set(start, "startStory", "你本是蓝星上一个普通的青年，一场意外之后，意识坠入了无边的黑暗。\n不知过了多久，一缕残魂穿过重重虚空，落入一个名为真灵世界的地方。\n此界灵气充盈，修士御剑飞天、移山填海，人人求那长生大道。\n你的神魂与此界一位同名的少年修士相融，渐渐占据了上风……\n\n你的名字是：");
        // ShowText2 在第 11 个字之后插入名字
        Kit.Set(start, "startStory2", "你睁开双眼，此身亦名为" + "，骨龄十四，炼气期修为。前尘往事如潮水般涌来，你已成了这具身体的主人。\n从今日起，你将在这真灵世界修炼、历练、闯荡，开启属于你的修仙之路。");

        // 第二段故事（在第一段之后）
        GameObject story2 = Kit.Obj(start.transform, "storyPanel2");
        Kit.Cover(story2, canvas);
        Kit.Txt(story2.transform, "StoryText2");
        Button begin2 = Kit.Btn(story2.transform, "BeginStory2", "继续", start, "ShowStoryText2Content");
        // The continue button hides itself once clicked, so ShowStoryText2Content cannot be
        // started from it a second time.
        Kit.Hook(begin2.onClick, begin2.gameObject, "SetActive", false);
        Kit.Btn(story2.transform, "SkipButton2", "跳过");
        Button story2Button = Kit.Btn(story2.transform, "Story2Button", "踏入仙途");
        Kit.Hook(story2Button.onClick, story2, "SetActive", false);
        // Story2Button starts hidden; when clicked, it hides the whole second story panel.
        story2Button.gameObject.SetActive(false);

        // 第一段故事与输入名字
        GameObject story = Kit.Obj(start.transform, "storyPanel");
        Kit.Cover(story, canvas);
        Kit.Txt(story.transform, "StoryText");
        GameObject nameArea = Kit.Obj(story.transform, "InputName", false);
        // The name area starts hidden and is also handed to StartScene as InputNameArea.
        Kit.Set(start, "InputNameArea", nameArea);
        Kit.Input(nameArea.transform, "inputName");
        Kit.Btn(nameArea.transform, "ConfirmName", "确定", start, "ConfirmRoleName");
        Kit.Btn(story.transform, "SkipButton1", "跳过");

        // 主菜单
        GameObject mainMenu = Kit.Obj(start.transform, "mainMenu");
        Kit.Cover(mainMenu, canvas);
        Kit.Btn(mainMenu.transform, "NewGame", "新游戏", start, "NewGame");
        Kit.Btn(mainMenu.transform, "ContinueGameButton", "继续游戏", start, "ContinueGame");
        Button running = Kit.Btn(mainMenu.transform, "RunningContinueGameButton", "继续游戏", start, "RunningContinueGame");
        // Two continue buttons share a label; the RunningContinueGame one starts hidden.
        running.gameObject.SetActive(false);
        Kit.Btn(mainMenu.transform, "About", "关于", start, "ShowAboutInfoPanel");
        Kit.Btn(mainMenu.transform, "Quit", "退出", save, "QuitGame");

        GameObject about = Kit.Obj(start.transform, "AboutInfo", false);
        Kit.Txt(about.transform, "Text", "梦幻苍穹：一款文字修仙游戏。修炼、突破、游历、战斗，在真灵世界求索长生大道。");
        Kit.Btn(about.transform, "Close", "关闭", about, "SetActive", false);

        GameObject confirm = Kit.Obj(start.transform, "ConfirmDialog", false);
        Kit.Txt(confirm.transform, "ConfirmText");
        Kit.Btn(confirm.transform, "Confirm", "确定", start, "ConfirmWantNewGame");
        Button confirmCancel = Kit.Btn(confirm.transform, "Cancel", "取消");
        // Cancel only hides the dialog, while the confirm button goes to ConfirmWantNewGame.
        Kit.Hook(confirmCancel.onClick, confirm, "SetActive", false);

        GameObject emptyName = Kit.Obj(start.transform, "emptyNameDialog", false);
        Kit.Txt(emptyName.transform, "Message");
        Kit.Btn(emptyName.transform, "Close", "确定", emptyName, "SetActive", false);

        // These are the same two texts as on the loading scene, created hidden here.
        Kit.Txt(start.transform, "gameAdvice", "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。", false);
        Kit.Txt(start.transform, "gameIdea", "梦幻苍穹", false);

        // 顶栏寿元耗尽的返回按钮（开始界面的各部分在顶栏之后才建）
        Button gameOver = canvas.Find("TopBar/OutOfAgeAndGameOver/ReturnButton").GetComponent<Button>();
        // The path must match the node names given in BuildShell; a mismatch makes Find return
        // null and this line throw.
        Kit.Hook(gameOver.onClick, start, "GameOverAndReturnToMainMenu");
    }
}
