// Main scene, panelWorld: WorldController's maps, locations, search, event panel, secret realms, monsters, 九重天, 定安城 and 天机阁.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildWorld(Transform canvas)
    {
        // WorldController sits on panelWorld, and every map, entry and area below is a child of
        // it. Its list fields get their item names through Items.List.
        WorldController world = Kit.Node<WorldController>(canvas, "panelWorld");
        Transform panel = world.transform;
        Kit.Set(world, "DanYaoList", Items.List("聚气丹", "筑基丹", "回灵丹", "凝金丹", "养魂丹", "结婴丹", "疗伤丹"));
        Kit.Set(world, "WuJiList", Items.List("疾风剑法", "金刚拳"));
        Kit.Set(world, "GongFaList", Items.List("长春功", "九阳神功"));
        Kit.Set(world, "WuQiList", Items.List("青锋剑", "玄铁盾"));
        Kit.Set(world, "CaiLiaoList", Items.List("一级妖兽内丹", "二级妖兽内丹", "三级妖兽内丹", "四级妖兽内丹", "五级妖兽内丹"));
        Kit.Set(world, "HuoBiList", Items.List("极品灵石", "上品灵石", "中品灵石", "下品灵石"));
        Kit.Set(world, "QiTaList", Items.List("武学心得"));

        // 玄天宗：身在宗门时可去山门广场（事件0），前往别处时隐藏，回到宗门时再现
        GameObject shanMen = Kit.Obj(panel, "XuanTianZong");
        // Place000 is created visible under XuanTianZong. shanMen is passed to every MapEntry
        // call, so that choosing a destination can hide it.
        MapPlace(shanMen.transform, 0, "山门广场", true);

        // 进入玄天宗：切到宗门界面（原为底部菜单的 Sect 开关），再复位以便下次进入
        Toggle sect = Kit.Tgl(panel, "Sect", "宗门");
        // The toggle object is hidden; its onValueChanged event drives the hooks below.
        sect.gameObject.SetActive(false);
        // Every hook here passes a fixed argument, so each does the same thing whether the toggle
        // reports on or off. Resetting isOn to false first lets the next switch-on raise the event
        // again.
        Kit.Hook(sect.onValueChanged, sect, "set_isOn", false);
        Kit.Hook(sect.onValueChanged, shanMen, "SetActive", true);
        // Each name in Tabs must resolve under canvas, so those tab objects have to exist before
        // BuildWorld runs. Only the tab at index 1 is set active; the others are hidden.
        for (int j = 0; j < Tabs.Length; j++)
        {
            Kit.Hook(sect.onValueChanged, canvas.Find(Tabs[j]).gameObject, "SetActive", j == 1);
        }
        Kit.Hook(sect.onValueChanged, Kit.Node<BottomMenu>(canvas, "BottomMenu"), "SelectSect");

        // 地图：先是下一级地点的入口按钮（按 sonList 的顺序），再是下一级的地图与区域（隐藏）
        Transform zhenLing = Kit.Obj(panel, "ZhenLingShiJie").transform;
        // Each MapEntry places an entry button on the parent map at the given local position. The
        // SubMap that follows is the child map that entry leads to, under the same name without
        // the Entry suffix.
        MapEntry(zhenLing, "BeiChenDaLu", "北辰大陆", -120, -150, shanMen);
        // BeiChenDaLu, TianMangZhou and XuanYinShanMaiArea are the only child maps created active,
        // so the chain from ZhenLingShiJie down to XuanYinShanMaiArea is what shows at start.
        Transform beiChen = SubMap(zhenLing, "BeiChenDaLu", true);
        MapEntry(beiChen, "TianMangZhou", "天芒州", 0, -350, shanMen);
        Transform tianMang = SubMap(beiChen, "TianMangZhou", true);
        MapEntry(tianMang, "XuanYinShanMaiArea", "玄阴山脉地界", 350, -400, shanMen);
        MapEntry(tianMang, "ZangLongShanMaiArea", "葬龙山脉地界", 280, 500, shanMen);
        MapEntry(tianMang, "PanLongCheng", "盘龙城", 0, 150, shanMen);
        MapEntry(tianMang, "ZhenTaoCheng", "镇涛城", 0, -400, shanMen);
        MapEntry(tianMang, "YunMengZe", "云梦泽", -450, -200, shanMen);
        MapEntry(tianMang, "YouAnSenLin", "幽暗森林", -450, 500, shanMen);

        // 玄阴山脉地界：开局所在的地图
        Transform xuanYinArea = SubMap(tianMang, "XuanYinShanMaiArea", true);
        MapEntry(xuanYinArea, "XuanTianZong", "玄天宗", 60, -740, shanMen);
        MapEntry(xuanYinArea, "XuanYinShanMai", "玄阴山脉", -350, -50, shanMen);
        MapEntry(xuanYinArea, "DingAnCheng", "定安城", 300, 600, shanMen);
        Transform xuanYin = SubMap(xuanYinArea, "XuanYinShanMai", false);
        MapEntry(xuanYin, "FirstOutside", "最外围", 320, -600, shanMen);
        MapEntry(xuanYin, "SecondOutside", "次外围", 320, -300, shanMen);
        MapEntry(xuanYin, "ThirdInside", "次中心区域", 320, 0, shanMen);
        MapEntry(xuanYin, "SecondInside", "中心区域", 320, 300, shanMen);
        MapEntry(xuanYin, "FirstInside", "核心区域", 320, 600, shanMen);
        // MapArea creates event/HideEvent, which the Find calls below depend on; calling Find on
        // an area made with SubMap alone would return null.
        Transform firstOutside = MapArea(xuanYin, "FirstOutside");
        // The same monster index can appear in several areas, as 0 does in FirstOutside and
        // SecondOutside. The nodes do not clash because each one sits under its own area.
        MapYaoShou(firstOutside, 0, "黑风鬼狼");
        MapPlace(firstOutside.Find("event/HideEvent"), 2, "狼嚎声处", true);
        MapMiJing(firstOutside, "MiJing0003755005013", "血色禁地");
        Transform secondOutside = MapArea(xuanYin, "SecondOutside");
        MapYaoShou(secondOutside, 0, "黑风鬼狼");
        MapYaoShou(secondOutside, 1, "四翼犀鸟");
        Transform thirdInside = MapArea(xuanYin, "ThirdInside");
        MapYaoShou(thirdInside, 1, "四翼犀鸟");
        MapYaoShou(thirdInside, 20, "闪电雕");
        // Places created hidden under event are kept in variables for incidentList below. Places
        // under event/HideEvent are created visible but sit inside the hidden HideEvent node.
        GameObject xueJia = MapPlace(thirdInside.Find("event"), 3, "薛家药庐", false);
        Transform secondInside = MapArea(xuanYin, "SecondInside");
        MapYaoShou(secondInside, 20, "闪电雕");
        MapYaoShou(secondInside, 21, "双头蟒");
        GameObject pengYue = MapPlace(secondInside.Find("event"), 7, "鹏越天洞府", false);
        Transform firstInside = MapArea(xuanYin, "FirstInside");
        MapYaoShou(firstInside, 40, "赤鳞火蛇");
        MapPlace(firstInside.Find("event/HideEvent"), 8, "前人洞府", true);
        Transform dingAn = MapArea(xuanYinArea, "DingAnCheng");
        MapPlace(dingAn.Find("event/HideEvent"), 1, "寻人告示", true);

        // 葬龙山脉地界
        Transform zangLongArea = SubMap(tianMang, "ZangLongShanMaiArea", false);
        MapEntry(zangLongArea, "ZangLongShanMai", "葬龙山脉", 80, 380, shanMen);
        MapEntry(zangLongArea, "ShenShouShan", "神兽山", -150, -180, shanMen);
        Transform zangLong = SubMap(zangLongArea, "ZangLongShanMai", false);
        MapEntry(zangLong, "ZLFirstOutside", "最外围", 320, -600, shanMen);
        MapEntry(zangLong, "ZLSecondOutside", "次外围", 320, -300, shanMen);
        MapEntry(zangLong, "ZLThirdInside", "次中心区域", 320, 0, shanMen);
        MapEntry(zangLong, "ZLSecondInside", "中心区域", 320, 300, shanMen);
        MapEntry(zangLong, "ZLFirstInside", "核心区域", 320, 600, shanMen);
        Transform zlFirstOutside = MapArea(zangLong, "ZLFirstOutside");
        MapYaoShou(zlFirstOutside, 21, "双头蟒");
        MapMiJing(zlFirstOutside, "MiJing0013756010014", "上古遗府");
        Transform zlSecondOutside = MapArea(zangLong, "ZLSecondOutside");
        MapYaoShou(zlSecondOutside, 40, "赤鳞火蛇");
        MapPlace(zlSecondOutside.Find("event/HideEvent"), 10, "火蛇巢穴", true);
        MapYaoShou(MapArea(zangLong, "ZLThirdInside"), 60, "幻影凶虎");
        MapYaoShou(MapArea(zangLong, "ZLSecondInside"), 61, "魔云豹");
        Transform zlFirstInside = MapArea(zangLong, "ZLFirstInside");
        MapYaoShou(zlFirstInside, 80, "三瞳魔猿");
        MapPlace(zlFirstInside.Find("event/HideEvent"), 12, "葬龙古碑", true);
        MapYaoShou(MapArea(zangLongArea, "ShenShouShan"), 81, "铁翼亚龙");

        // 盘龙城（九重天）、镇涛城（地下城未开放）
        Transform panLong = MapArea(tianMang, "PanLongCheng");
        // City areas get no monsters; their event buttons go straight to WorldController, with
        // ShowJiuChongTianPanel here and NotOpenYet for the underground city.
        Kit.Btn(panLong, "event/JiuChongTian", "九重天", world, "ShowJiuChongTianPanel");
        Transform zhenTao = MapArea(tianMang, "ZhenTaoCheng");
        Kit.Btn(zhenTao, "event/UnderGround", "地下城", world, "NotOpenYet");

        // 云梦泽：sonList 的顺序是东部水域、神凰岛、西部、南部、北部
        Transform yunMeng = SubMap(tianMang, "YunMengZe", false);
        MapEntry(yunMeng, "DongBuShuiYu", "东部水域", 400, -100, shanMen);
        MapEntry(yunMeng, "ShenHuangDao", "神凰岛", 0, 0, shanMen);
        MapEntry(yunMeng, "XiBuShuiYu", "西部水域", -400, 0, shanMen);
        MapEntry(yunMeng, "NanBuShuiYu", "南部水域", 0, -650, shanMen);
        MapEntry(yunMeng, "BeiBuShuiYu", "北部水域", -200, 550, shanMen);
        MapYaoShou(MapArea(yunMeng, "DongBuShuiYu"), 41, "银月鲛");
        Transform shenHuang = MapArea(yunMeng, "ShenHuangDao");
        MapYaoShou(shenHuang, 20, "闪电雕");
        GameObject lunDao = MapPlace(shenHuang.Find("event"), 11, "论道台", false);
        MapYaoShou(MapArea(yunMeng, "XiBuShuiYu"), 41, "银月鲛");
        MapYaoShou(MapArea(yunMeng, "NanBuShuiYu"), 41, "银月鲛");
        MapYaoShou(MapArea(yunMeng, "BeiBuShuiYu"), 41, "银月鲛");

        // 幽暗森林：sonList 的顺序是东部、奼女宗、西部、南部、北部
        Transform youAn = SubMap(tianMang, "YouAnSenLin", false);
        MapEntry(youAn, "SenLinDongBu", "森林东部", 400, -100, shanMen);
        MapEntry(youAn, "ChaNvZong", "奼女宗", 0, 0, shanMen);
        MapEntry(youAn, "SenLinXiBu", "森林西部", -400, 0, shanMen);
        MapEntry(youAn, "SenLinNanBu", "森林南部", 0, -650, shanMen);
        MapEntry(youAn, "SenLinBeiBu", "森林北部", -200, 550, shanMen);
        MapYaoShou(MapArea(youAn, "SenLinDongBu"), 21, "双头蟒");
        MapPlace(MapArea(youAn, "ChaNvZong").Find("event/HideEvent"), 9, "奼女宗山门", true);
        MapYaoShou(MapArea(youAn, "SenLinXiBu"), 62, "黑背隐狐");
        MapYaoShou(MapArea(youAn, "SenLinNanBu"), 62, "黑背隐狐");
        MapYaoShou(MapArea(youAn, "SenLinBeiBu"), 60, "幻影凶虎");

        // 故事中 OpenNNN 显示的地点
        Kit.Set(world, "incidentList", new List<GameObject> { xueJia, pengYue, lunDao });

        // 地图标题、返回上一级、所在位置、路线箭头（LeftUp、RightUp、LeftDown、RightDown 依 pathArrowsArr 的下标）
        Kit.Txt(panel, "MapTitleText", "玄阴山脉地界");
        Kit.Btn(panel, "HigherMapButton", "上一级", world, "ReturnToHigherMap");
        // The position marker starts at (60, -740), the same spot as the XuanTianZong entry on the
        // starting map.
        Kit.Node<Image>(panel, "YourPosition").transform.localPosition = new Vector3(60, -740, 0);
        GameObject arrows = Kit.Obj(panel, "pathArrows", false);
        foreach (string arrow in new[] { "LeftUp", "RightUp", "LeftDown", "RightDown" })
        {
            // Each arrow Image gets a sprite named map/arrow plus its direction, for example
            // map/arrowLeftUp. The loop order gives them the indices 0 to 3.
            Kit.Node<Image>(arrows.transform, arrow).sprite = new Sprite { name = "map/arrow" + arrow };
        }

        // 搜寻
        GameObject finder = Kit.Obj(panel, "EventFinder", false);
        Kit.Btn(finder.transform, "FindEventButton", "搜寻", world, "ClickFindEventButton");
        Kit.Txt(finder.transform, "FindEventTimeText", "(花费4时辰)");
        Kit.Txt(finder.transform, "EventPrinter");
        // Both notices start hidden, and the happening notice has no close button of its own.
        GameObject happen = Kit.Obj(panel, "SomethingWillHappenPanel", false);
        Kit.Txt(happen.transform, "Text", "此地似乎有事将要发生……");

        GameObject notOpen = Kit.Obj(panel, "NotOpenYetPanel", false);
        Kit.Txt(notOpen.transform, "Text", "暂未开放，敬请期待");
        Kit.Btn(notOpen.transform, "CloseButton", "关闭", notOpen, "SetActive", false);

        // 九重天
        JiuChongTianController jiuChongTian = Kit.Node<JiuChongTianController>(panel, "JiuChongTianPanel", false);
        Kit.Txt(jiuChongTian.transform, "Title", "一重天");
        Kit.Txt(jiuChongTian.transform, "Pressure");
        Kit.Txt(jiuChongTian.transform, "Suffer");
        Kit.Btn(jiuChongTian.transform, "UpButton", "向上");
        Kit.Btn(jiuChongTian.transform, "CloseButton", "离开", jiuChongTian.gameObject, "SetActive", false);

        // 事件面板在 Canvas 下，各界面（如宗门的集命弟子）打开的事件都看得见
        GameObject eventPanel = Kit.Obj(canvas, "EventPanel", false);
        Kit.Cover(eventPanel, canvas);
        Kit.Node<Image>(eventPanel.transform, "bg/RoleImage");
        Kit.Txt(eventPanel.transform, "bg/RoleImage/RoleName");
        Kit.Txt(eventPanel.transform, "bg/question");
        // Answer buttons are numbered from 1: i runs from 1 to 5, giving bg/Answers/Answer1 to
        // Answer5, all with empty labels.
        for (int i = 1; i <= 5; i++)
        {
            Kit.Btn(eventPanel.transform, "bg/Answers/Answer" + i, "");
        }
        GameObject reward = Kit.Obj(eventPanel.transform, "RewardPanel", false);
        Kit.Txt(reward.transform, "Caption", "获得奖励");
        // There are three reward slots, Reward1 to Reward3, each an Image with Name and Num texts
        // under it.
        for (int i = 1; i <= 3; i++)
        {
            Image item = Kit.Node<Image>(reward.transform, "Image/RewardItems/Reward" + i);
            Kit.Txt(item.transform, "Name");
            Kit.Txt(item.transform, "Num");
        }
        Kit.Btn(reward.transform, "RewardPanelButton", "收下");
        GameObject gameOver = Kit.Obj(eventPanel.transform, "GameOverPanel", false);
        Kit.Cover(gameOver, canvas);
        Kit.Txt(gameOver.transform, "Question/QuestionText");
        // StartScene is fetched by name, so BuildStart must have run before BuildWorld; otherwise
        // Find returns null and GetComponent throws.
        Kit.Btn(gameOver.transform, "ReturnButton", "返回主菜单", canvas.Find("StartScene").GetComponent<StartScene>(), "GameOverAndReturnToMainMenu");
    }

    // 地图上的入口按钮，带确认前往的对话框（前往或取消都关闭它；前往即离开玄天宗）
    private static void MapEntry(Transform map, string name, string label, float x, float y, GameObject shanMen)
    {
        // The button is named after the destination plus Entry, so BeiChenDaLu gives
        // BeiChenDaLuEntry. SubMap and MapArea use the bare name for the map it leads to.
        Button entry = Kit.Btn(map, name + "Entry", label);
        entry.transform.localPosition = new Vector3(x, y, 0);
        // The confirm dialog starts hidden under the entry button, and nothing in this method
        // shows it.
        GameObject confirm = Kit.Obj(entry.transform, "ConfirmEntry", false);
        Kit.Txt(confirm.transform, "dialog/Text", "确认前往?");
        Toggle go = Kit.Tgl(confirm.transform, "dialog/ConfirmToggle", "前往");
        // Both toggles hide the dialog on any value change. Only the go toggle also hides shanMen,
        // so cancelling keeps the sect square.
        Kit.Hook(go.onValueChanged, confirm, "SetActive", false);
        Kit.Hook(go.onValueChanged, shanMen, "SetActive", false);
        Toggle cancel = Kit.Tgl(confirm.transform, "dialog/CancelToggle", "取消");
        Kit.Hook(cancel.onValueChanged, confirm, "SetActive", false);
    }

    // 下一级的地图或区域：打开时盖住上一级地图的入口
    private static Transform SubMap(Transform map, string name, bool active)
    {
        // The active flag decides whether the child map shows at start; callers pass true only
        // along the starting chain.
        GameObject sub = Kit.Obj(map, name, active);
        Kit.Cover(sub, map);
        return sub.transform;
    }

    // 最末一级的区域（隐藏）：event 下是常驻的地点，event/HideEvent 下是搜寻才会发现的妖兽与地点
    private static Transform MapArea(Transform map, string name)
    {
        Transform area = SubMap(map, name, false);
        // HideEvent starts hidden, so monsters and places put under it stay out of sight until it
        // is shown.
        Kit.Obj(area, "event/HideEvent", false);
        return area;
    }

    // 游荡的妖兽：点它显示战斗按钮，战斗按钮与 EnemyData.YaoShouArr[index] 交手
    private static void MapYaoShou(Transform area, int index, string label)
    {
        YaoShou yaoShou = Kit.Node<YaoShou>(area, "event/HideEvent/YaoShou" + index);
        // Every monster gets the same speed of 60 and interval of 2.
        yaoShou.speed = 60;
        yaoShou.interval = 2;
        // A Button is requested on the monster's own node by passing its parent and its name with
        // no label; clicking it calls ShowFightButton.
        Kit.Btn(yaoShou.transform.parent, yaoShou.name, null, yaoShou, "ShowFightButton");
        Kit.Txt(yaoShou.transform, "Name", label);
        // index is passed as the handler's argument, and the fight button starts hidden.
        Kit.Btn(yaoShou.transform, "FightButton", "战斗", yaoShou, "FightWithYaoShou", index).gameObject.SetActive(false);
    }

    // 地点 PlaceNNN：点它打开第 NNN 个事件
    private static GameObject MapPlace(Transform parent, int eventIndex, string label, bool active)
    {
        // ToString("000") pads to three digits: index 3 gives Place003 and 12 gives Place012,
        // while indexes of 1000 or more give four digits.
        Element place = Kit.Node<Element>(parent, "Place" + eventIndex.ToString("000"));
        Kit.Btn(parent, place.name);
        Kit.Txt(place.transform, "Name", label);
        // Visibility is set after the Name text is added, and the object is returned so callers
        // can keep hidden places, as incidentList does.
        place.gameObject.SetActive(active);
        return place.gameObject;
    }

    // 秘境 MiJing + 秘境号(3) + 首开之年(4) + 间隔年数(3) + 事件号(3)
    private static void MapMiJing(Transform area, string name, string label)
    {
        // The name string becomes the node name under event, so the digits stay exactly as passed.
        // EntryButton and RefreshButton are left unhooked here.
        MiJing miJing = Kit.Node<MiJing>(area, "event/" + name);
        Kit.Txt(miJing.transform, "Name", label);
        Kit.Txt(miJing.transform, "OpenTime");
        Kit.Btn(miJing.transform, "EntryButton", "进入");
        Kit.Btn(miJing.transform, "RefreshButton", "刷新");
    }
}
