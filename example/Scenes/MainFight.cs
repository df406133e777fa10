// Main scene, the fight panel (FightController) and the ConsumeSlot prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildFight(Transform canvas)
    {
        // 战斗界面：隐藏，BeginFight 时显示
        GameObject panel = Kit.Obj(canvas, "FightPanel", false);
        FightController fight = panel.AddComponent<FightController>();
        // While this panel is shown, everything under the canvas drawn before it counts as
        // covered, so Player refuses the controls behind the fight.
        Kit.Cover(panel, canvas);
        Transform p = panel.transform;
        // The value is passed as a float (1f).
        Kit.Set(fight, "speed", 1f);
        Kit.Txt(p, "FightOrQieCuoText", "切磋");

        // 战斗区：开战时隐藏双方形象，显示伤害数字
        Kit.Node<Image>(p, "Bg/FightArea/person");
        Kit.Node<Image>(p, "Bg/FightArea/enemy");
        Transform anim = Kit.Obj(p, "Bg/FightArea/FightAnimation", false).transform;
        Kit.Obj(anim, "personDamageText");
        Kit.Obj(anim, "enemyDamageText");
        // Seven names, each under both the person and the enemy damage parents, give 14 texts.
        string[] damageNames = { "Attack", "Skill1", "Skill2", "Skill3", "Skill4", "Skill5", "Skill6" };
        foreach (string name in damageNames)
        {
            Kit.Txt(anim, "personDamageText/" + name);
            Kit.Txt(anim, "enemyDamageText/" + name);
        }
        Text regeneration = Kit.Txt(anim, "personRegenerationText/Text");
        // The Animator sits on the same object as the regeneration text. AddEvent is given the
        // clip name personRegeneration, the time 1 and the method HideText.
        Animator regenerationAnimator = Kit.Node<Animator>(anim, "personRegenerationText/Text");
        regenerationAnimator.AddEvent("personRegeneration", 1f, "HideText");
        regeneration.gameObject.AddComponent<HidePersonRegenerationText>();

        // 己方：护盾（灵气）、体魄、神魂、剩余神识
        Transform person = Kit.Obj(p, "PersonInfo").transform;
        Kit.Node<Image>(person, "PersonImage");
        Kit.Txt(person, "PersonName");
        Kit.Sld(person, "HuDunBarValue");
        Kit.Txt(person, "HuDunLeft", "0");
        Kit.Txt(person, "HuDunWhole", "/0");
        Kit.Sld(person, "TiPoBarValue");
        Kit.Txt(person, "TiPoLeft", "0");
        Kit.Txt(person, "TiPoWhole", "/0");
        Kit.Sld(person, "ShenHunBarValue");
        Kit.Txt(person, "ShenHunLeft", "0");
        Kit.Txt(person, "ShenHunWhole", "/0");
        Kit.Txt(person, "SpiritLeft", "0");
        Kit.Txt(person, "personDamageExplain");

        // 敌方
        Transform enemy = Kit.Obj(p, "EnemyInfo").transform;
        Kit.Node<Image>(enemy, "EnemyImage");
        Kit.Txt(enemy, "NoImageUseText", "未见其形");
        Kit.Txt(enemy, "EnemyName");
        Kit.Sld(enemy, "EnemyHuDunBarValue");
        Kit.Txt(enemy, "EnemyHuDunLeft", "0");
        Kit.Txt(enemy, "EnemyHuDunWhole", "/0");
        Kit.Sld(enemy, "EnemyTiPoBarValue");
        Kit.Txt(enemy, "EnemyTiPoLeft", "0");
        Kit.Txt(enemy, "EnemyTiPoWhole", "/0");
        Kit.Sld(enemy, "EnemyShenHunBarValue");
        Kit.Txt(enemy, "EnemyShenHunLeft", "0");
        Kit.Txt(enemy, "EnemyShenHunWhole", "/0");
        Kit.Txt(enemy, "enemyDamageExplain");

        // 六个武技位：Animator、准备进度条（带文字）、名字、所需神识、运转/停止（按钮由脚本监听）
        for (int i = 1; i <= 6; i++)
        {
            // Builds Skills/Image1 to Skills/Image6. AddComponent adds an Animator to each slot
            // without checking for an existing one.
            Transform skill = Kit.Node<Image>(p, "Skills/Image" + i).transform;
            skill.gameObject.AddComponent<Animator>();
            Kit.Txt(skill, "Name");
            Kit.Txt(skill, "NeedSpiritText", "所需神识");
            Kit.Txt(skill, "NeedSpiritText/NeedSpirit", "0");
            Kit.Btn(skill, "BeginButton", "运转");
            Kit.Btn(skill, "StopButton", "停止");
            Kit.Sld(skill, "Slider");
            Kit.Txt(skill, "Slider/Text");
        }

        // 战斗中可用的丹药与器具（ConsumeSlot 预制体的副本）
        Kit.Obj(p, "YaoPinGrid");
        Kit.Obj(p, "QiJuGrid");
        // The slot is made without a parent, so it starts as its own root rather than under the
        // canvas.
        GameObject slot = new GameObject("ConsumeSlot");
        ConsumeSlot consume = slot.AddComponent<ConsumeSlot>();
        slot.AddComponent<Image>();
        Kit.Hook(slot.AddComponent<Button>().onClick, consume, "ClickSlot");
        Kit.Set(consume, "itemImage", Kit.Node<Image>(slot.transform, "ItemImage"));
        Kit.Set(consume, "itemName", Kit.Txt(slot.transform, "ItemName"));
        Kit.Set(consume, "itemNum", Kit.Txt(slot.transform, "ItemNum"));
        Kit.Set(consume, "ToFightFlag", Kit.Txt(slot.transform, "ToFightFlag", "使用中", false).gameObject);
        Button use = Kit.Btn(slot.transform, "UseButton", "使用", consume, "ClickUseButton");
        // Use and Cancel each hide themselves after their own handler, and both start hidden.
        Kit.Hook(use.onClick, use.gameObject, "SetActive", false);
        use.gameObject.SetActive(false);
        Kit.Set(consume, "UseButton", use.gameObject);
        Button cancel = Kit.Btn(slot.transform, "CancelButton", "卸下", consume, "ClickCancelButton");
        Kit.Hook(cancel.onClick, cancel.gameObject, "SetActive", false);
        cancel.gameObject.SetActive(false);
        Kit.Set(consume, "CancelButton", cancel.gameObject);
        Engine.MakePrefab(slot);
        // The fight script gets the ConsumeSlot component, not the GameObject.
        Kit.Set(fight, "consumeSlot", consume);

        // 战斗倍速（1-4）与锁定
        Kit.Btn(p, "Speed/SubstractFightSpeed", "减速", fight, "SubstractFightSpeed");
        Kit.Txt(p, "Speed/FightSpeedNumText", "1");
        Kit.Btn(p, "Speed/AddFightSpeed", "加速", fight, "AddFightSpeed");
        // This toggle is built without a listener.
        Kit.Tgl(p, "Speed/TimeLockToggle", "锁定倍速");

        // 神识不足（武技）
        GameObject alert = Kit.Obj(p, "AlertPanel", false);
        Kit.Txt(alert.transform, "Text", "神识不足，无法运转此武技。");
        Kit.Hook(Kit.Btn(alert.transform, "CloseButton", "确定").onClick, alert, "SetActive", false);

        // 器具提示：第 k 段文字（1 已持有武器，2 神识不足）；按钮不带文字，关闭时把两段文字都恢复
        GameObject equipment = Kit.Obj(p, "EquipmentAlertPanel", false);
        Text hasWeapon = Kit.Txt(equipment.transform, "Text1", "已持有武器，请先卸下。");
        Text noSpirit = Kit.Txt(equipment.transform, "Text2", "神识不足，无法使用此器具。");
        // No label is given, so this button has no Text child.
        Button equipmentClose = Kit.Btn(equipment.transform, "CloseButton");
        // Closing makes both texts active again before hiding the panel, so each time it opens,
        // both texts start out shown.
        Kit.Hook(equipmentClose.onClick, hasWeapon.gameObject, "SetActive", true);
        Kit.Hook(equipmentClose.onClick, noSpirit.gameObject, "SetActive", true);
        Kit.Hook(equipmentClose.onClick, equipment, "SetActive", false);

        // 胜利：奖励物品（图、名、数量）、武学感悟、用时；按钮恢复时间并关闭战斗界面
        GameObject victory = Kit.Obj(p, "FightVictory", false);
        Kit.Txt(victory.transform, "Panel/ResultText", "战斗胜利");
        Kit.Txt(victory.transform, "Panel/GetWuXueGanWuText", "获得武学感悟");
        Kit.Txt(victory.transform, "Panel/GetWuXueGanWuText/GetWuXueGanWu", "0");
        Kit.Txt(victory.transform, "Panel/FightTimeText", "战斗用时（时辰、刻）");
        // Only the victory time texts are passed to the fight script; the defeat texts below are
        // reached by path.
        Kit.Set(fight, "FightHours", Kit.Txt(victory.transform, "Panel/FightTimeText/FightHours", "0"));
        Kit.Set(fight, "FightMinutes", Kit.Txt(victory.transform, "Panel/FightTimeText/FightMinutes", "0"));
        // Builds four reward slots, Item1 to Item4, each with a name and a count.
        for (int i = 1; i <= 4; i++)
        {
            Kit.Node<Image>(victory.transform, "Panel/RewardItems/Item" + i);
            Kit.Txt(victory.transform, "Panel/RewardItems/Item" + i + "/Name");
            Kit.Txt(victory.transform, "Panel/RewardItems/Item" + i + "/Num");
        }
        // The button gets three listeners: it restores the time scale, then hides the result and
        // the fight panel.
        Button victoryButton = Kit.Btn(victory.transform, "Panel/FightVictoryButton", "确定", fight, "RecoverTimeScale");
        Kit.Hook(victoryButton.onClick, victory, "SetActive", false);
        Kit.Hook(victoryButton.onClick, panel, "SetActive", false);

        // 失败（切磋）：用时由脚本按路径 Panel/FightTimeText/... 写入
        GameObject defeat = Kit.Obj(p, "FightDefeat", false);
        Kit.Txt(defeat.transform, "Panel/ResultText", "战斗失败");
        Kit.Txt(defeat.transform, "Panel/FightTimeText", "战斗用时（时辰、刻）");
        Kit.Txt(defeat.transform, "Panel/FightTimeText/FightHours", "0");
        Kit.Txt(defeat.transform, "Panel/FightTimeText/FightMinutes", "0");
        Button defeatButton = Kit.Btn(defeat.transform, "Panel/FightDefeatButton", "确定", fight, "RecoverTimeScale");
        Kit.Hook(defeatButton.onClick, defeat, "SetActive", false);
        Kit.Hook(defeatButton.onClick, panel, "SetActive", false);

        // 生死斗身死：删档，回到主菜单
        GameObject gameOver = Kit.Obj(p, "GameOver", false);
        // This is a child of FightPanel, and it covers everything under the canvas drawn before
        // it, including the rest of the fight panel.
        Kit.Cover(gameOver, canvas);
        Kit.Txt(gameOver.transform, "Text", "不敌，身陨魂灭。");
        Button gameOverButton = Kit.Btn(gameOver.transform, "ReturnButton", "返回主菜单");
        Transform start = canvas.Find("StartScene");
        // Without a StartScene under the canvas, the return button gets no listener.
        if (start != null)
        {
            Kit.Hook(gameOverButton.onClick, start.GetComponent<StartScene>(), "GameOverAndReturnToMainMenu");
        }
    }
}
