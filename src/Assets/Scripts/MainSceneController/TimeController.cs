/*
 * Keeps the in-game clock and converts tick counts into calendar text. One year is 34560 ticks,
 * made of 12 months of 2880 ticks, which are 30 days of 96 ticks, which are 12 时辰 of 8 ticks.
 * UpdateTopTime advances Person.currentTime, refreshes both labels, checks age against maxAge and
 * saves. The other methods split or rebuild tick counts using the same units.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 时间系统控制
/// </summary>
public class TimeController : MonoBehaviour
{
    public static TimeController instance;

    public Text TopTimeText;
    public Text PersonBornedTimeText;//角色出生所经过的时间
    public GameObject OutOfAgeAndGameOver;

    private void Awake()
    {
        // A duplicate only removes this component, not its GameObject, and leaves the first
        // instance in place.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Passing 0 draws the labels without advancing time, checking age or saving.
        UpdateTopTime(0);
    }

    //经过periodTime刻
    public void UpdateTopTime(long periodTime)
    {
        Person p = Person.GetInstance();
        p.currentTime += periodTime;
        TopTimeText.text = "真武历" + TranslateNumToTimeText(p.currentTime);
        PersonBornedTimeText.text = "出生后" + TranslateRoleBornedTime(p.currentTime - p.bornedTime);
        if (periodTime > 0)
        {
            // Age is measured in ticks since birth. With a maxAge of 100, the game ends once
            // 3,456,000 ticks have passed since bornedTime.
            if ((p.currentTime - p.bornedTime) >= p.maxAge * 34560)//仅当时间往前推进时，检查是否游戏结束
            {
                OutOfAgeAndGameOver.SetActive(true);
            }
            GameSaveManager.instance.SaveGame();
        }
    }

    /// <param name="timeNum">刻数</param> 
    public string TranslateNumToTimeText(long timeNum)
    {
        // Example: 40000 ticks gives year 1 (remainder 5440), month 1 (remainder 2560) and day 26.
        // The year is shown one-based, so the result is "2年二月二十七".
        long year = timeNum / 34560;//年数
        long month = (timeNum - (year * 34560)) / 2880;
        long day = (timeNum - (year * 34560) - (month * 2880)) / 96;
        return (year + 1) + "年" + TurnNumToLunarMonth(month) + "月" + TurnNumToLunarDay(day);
    }

    /// <param name="timeNum">刻数</param> 
    public string TranslateRoleBornedTime(long timeNum)
    {
        long year = timeNum / 34560;//年数
        long month = (timeNum - (year * 34560)) / 2880;//月数
        long day = (timeNum - (year * 34560) - (month * 2880)) / 96;//天数
        // Continuing the 40000 example, the remaining 64 ticks give 8 时辰 and 0 刻, so the text is
        // "1年1月26天8时辰0刻".
        long hour = (timeNum - (year * 34560) - (month * 2880) - (day * 96)) / 8;//时辰数
        long minute = timeNum - (year * 34560) - (month * 2880) - (day * 96) - (hour * 8);//刻
        string str = year + "年" + month + "月" + day + "天" + hour + "时辰" + minute + "刻";
        // Side effect: currentAge is refreshed every time the birth-time label is built, which
        // UpdateTopTime does on each call.
        Person.GetInstance().currentAge = (int)year;
        return str;
    }

    public long[] GetCurrentTimeArr()
    {
        // All three values are zero-based, unlike the one-based year shown by
        // TranslateNumToTimeText.
        long[] timeArr = new long[3];
        long timeNum = Person.GetInstance().currentTime;
        long year = timeNum / 34560;//年
        long month = (timeNum - (year * 34560)) / 2880;//月
        long day = (timeNum - (year * 34560) - (month * 2880)) / 96;//天
        timeArr[0] = year;
        timeArr[1] = month;
        timeArr[2] = day;

        return timeArr;
    }

    public long GetTimeByYearMonthDay(long year, long month, long day)
    {
        // This is the inverse of the split above. For example, (1, 1, 26) gives 34560 + 2880 +
        // 2496 = 39936, and the leftover 时辰 and 刻 are dropped.
        return (year * 34560) + (month * 2880) + (day * 96);
    }

    public string TurnNumToLunarMonth(long k)
    {
        string month = "";
        // Accepts months 0 to 11. Any other value returns an empty string.
        switch (k)
        {
            case 0:
                month = "正";
                break;
            case 1:
                month = "二";
                break;
            case 2:
                month = "三";
                break;
            case 3:
                month = "四";
                break;
            case 4:
                month = "五";
                break;
            case 5:
                month = "六";
                break;
            case 6:
                month = "七";
                break;
            case 7:
                month = "八";
                break;
            case 8:
                month = "九";
                break;
            case 9:
                month = "十";
                break;
            case 10:
                month = "十一";
                break;
            case 11:
                month = "腊";
                break;
            default:
                break;
        }
        return month;
    }

    public string TurnNumToLunarDay(long k)
    {
        string day = "";
        // Accepts days 0 to 29, matching 30 days per month. Any other value returns an empty
        // string.
        switch (k)
        {
            case 0:
                day = "初一";
                break;
            case 1:
                day = "初二";
                break;
            case 2:
                day = "初三";
                break;
            case 3:
                day = "初四";
                break;
            case 4:
                day = "初五";
                break;
            case 5:
                day = "初六";
                break;
            case 6:
                day = "初七";
                break;
            case 7:
                day = "初八";
                break;
            case 8:
                day = "初九";
                break;
            case 9:
                day = "初十";
                break;
            case 10:
                day = "十一";
                break;
            case 11:
                day = "十二";
                break;
            case 12:
                day = "十三";
                break;
            case 13:
                day = "十四";
                break;
            case 14:
                day = "十五";
                break;
            case 15:
                day = "十六";
                break;
            case 16:
                day = "十七";
                break;
            case 17:
                day = "十八";
                break;
            case 18:
                day = "十九";
                break;
            case 19:
                day = "二十";
                break;
            case 20:
                day = "二十一";
                break;
            case 21:
                day = "二十二";
                break;
            case 22:
                day = "二十三";
                break;
            case 23:
                day = "二十四";
                break;
            case 24:
                day = "二十五";
                break;
            case 25:
                day = "二十六";
                break;
            case 26:
                day = "二十七";
                break;
            case 27:
                day = "二十八";
                break;
            case 28:
                day = "二十九";
                break;
            case 29:
                day = "三十";
                break;
            default:
                break;
        }
        return day;
    }
}
