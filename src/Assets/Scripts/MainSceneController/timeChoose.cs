/*
 * Lets the player pick a cultivation duration through four input fields for years, months, days
 * and 时辰, in child order. Every edit passes through CheckTimeValid, which clamps the field. The
 * plus and minus buttons only change the text and rely on that listener for the limits.
 * ShowConfirmDialogInfo builds the question text and the total in 时辰, and ShowConfirmDialog
 * multiplies that total by the cultivation speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修炼起止时间选择控制
/// </summary>
public class TimeChoose : MonoBehaviour
{
    private InputField[] fields;               //输入框数组
    public GameObject ConfirmDialog;
    public Text ConfirmText;
    public Text XiuLianHours;
    public Text WillGetLingQiNum;

    void Awake()
    {
        fields = GetComponentsInChildren<InputField>();
        for (int i = 0; i < fields.Length; i++)
        {
            int temp = i;
            // temp copies the loop index so each lambda keeps its own field index instead of
            // sharing the final value of i.
            fields[i].onValueChanged.AddListener((string b) => CheckTimeValid(temp));
        }
    }

    /// <summary>
    /// 开始冥想领悟的信息询问
    /// </summary>
    public void ShowConfirmDialog()
    {
        ConfirmDialog.SetActive(true);
        // Must run before the next line, because it fills empty fields with "0" and writes the
        // XiuLianHours value read there.
        ShowConfirmDialogInfo();
        WillGetLingQiNum.text = (Convert.ToInt32(XiuLianHours.text) * Person.GetInstance().cultivationSpeed).ToString();
    }

    /// <summary>
    /// 更新冥想领悟的信息询问信息
    /// </summary>
    public void ShowConfirmDialogInfo()
    {
        for (int i = 0; i < 4; i++)
        {
            if (fields[i].text.Equals(""))
            {
                fields[i].text = "0";
            }
        }

        string str = "确定要修炼";
        if (!fields[0].text.Equals("") && !fields[0].text.Equals("0"))
            str += fields[0].text + "年";//确定要冥想
        if (!fields[1].text.Equals("") && !fields[1].text.Equals("0"))
            str += fields[1].text + "个月";//确定要冥想
        if (!fields[2].text.Equals("") && !fields[2].text.Equals("0"))
            str += fields[2].text + "日";//确定要冥想
        if (!fields[3].text.Equals("") && !fields[3].text.Equals("0"))
            str += fields[3].text + "个时辰";//确定要冥想
        // Length 5 is the bare "确定要修炼" prefix, meaning no nonzero field was appended.
        if (str.Length == 5)
        {
            str = "您选择的修炼时间为0，本次修炼不会有任何增长！";//确定要冥想
        }
        else
        {
            str += "吗？";//确定要冥想
        }
        ConfirmText.text = str;
        // A year counts 4320 时辰, a month 360 and a day 12. For example, 1 year, 2 months, 3 days
        // and 4 时辰 give 4320 + 720 + 36 + 4 = 5080.
        XiuLianHours.text = (Convert.ToInt32(fields[0].text) * 360 * 12 + Convert.ToInt32(fields[1].text) * 360 + Convert.ToInt32(fields[2].text) * 12 + Convert.ToInt32(fields[3].text)).ToString();
    }

    /// <summary>
    /// 检查一下设置的冥想时间是否合法
    /// </summary>
    public void CheckTimeValid(int i)
    {
        // Assigning text here raises onValueChanged again. The repeated call then sees an in-range
        // value and changes nothing. Years have no upper bound, and text that is not an integer
        // makes Convert.ToInt32 throw.
        if (string.IsNullOrEmpty(fields[i].text))
        {
            fields[i].text = "0";
        }
        if (Convert.ToInt32(fields[i].text) < 0)
        {//小于0则设置为0
            fields[i].text = "0";
        }
        if ((Convert.ToInt32(fields[i].text) > 12 && i == 1) || (Convert.ToInt32(fields[i].text) > 12 && i == 3))
        {//月份和时辰不能超过12
            fields[i].text = "12";
        }
        if (Convert.ToInt32(fields[i].text) > 30 && i == 2)
        {//天数不能超过30
            fields[i].text = "30";
        }
    }

    #region 各个时间选择控件加减按钮触发方法
    public void AddYearInputField()
    {//年数
        fields[0].text = (Convert.ToInt32(fields[0].text) + 1).ToString();
    }
    public void AddMonthInputField()
    {//月数
        fields[1].text = (Convert.ToInt32(fields[1].text) + 1).ToString();
    }
    public void AddDayInputField()
    {//天数
        fields[2].text = (Convert.ToInt32(fields[2].text) + 1).ToString();
    }
    public void AddHourInputField()
    {//时辰数
        fields[3].text = (Convert.ToInt32(fields[3].text) + 1).ToString();
    }


    public void SubstractYearInputField()
    {//年数
        // Going below 0 or above the limits in CheckTimeValid is undone at once, because setting
        // the text triggers that listener.
        fields[0].text = (Convert.ToInt32(fields[0].text) - 1).ToString();
    }
    public void SubstractMonthInputField()
    {//月数
        fields[1].text = (Convert.ToInt32(fields[1].text) - 1).ToString();
    }
    public void SubstractDayInputField()
    {//天数
        fields[2].text = (Convert.ToInt32(fields[2].text) - 1).ToString();
    }
    public void SubstractHourInputField()
    {//时辰数
        fields[3].text = (Convert.ToInt32(fields[3].text) - 1).ToString();
    }
    #endregion

}
