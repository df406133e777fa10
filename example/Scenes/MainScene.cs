// The main scene (build index 1, 2 and 3): every panel and object the scripts look up or bind.
// Each part of the screen is built in its own file; the tab panels hold the controllers and wake at
// load (Awake, OnEnable, Start), then only the world tab stays shown.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static readonly string[] Tabs = { "panelWorld", "panelSect", "panelPerson", "panelStorage", "panelCultivation", "panelExpand" };
    private static readonly string[] Selects = { "SelectWorld", "SelectSect", "SelectPerson", "SelectStorage", "SelectCultivation", "SelectExpand" };
    private static readonly string[] Labels = { "世界", "宗门", "人物", "储物", "修炼", "扩展" };

    public static void Build()
    {
        Transform canvas = Kit.Obj(null, "Canvas").transform;
        // StartScene 先于顶栏的 TimeController 启动：新的一世，顶栏立即显示新的日历
        Kit.Node<StartScene>(canvas, "StartScene");
        BuildShell(canvas);
        BuildStart(canvas);
        foreach (string tab in Tabs)
        {
            Kit.Obj(canvas, tab);
        }
        BuildWorld(canvas);
        BuildCity(canvas);
        BuildSect(canvas);
        BuildPerson(canvas);
        BuildStorage(canvas);
        BuildCultivation(canvas);
        BuildExpand(canvas);
        BuildFight(canvas);
        // 底部菜单：每个按钮显示自己的界面，隐藏其他界面
        BottomMenu menu = Kit.Node<BottomMenu>(canvas, "BottomMenu");
        for (int i = 0; i < Tabs.Length; i++)
        {
            Button tab = Kit.Btn(menu.transform, "Tabs/" + Selects[i].Substring(6), Labels[i]);
            for (int j = 0; j < Tabs.Length; j++)
            {
                Kit.Hook(tab.onClick, canvas.Find(Tabs[j]).gameObject, "SetActive", i == j);
            }
            Kit.Hook(tab.onClick, menu, Selects[i]);
        }
        ShowWorldTabOnly show = canvas.gameObject.AddComponent<ShowWorldTabOnly>();
        show.hidden = new GameObject[Tabs.Length - 1];
        for (int j = 1; j < Tabs.Length; j++)
        {
            show.hidden[j - 1] = canvas.Find(Tabs[j]).gameObject;
        }
        // 后画的在上：寿元耗尽的面板在游戏之上，开始界面在最上
        canvas.Find("TopBar/OutOfAgeAndGameOver").SetParent(canvas);
        canvas.Find("StartScene").SetParent(canvas);
        Kit.BindAll();
    }
}

// 各个界面在载入时醒来，第一帧的 Start 之后只留世界界面
public class ShowWorldTabOnly : MonoBehaviour
{
    public GameObject[] hidden;

    private void Start()
    {
        foreach (GameObject panel in hidden)
        {
            panel.SetActive(false);
        }
    }
}
