// Main scene, panelCultivation: CultivationController, TimeChoose, WaitingLevelUpBar.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    private static void BuildCultivation(Transform canvas)
    {
        Transform panel = Kit.Obj(canvas, "panelCultivation").transform;
        CultivationController cultivation = panel.gameObject.AddComponent<CultivationController>();
        // panelPerson and panelStorage must already exist with these components. Otherwise Find
        // returns null and GetComponent throws.
        PersonController person = canvas.Find("panelPerson").GetComponent<PersonController>();
        ItemController storage = canvas.Find("panelStorage").GetComponent<ItemController>();

        // 修炼界面的境界、灵气、修炼速度（PersonController 的 Cuti* 字段）
        Text field = Kit.Txt(panel, "CutiField");
        Text fieldNum = Kit.Txt(panel, "CutiFiledNumText");
        Slider fieldBar = Kit.Sld(panel, "CutiFieldBar");
        Text speed = Kit.Txt(panel, "CutiXiuLianSpeed");
        Slider genJi = Kit.Sld(panel, "GenJiBar");
        Text probability = Kit.Txt(panel, "LevelUpProbability");
        // This hint starts hidden; only its CaiLiaoStr child is added here.
        Text ways = Kit.Txt(panel, "WaysToAddProbability", "服用此丹药可提高突破概率：", false);
        Kit.Txt(ways.transform, "CaiLiaoStr");
        Button levelUp = Kit.Btn(panel, "FieldLevelUpButton", "突破", cultivation, "ShowTuPoPanel");
        Button xiuLian = Kit.Btn(panel, "XiuLianButton", "灵气修炼", cultivation, "ShowLingQiXiuLianPanel");
        // A second listener on the same button recomputes the time to a full field.
        Kit.Hook(xiuLian.onClick, cultivation, "CalculateTimeToFullField");

        // 灵气修炼：年、月、日、时辰四个输入框（TimeChoose 按此顺序读取）及加减按钮
        GameObject xiuLianPanel = Kit.Obj(panel, "LingQiXiuLianPanel", false);
        TimeChoose timeChoose = xiuLianPanel.AddComponent<TimeChoose>();
        Kit.Txt(xiuLianPanel.transform, "EstimateTimeText");
        string[] units = { "Year", "Month", "Day", "Hour" };
        string[] unitLabels = { "年", "月", "日", "时辰" };
        // The inputs are created as siblings in the order Year, Month, Day, Hour. Button method
        // names are built from the unit, so i = 0 gives AddYearInputField and
        // SubstractYearInputField.
        for (int i = 0; i < units.Length; i++)
        {
            Transform unit = Kit.Input(xiuLianPanel.transform, units[i], "0").transform;
            Kit.Txt(unit, "Label", unitLabels[i]);
            Kit.Btn(unit, "Add", "+", timeChoose, "Add" + units[i] + "InputField");
            Kit.Btn(unit, "Sub", "-", timeChoose, "Substract" + units[i] + "InputField");
        }
        Kit.Btn(xiuLianPanel.transform, "StartXiuLian", "开始修炼", timeChoose, "ShowConfirmDialog");
        Kit.Btn(xiuLianPanel.transform, "Close", "关闭", xiuLianPanel, "SetActive", false);

        // 修炼确认框：bg/XiuLianHours 为修炼的时辰数（PersonController.ShowLingQiAddToField 读取）
        GameObject dialog = Kit.Obj(xiuLianPanel.transform, "ConfirmXiuLianDialog", false);
        Text confirmText = Kit.Txt(dialog.transform, "bg/ConfirmText");
        Text hours = Kit.Txt(dialog.transform, "bg/XiuLianHours", "0");
        Text lingQi = Kit.Txt(dialog.transform, "bg/WillGetLingQiNum");
        // Confirm gets four hooks: it hides the dialog, adds the spirit energy, enables the
        // level-up button and recomputes the time.
        Button confirm = Kit.Btn(dialog.transform, "bg/Confirm", "确定");
        Kit.Hook(confirm.onClick, dialog, "SetActive", false);
        Kit.Hook(confirm.onClick, person, "ShowLingQiAddToField");
        Kit.Hook(confirm.onClick, cultivation, "EnabledLevelUpButton");
        Kit.Hook(confirm.onClick, cultivation, "CalculateTimeToFullField");
        // Cancel only hides the dialog.
        Kit.Hook(Kit.Btn(dialog.transform, "bg/Cancel", "取消").onClick, dialog, "SetActive", false);
        Kit.Set(timeChoose, "ConfirmDialog", dialog);
        Kit.Set(timeChoose, "ConfirmText", confirmText);
        Kit.Set(timeChoose, "XiuLianHours", hours);
        Kit.Set(timeChoose, "WillGetLingQiNum", lingQi);

        // 突破：WaitingLevelUp 每次显示时（OnEnable）判定成败
        GameObject tuPo = Kit.Obj(panel, "TuPoPanel", false);
        GameObject waiting = Kit.Obj(tuPo.transform, "WaitingLevelUp", false);
        WaitingLevelUpBar bar = waiting.AddComponent<WaitingLevelUpBar>();
        Kit.Txt(waiting.transform, "LevelUpText");
        GameObject success = Kit.Txt(waiting.transform, "LevelupSuccess", "突破成功！", false).gameObject;
        GameObject failure = Kit.Txt(waiting.transform, "LevelupFailure", "突破失败……", false).gameObject;
        foreach (GameObject result in new[] { success, failure })
        {
            // Both result texts get the same three-hook button. Hiding WaitingLevelUp means the
            // next time it is shown, its OnEnable runs again.
            Button close = Kit.Btn(result.transform, "Confirm", "确定");
            Kit.Hook(close.onClick, waiting, "SetActive", false);
            Kit.Hook(close.onClick, tuPo, "SetActive", false);
            Kit.Hook(close.onClick, bar, "ConcealSuccessAndFailureImage");
        }

        // 修炼界面的这些控件由几个脚本共用
        Kit.Set(bar, "GenJiBar", genJi);
        Kit.Set(bar, "FieldLevelUpButton", levelUp);
        Kit.Set(bar, "LevelUpProbability", probability);
        Kit.Set(bar, "WaysToAddProbability", ways);
        Kit.Set(person, "CutiField", field);
        Kit.Set(person, "CutiFiledNumText", fieldNum);
        Kit.Set(person, "CutiFieldBar", fieldBar);
        Kit.Set(person, "CutiXiuLianSpeed", speed);
        Kit.Set(person, "FieldLevelUpButton", levelUp);
        Kit.Set(person, "ConfirmXiuLianDialog", dialog);
        Kit.Set(storage, "LevelUpProbability", probability);
    }
}
