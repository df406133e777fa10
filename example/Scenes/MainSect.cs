// Main scene, panelSect: SectController and the sect's sub-panels.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// Twenty-four group labels, one per DivideGroupResult group. Group i takes entry i - 1, so
    /// Group1 is 天组 and Group24 is 酉组.
    /// </summary>
    private static readonly string[] SectGroupNames = { "天", "地", "玄", "黄", "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸", "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉" };
    /// <summary>
    /// Chinese numerals one to ten, indexed from 0. SectLevelTexts uses all ten for its level
    /// labels, and the puppet rows use the first four.
    /// </summary>
    private static readonly string[] SectNumbers = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

    /// <summary>
    /// Adds SectController to the panelSect tab that Build has already made, then creates its
    /// children. The controller comes first because the building buttons below hook to its methods
    /// by name.
    /// </summary>
    private static void BuildSect(Transform canvas)
    {
        SectController sect = Kit.Node<SectController>(canvas, "panelSect");
        Transform s = sect.transform;
        // 宗门大比：[上一次的年份, 间隔几年, 月, 日]（月、日从 0 数起）
        Kit.Set(sect, "date1", new long[] { 3754, 1, 3, 1 });
        Kit.Set(sect, "date2", new long[] { 3755, 3, 9, 9 });
        Kit.Txt(s, "Caption", "玄天宗");
        Kit.Txt(s, "Competition/Label1", "距外门大比（天）");
        Kit.Txt(s, "Competition/CountTime1", "0");
        Kit.Txt(s, "Competition/Label2", "距内门大比（天）");
        Kit.Txt(s, "Competition/CountTime2", "0");
        Kit.Btn(s, "Buildings/BuGaoGuangChang", "布告广场", sect, "ShowBuGaoGuangChangPanel");
        Kit.Btn(s, "Buildings/YuPai", "身份玉牌", sect, "ShowShenFenYuPaiDetail");
        Kit.Btn(s, "Buildings/WuJiGe", "武技阁", sect, "ShowWuJiGePanel");
        Kit.Btn(s, "Buildings/GongDeDian", "功德殿", sect, "ShowGongDeDianPanel");
        Kit.Btn(s, "Buildings/KuiLeiGe", "傀儡阁", sect, "ShowKuiLeiGePanel");
        Kit.Btn(s, "Buildings/WaiMenDiZi", "外门弟子", sect, "ShowWaiMenDiZiPanel");
        Kit.Btn(s, "Buildings/NeiMenDiZi", "内门弟子", sect, "ShowNeiMenDiZiPanel");
        Kit.Btn(s, "Buildings/JiMingDiZi", "集命弟子", sect, "ShowJiMingDiZiPanel");
        // CangJingGe has no panel of its own and is bound to NotOpenYet instead.
        Kit.Btn(s, "Buildings/CangJingGe", "藏经阁", sect, "NotOpenYet");

        // 身份玉牌
        GameObject yuPai = Kit.Obj(s, "YuPaiDetail", false);
        Kit.Txt(yuPai.transform, "YuPaiName");
        Kit.Txt(yuPai.transform, "YuPaiRole");
        Kit.Txt(yuPai.transform, "YuPaiPoints");
        Kit.Btn(yuPai.transform, "Close", "关闭", yuPai, "SetActive", false);

        // 晋升奖励：bg/Conversation/Text、bg/RewardItems 下每件奖励一个 Image（Name、Num）、bg/Answer
        GameObject levelUp = Kit.Obj(s, "LevelUpRewardPanel", false);
        Kit.Txt(levelUp.transform, "bg/Conversation/Text");
        for (int i = 1; i <= 3; i++)
        {
            Image reward = Kit.Node<Image>(levelUp.transform, "bg/RewardItems/Item" + i);
            Kit.Txt(reward.transform, "Name");
            Kit.Txt(reward.transform, "Num");
        }
        // The answer button only hides the reward panel; no controller method is bound to it.
        Button answer = Kit.Btn(levelUp.transform, "bg/Answer", "多谢师兄");
        Kit.Hook(answer.onClick, levelUp, "SetActive", false);

        GameObject notOpen = Kit.Obj(s, "NotOpenYetPanel", false);
        Kit.Txt(notOpen.transform, "Text", "尚未开放，敬请期待");
        Kit.Btn(notOpen.transform, "Close", "关闭", notOpen, "SetActive", false);

        // The sub-panel builders run after the controller exists. The two disciple panels share
        // one generic builder and differ only in controller type, object names and title.
        BuildSectBoard(s);
        BuildSectWuJiGe(s);
        BuildSectGongDeDian(s);
        BuildSectKuiLeiGe(s);
        BuildSectDiZi<PanelWaiMenDiZi>(s, "Panel_WaiMenDiZi", "WaiMenDiZis", "外门弟子");
        BuildSectDiZi<PanelNeiMenDizi>(s, "Panel_NeiMenDiZi", "NeiMenDiZis", "内门弟子");

        // 集命弟子：bg/Content 下的两个按钮打开事件 4、5
        GameObject jiMing = Kit.Node<PanelJiMingDiZi>(s, "Panel_JiMingDiZi", false).gameObject;
        Kit.Txt(jiMing.transform, "bg/Caption", "集命弟子");
        Kit.Btn(jiMing.transform, "bg/Content/CaiJiLingCao", "集命：采集灵草");
        Kit.Btn(jiMing.transform, "bg/Content/JiaoMieLangQun", "集命：剿灭狼群");
        Kit.Btn(jiMing.transform, "bg/Close", "关闭", jiMing, "SetActive", false);

        // 不在宗门的提示：盖住宗门的各殿与面板，没有关闭按钮，换到别的界面才离开
        GameObject notInSect = Kit.Obj(s, "NotInSectWarning", false);
        Kit.Cover(notInSect, s);
        Kit.Txt(notInSect.transform, "Text", "你如今不在玄天宗，无法处理宗门事务，请先返回宗门。");
    }

    // 布告广场：宗门任务与宗门大比
    private static void BuildSectBoard(Transform s)
    {
        PanelBuGaoGuangChang board = Kit.Node<PanelBuGaoGuangChang>(s, "Panel_BuGaoGuangChang", false);
        GameObject panel = board.gameObject;
        Transform bg = Kit.Obj(panel.transform, "bg").transform;
        // RewardList holds the three pills named in the reward text below, in the order 筑基丹, 凝金丹,
        // 结婴丹.
        Kit.Set(board, "RewardList", Items.List("筑基丹", "凝金丹", "结婴丹"));
        Kit.Txt(bg, "Caption", "布告广场");
        Kit.Btn(panel.transform, "bg/Close", "关闭", panel, "SetActive", false);

        // The award and attend buttons are created with labels only; no listener is added to them
        // in this file.
        Kit.Btn(bg, "Competition/Competition1", "大比奖励");
        Kit.Btn(bg, "Competition/AttendCompetition1", "参加外门大比");
        Kit.Txt(bg, "Competition/Label2", "下次内门大比年份");
        Kit.Txt(bg, "Competition/CompetitionYear2");
        Kit.Btn(bg, "Competition/AttendCompetition2", "参加内门大比");
        GameObject rewardInfo = Kit.Obj(bg, "RewardInfoPanel", false);
        // A fixed reward table shown in RewardInfoPanel: the first line covers the outer contest
        // and the second the inner one.
        Kit.Txt(rewardInfo.transform, "Text", "外门大比：第一名 筑基丹×3、贡献点8000；第二名 筑基丹×1、贡献点4000；四强 筑基丹×1、贡献点2000；八强 凝金丹×6、贡献点1200；十六强、三十二强 凝金丹×3、贡献点400\n"
            + "内门大比：第一名 结婴丹×2、贡献点16000；第二名 结婴丹×1、贡献点12000；四强 结婴丹×1、贡献点6000；八强 凝金丹×40、贡献点4000；十六强、三十二强 凝金丹×20、贡献点2000");
        Kit.Btn(rewardInfo.transform, "Close", "关闭", rewardInfo, "SetActive", false);

        // 宗门任务：14 行，每行三个文字（任务、等级要求、按钮上的字）和一个按钮
        Kit.Txt(bg, "SectTask/Header", "任务    耗时    贡献点    成功率");
        Transform rows = Kit.Obj(bg, "SectTask/Content/Rows").transform;
        // Rows are numbered from 1, giving Row1 to Row14. Each has Info and Level texts and an
        // Attend button labelled 接取.
        for (int i = 1; i <= 14; i++)
        {
            Kit.Txt(rows, "Row" + i + "/Info");
            Kit.Txt(rows, "Row" + i + "/Level");
            Kit.Btn(rows, "Row" + i + "/Attend", "接取");
        }
        // LevelNotEnough and Result are children of ConfirmPanel, so they can only show while it
        // is active.
        GameObject confirm = Kit.Obj(bg, "SectTask/ConfirmPanel", false);
        Kit.Txt(confirm.transform, "Info/ConfirmInfo");
        Kit.Btn(confirm.transform, "Info/ConfirmButton", "确认");
        Button cancel = Kit.Btn(confirm.transform, "Info/Cancel", "取消", confirm, "SetActive", false);
        GameObject levelNotEnough = Kit.Obj(confirm.transform, "LevelNotEnough", false);
        Kit.Txt(levelNotEnough.transform, "Text", "你的宗门身份不足，无法接取此任务");
        Button levelClose = Kit.Btn(levelNotEnough.transform, "Close", "关闭", levelNotEnough, "SetActive", false);
        // Closing the level warning also hides ConfirmPanel, so the player returns straight to the
        // task list instead of an open confirm box.
        Kit.Hook(levelClose.onClick, confirm, "SetActive", false);
        GameObject result = Kit.Obj(confirm.transform, "Result", false);
        Kit.Txt(result.transform, "ResultInfo");
        Button resultClose = Kit.Btn(result.transform, "Close", "确定", result, "SetActive", false);
        // The same applies to the result message: one click hides both the result and the confirm
        // panel.
        Kit.Hook(resultClose.onClick, confirm, "SetActive", false);
        // Cancel hides ConfirmPanel and also both nested messages. Reopening the confirm panel
        // then starts with neither the warning nor an old result showing.
        Kit.Hook(cancel.onClick, levelNotEnough, "SetActive", false);
        Kit.Hook(cancel.onClick, result, "SetActive", false);

        // 宗门大比
        GameObject competition = Kit.Obj(bg, "CompetitionPanel", false);
        Transform c = competition.transform;
        Kit.Btn(c, "ChooseWay/WaiMen", "外门大比");
        Kit.Btn(c, "ChooseWay/NeiMen", "内门大比");
        Kit.Btn(competition.transform, "Leave", "离开", competition, "SetActive", false);
        Kit.Txt(c, "whichRanking", "", false);
        GameObject levelNotMatch = Kit.Obj(c, "LevelNotMatch", false);
        Kit.Txt(levelNotMatch.transform, "Info");
        Kit.Btn(levelNotMatch.transform, "Close", "关闭", levelNotMatch, "SetActive", false);

        // 抽签：第一个按钮
        GameObject chouQian = Kit.Obj(c, "ChouQian", false);
        Kit.Btn(chouQian.transform, "DrawButton", "抽签");
        Kit.Txt(chouQian.transform, "Text", "请抽签分组");

        // 分组结果：自身的 Image 之后是 24 个组的 Image，唯一的按钮开始小组赛
        GameObject divide = Kit.Node<Image>(c, "DivideGroupResult", false).gameObject;
        for (int i = 1; i <= 24; i++)
        {
            Image group = Kit.Node<Image>(divide.transform, "Groups/Group" + i);
            // Worked example: i = 3 gives Group3 with the text 玄组.
            Kit.Txt(group.transform, "Text", SectGroupNames[i - 1] + "组");
        }
        Kit.Txt(divide.transform, "DivideGroupText");
        Kit.Btn(divide.transform, "FightButton", "开始小组赛");

        // 小组赛：RankingTable 8 行 × 4 个文字（名字、胜/负、积分、名次）
        GameObject inGroup = Kit.Obj(c, "FightInGroup", false);
        Transform g = inGroup.transform;
        Kit.Txt(g, "FightOrder");
        Kit.Txt(g, "EnemyNameText");
        Kit.Txt(g, "FightTimesLabel", "已赛场次");
        Kit.Txt(g, "FightTimes", "0");
        Kit.Txt(g, "WinTimesLabel", "胜场");
        Kit.Txt(g, "WinTimes", "0");
        Kit.Txt(g, "RankingHeader", "弟子    胜/负    积分    名次");
        for (int i = 1; i <= 8; i++)
        {
            Kit.Txt(g, "RankingTable/Row" + i + "/Name");
            Kit.Txt(g, "RankingTable/Row" + i + "/Record");
            Kit.Txt(g, "RankingTable/Row" + i + "/Points");
            Kit.Txt(g, "RankingTable/Row" + i + "/Rank");
        }
        // FightButton gets no listener here, and the two stage buttons below start hidden.
        Kit.Btn(g, "FightButton", "比赛");
        // Clicking it hides the group stage and then the button itself, so it is hidden again the
        // next time the group stage opens.
        Button next = Kit.Btn(g, "NextStageButton", "进入三十二强");
        Kit.Hook(next.onClick, inGroup, "SetActive", false);
        Kit.Hook(next.onClick, next.gameObject, "SetActive", false);
        next.gameObject.SetActive(false);
        // Leaving after elimination hides the group stage, the whole competition panel and this
        // button, in that order.
        Button stop = Kit.Btn(g, "StopStageButton", "小组赛未出线，离开");
        Kit.Hook(stop.onClick, inGroup, "SetActive", false);
        Kit.Hook(stop.onClick, competition, "SetActive", false);
        Kit.Hook(stop.onClick, stop.gameObject, "SetActive", false);
        stop.gameObject.SetActive(false);

        // 三十二强：56 个选手文字（32、16、8），然后 Record（从 "1" 开始）
        GameObject finals32 = Kit.Obj(c, "Finals32", false);
        // Players are named PlayerN under each round, counted from 1 within that round, so
        // Players16/Player1 and Players32/Player1 are separate texts.
        SectPlayerTexts(finals32.transform, "Players32/Player", 32);
        SectPlayerTexts(finals32.transform, "Players16/Player", 16);
        SectPlayerTexts(finals32.transform, "Players8/Player", 8);
        Kit.Txt(finals32.transform, "Record", "1");
        Kit.Btn(finals32.transform, "FightButton", "下一场战斗");
        // The reward button starts hidden, leaving FightButton as the only visible action.
        Kit.Btn(finals32.transform, "StopAndGetReward", "领取奖励").gameObject.SetActive(false);

        // 八强：14 个选手文字（8、4、2），然后 Record
        GameObject finals = Kit.Obj(c, "Finals", false);
        // Same layout as Finals32 for the last three rounds, with 8 + 4 + 2 texts.
        SectPlayerTexts(finals.transform, "Players8/Player", 8);
        SectPlayerTexts(finals.transform, "Players4/Player", 4);
        SectPlayerTexts(finals.transform, "Players2/Player", 2);
        Kit.Txt(finals.transform, "Record", "1");
        Kit.Btn(finals.transform, "FightButton", "下一场战斗");
        Kit.Btn(finals.transform, "StopAndGetReward2", "领取奖励").gameObject.SetActive(false);

        // Two reward panels with identical structure; confirming either one closes the whole
        // competition.
        SectRewardPanel(c, "GetRewardPanel", competition);
        SectRewardPanel(c, "GetRewardPanel2", competition);
    }

    /// <summary>
    /// Adds n texts named path + i for i from 1 to n. For example, path "Players4/Player" with n =
    /// 4 gives Player1 to Player4; n of 0 or less adds none.
    /// </summary>
    private static void SectPlayerTexts(Transform parent, string path, int n)
    {
        for (int i = 1; i <= n; i++)
        {
            Kit.Txt(parent, path + i);
        }
    }

    /// <summary>
    /// Builds one reward panel with a hidden ConfirmReward child. GetRewardButton gets no listener
    /// here.
    /// </summary>
    private static void SectRewardPanel(Transform c, string name, GameObject competition)
    {
        GameObject panel = Kit.Obj(c, name, false);
        Kit.Txt(panel.transform, "WhichRankingText");
        Kit.Btn(panel.transform, "GetRewardButton", "领取奖励");
        GameObject confirm = Kit.Obj(panel.transform, "ConfirmReward", false);
        Kit.Txt(confirm.transform, "Text", "奖励已放入储物袋");
        // OK runs three hides in order: the confirm message, this reward panel, then the whole
        // CompetitionPanel, ending the contest view in one click.
        Button ok = Kit.Btn(confirm.transform, "OK", "确定", confirm, "SetActive", false);
        Kit.Hook(ok.onClick, panel, "SetActive", false);
        Kit.Hook(ok.onClick, competition, "SetActive", false);
    }

    // 武技阁：选层、武技/功法、稀有度，兑换与详情
    private static void BuildSectWuJiGe(Transform s)
    {
        // Sets the exchange lists before building the controls: three skills in wujiList and three
        // cultivation methods in gongfaList.
        PanelWuJiGe wuJiGe = Kit.Node<PanelWuJiGe>(s, "Panel_WuJiGe", false);
        GameObject panel = wuJiGe.gameObject;
        Transform bg = Kit.Obj(panel.transform, "bg").transform;
        Kit.Set(wuJiGe, "wujiList", Items.List("疾风剑法", "流云掌", "金刚拳"));
        Kit.Set(wuJiGe, "gongfaList", Items.List("长春功", "青元诀", "九阳神功"));
        Kit.Txt(bg, "Caption", "武技阁");
        Kit.Btn(panel.transform, "bg/Close", "关闭", panel, "SetActive", false);
        Kit.Txt(bg, "PointsLabel", "剩余贡献点");
        Kit.Txt(bg, "leftGongXianPoints", "0");
        // Floor buttons get labels only; no listener is wired to them in this file.
        Kit.Btn(bg, "ChooseFloor/Floor1", "第一层（人阶）");
        Kit.Btn(bg, "ChooseFloor/Floor2", "第二层（地阶）");
        Kit.Btn(bg, "ChooseFloor/Floor3", "第三层（天阶）");
        ToggleGroup varieties = Kit.Node<ToggleGroup>(bg, "Content/ChooseVariety");
        // Each toggle group starts with its first option on: 武技 for kind and 人阶低级 for rarity.
        Kit.Tgl(bg, "Content/ChooseVariety/WuJi", "武技", varieties).isOn = true;
        Kit.Tgl(bg, "Content/ChooseVariety/GongFa", "功法", varieties);
        ToggleGroup rares = Kit.Node<ToggleGroup>(bg, "Content/ChooseRareLevel");
        Kit.Tgl(bg, "Content/ChooseRareLevel/Low", "人阶低级", rares).isOn = true;
        Kit.Tgl(bg, "Content/ChooseRareLevel/Middle", "人阶中级", rares);
        Kit.Tgl(bg, "Content/ChooseRareLevel/High", "人阶高级", rares);
        // slotGrid is assigned directly, while the lists above are set through Kit.Set.
        wuJiGe.slotGrid = Kit.Obj(bg, "Content/ShowPart/WuJiItems");

        // The buy slot is built with a null parent, outside the canvas, then made into a prefab
        // and assigned to wuJiBuySlot.
        GameObject slotObject = Kit.Obj(null, "WuJiBuySlot");
        WuJiBuySlot slot = slotObject.AddComponent<WuJiBuySlot>();
        slot.wujiImage = Kit.Node<Image>(slotObject.transform, "wujiImage");
        slot.wujiName = Kit.Txt(slotObject.transform, "wujiName");
        slot.needGongXianDian = Kit.Txt(slotObject.transform, "needGongXianDian");
        slot.BuyButton = Kit.Tgl(slotObject.transform, "BuyButton");
        // The button text is created after the BuyButton toggle so that it can be parented to that
        // toggle's transform.
        slot.BuyButtonText = Kit.Txt(slot.BuyButton.transform, "BuyButtonText", "兑换");
        Kit.Btn(slotObject.transform, "DetailButton", "详情");
        Engine.MakePrefab(slotObject);
        wuJiGe.wuJiBuySlot = slot;

        // The not-enough warning and the description panel come from helpers shared with 功德殿, so
        // both shops get the same child names.
        SectNotEnough(panel.transform);
        // SectDescription returns the inner Description object, so the skill and method attribute
        // groups are added beside its name and description texts.
        GameObject description = SectDescription(panel.transform);
        Transform wuji = Kit.Obj(description.transform, "AttributesWuJi").transform;
        Kit.Txt(wuji, "NeedSpirit");
        Kit.Txt(wuji, "PrepareTime");
        Kit.Txt(wuji, "TotalLevelNum");
        SectLevelTexts(wuji, "AllLevelsWuJi");
        Transform gongfa = Kit.Obj(description.transform, "AttributesGongFa").transform;
        Kit.Txt(gongfa, "TotalLevelNumGongFa");
        SectLevelTexts(gongfa, "AllLevelsGongFa");
    }

    // 十层，每层两个文字：层名与威力
    private static void SectLevelTexts(Transform parent, string path)
    {
        // Worked example: i = 1 gives Level1 reading 第一层 and an empty Power1, and i = 10 gives
        // Level10 reading 第十层.
        for (int i = 1; i <= 10; i++)
        {
            Kit.Txt(parent, path + "/Level" + i, "第" + SectNumbers[i - 1] + "层");
            Kit.Txt(parent, path + "/Power" + i);
        }
    }

    private static void SectNotEnough(Transform panel)
    {
        // Created as a child of the shop panel passed in, so each shop has its own copy. Its Close
        // button hides only this warning.
        GameObject notEnough = Kit.Obj(panel, "NotEnoughToBuyPanel", false);
        Kit.Txt(notEnough.transform, "Text", "贡献点不足，无法兑换");
        Kit.Btn(notEnough.transform, "Close", "关闭", notEnough, "SetActive", false);
    }

    // 物品详情：DescriptionPanel/Description 下的名称、介绍、稀有度、种类、武器类型
    private static GameObject SectDescription(Transform panel)
    {
        // Close sits on DescriptionPanel, while the texts go on its Description child, which is
        // returned to the caller.
        GameObject descriptionPanel = Kit.Obj(panel, "DescriptionPanel", false);
        Kit.Btn(descriptionPanel.transform, "Close", "关闭", descriptionPanel, "SetActive", false);
        GameObject description = Kit.Obj(descriptionPanel.transform, "Description");
        Kit.Txt(description.transform, "itemName");
        Kit.Txt(description.transform, "itemDesc");
        Kit.Txt(description.transform, "RareLevel");
        Kit.Txt(description.transform, "SecondVariety");
        Kit.Txt(description.transform, "WuQiVarietyText/Image/WuQiVariety");
        return description;
    }

    // 功德殿：丹药、武器、符箓三页，每行 Image、Name、NeedPoints、兑换开关与详情按钮
    private static void BuildSectGongDeDian(Transform s)
    {
        PanelGongDeDian gongDe = Kit.Node<PanelGongDeDian>(s, "Panel_GongDeDian", false);
        GameObject panel = gongDe.gameObject;
        Transform bg = Kit.Obj(panel.transform, "bg").transform;
        // List lengths match the row counts built below: four pills, two weapons and one talisman.
        Kit.Set(gongDe, "DanYaoList", Items.List("聚气丹", "回灵丹", "疗伤丹", "筑基丹"));
        Kit.Set(gongDe, "WuQiList", Items.List("青锋剑", "玄铁盾"));
        Kit.Set(gongDe, "FuLuList", Items.List("疾风符"));
        Kit.Txt(bg, "Caption", "功德殿");
        Kit.Btn(panel.transform, "bg/Close", "关闭", panel, "SetActive", false);
        Kit.Txt(bg, "PointsLabel", "剩余贡献点");
        Kit.Txt(bg, "leftGongXianPoints", "0");
        ToggleGroup tabs = Kit.Node<ToggleGroup>(bg, "Tabs");
        Toggle danYao = Kit.Tgl(bg, "Tabs/DanYao", "丹药", tabs);
        danYao.isOn = true;
        // isOn is set before this hook is added, so choosing the starting tab does not itself call
        // ShowDanYaoPanel.
        Kit.Hook(danYao.onValueChanged, gongDe, "ShowDanYaoPanel");
        // The other two tabs take their controller and method directly in the toggle call.
        Kit.Tgl(bg, "Tabs/WuQi", "武器", tabs, gongDe, "ShowWuQiPanel");
        Kit.Tgl(bg, "Tabs/FuLu", "符箓", tabs, gongDe, "ShowFuLuPanel");
        // Only DanYaoPanel starts active, matching the 丹药 tab that starts on. The counts 4, 2 and
        // 1 equal the lengths of DanYaoList, WuQiList and FuLuList set above.
        SectShopRows(bg, "DanYaoPanel", 4, true);
        SectShopRows(bg, "WuQiPanel", 2, false);
        SectShopRows(bg, "FuLuPanel", 1, false);
        SectNotEnough(panel.transform);
        SectDescription(panel.transform);
    }

    private static void SectShopRows(Transform bg, string name, int n, bool active)
    {
        // The active flag decides whether the page starts shown. Rows inside it are numbered Row1
        // to Row n.
        Transform page = Kit.Obj(bg, name, active).transform;
        for (int i = 1; i <= n; i++)
        {
            Transform row = Kit.Obj(page, "Row" + i).transform;
            Kit.Node<Image>(row, "Image");
            Kit.Txt(row, "Name");
            Kit.Txt(row, "NeedPoints");
            Kit.Tgl(row, "Buy", "兑换");
            Kit.Btn(row, "Detail", "详情");
        }
    }

    // 傀儡阁：每行一个挑战开关，firstAward/IfGoten 标记首胜奖励已领
    private static void BuildSectKuiLeiGe(Transform s)
    {
        PanelKuiLeiGe kuiLei = Kit.Node<PanelKuiLeiGe>(s, "Panel_KuiLeiGe", false);
        GameObject panel = kuiLei.gameObject;
        Kit.Txt(panel.transform, "bg/Caption", "傀儡阁");
        Kit.Btn(panel.transform, "bg/Close", "关闭", panel, "SetActive", false);
        // Four rows named 傀儡一号 to 傀儡四号 from SectNumbers[i - 1]. Each IfGoten mark starts hidden
        // under its firstAward text, and Challenge has no listener here.
        for (int i = 1; i <= 4; i++)
        {
            Transform row = Kit.Obj(panel.transform, "bg/Rows/Row" + i).transform;
            Kit.Txt(row, "KuiLeiName", "傀儡" + SectNumbers[i - 1] + "号");
            Kit.Txt(row, "firstAward", "首胜奖励");
            Kit.Txt(row, "firstAward/IfGoten", "已领取", false);
            Kit.Tgl(row, "Challenge", "挑战");
        }
    }

    // 外门、内门弟子：bg/Content/ShowPart 下的弟子开关，点开详情后切磋
    private static void BuildSectDiZi<T>(Transform s, string name, string list, string title) where T : MonoBehaviour, new()
    {
        // Adds controller T to the panel. For list "WaiMenDiZis" the toggles are
        // bg/Content/ShowPart/WaiMenDiZis/DiZi1 to DiZi10, each with an empty label.
        GameObject panel = Kit.Node<T>(s, name, false).gameObject;
        Kit.Txt(panel.transform, "bg/Caption", title);
        Kit.Btn(panel.transform, "bg/Close", "关闭", panel, "SetActive", false);
        for (int i = 1; i <= 10; i++)
        {
            Kit.Tgl(panel.transform, "bg/Content/ShowPart/" + list + "/DiZi" + i, "");
        }
        // Each disciple panel has one detail panel. Likability starts at 好感度：0, and QieCuoButton
        // gets no listener here.
        GameObject detail = Kit.Obj(panel.transform, "DiZiDetailPanel", false);
        Kit.Txt(detail.transform, "DiZiname");
        Kit.Node<Image>(detail.transform, "DiZiimage");
        Kit.Txt(detail.transform, "Likability", "好感度：0");
        Kit.Btn(detail.transform, "QieCuoButton", "切磋");
        Kit.Btn(detail.transform, "Close", "关闭", detail, "SetActive", false);
    }
}
