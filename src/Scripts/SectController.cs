/*
 * Runs the sect screen. It provides singleton access, buttons that open each hall's panel, a rank
 * check for the inner-disciple hall, and the ID plaque showing Person's name, rank and
 * contribution points. It also computes, on Start, the days left until two recurring sect
 * competitions. It shows the promotion reward dialog once the realm index reaches set thresholds.
 * Rewards appear one at a time, and accepting one grants its items and a rank, marks the event
 * done and checks for the next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SectController : MonoBehaviour
{
    public static SectController instance;

    //布告广场
    public GameObject Panel_BuGaoGuangChang;
    //武技阁
    public GameObject Panel_WuJiGe;
    //宗门贡德点
    public GameObject Panel_GongDeDian;
    //宗门身份与贡献度玉牌
    public GameObject YuPaiDetail;
    //傀儡阁
    public GameObject Panel_KuiLeiGe;
    //外门弟子
    public GameObject Panel_WaiMenDiZi;
    //内门弟子
    public GameObject Panel_NeiMenDiZi;
    //集命弟子
    public GameObject Panel_JiMingDiZi;

    public Text YuPaiName;
    public Text YuPaiRole;
    public Text YuPaiPoints;

    //宗门大比倒计时
    //宗门大比每4年一次，有两重类型的大比
    //上一次的年份 间隔几年 月 日
    [Header("上一次的年份 间隔几年 月 日")]
    public long[] date1;
    public long[] date2;
    public Text CountTime1;
    public Text CountTime2;

    public GameObject LevelUpRewardPanel;
    public GameObject NotOpenYetPanel;

    private void Awake()
    {
        //设置单例
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        CalculateSectCompetitionCount();
    }

    //布告广场按钮点击后，布告界面出现
    public void ShowBuGaoGuangChangPanel()
    {
        Panel_BuGaoGuangChang.SetActive(true);
    }


    //玉牌按钮点击后，玉牌详情界面出现
    public void ShowShenFenYuPaiDetail()
    {
        Person person = Person.GetInstance();

        // Acts as a toggle; the labels are refilled only when the plaque becomes visible, so they
        // show current values each time it opens.
        YuPaiDetail.SetActive(!YuPaiDetail.activeSelf);
        if (YuPaiDetail.activeSelf)
        {
            YuPaiName.text = person.personName;
            YuPaiRole.text = person.roleRankArr[person.roleRank];
            YuPaiPoints.text = person.gongxianPoints.ToString();
        }

    }


    //武技阁按钮点击后，武技阁页面出现
    public void ShowWuJiGePanel()
    {
        Panel_WuJiGe.SetActive(true);
    }

    //宗门贡德点按钮点击后，兑换界面出现
    public void ShowGongDeDianPanel()
    {
        Panel_GongDeDian.SetActive(true);
    }

    //宗门傀儡阁进入按钮的点击
    public void ShowKuiLeiGePanel()
    {
        Panel_KuiLeiGe.SetActive(true);
    }

    //外门弟子的barber阁显示
    public void ShowWaiMenDiZiPanel()
    {
        Panel_WaiMenDiZi.SetActive(true);
    }

    //内门弟子的barber阁显示
    public void ShowNeiMenDiZiPanel()
    {
        Person person = Person.GetInstance();
        // The inner hall needs roleRank 2 or more; lower ranks see the not-open panel instead.
        if (person.roleRank >= 2)
        {
            Panel_NeiMenDiZi.SetActive(true);
        }
        else
        {
            NotOpenYetPanel.SetActive(true);
        }

    }

    //集命弟子的barber阁显示
    public void ShowJiMingDiZiPanel()
    {
        Panel_JiMingDiZi.SetActive(true);
    }


    public void CalculateSectCompetitionCount()
    {
        long[] currentDate = TimeController.instance.GetCurrentTimeArr();
        // 年 天 月 日
        //第一类大比
        long lastTime1 = TimeController.instance.GetTimeByYearMonthDay(date1[0], date1[2], date1[3]);
        long currentTime = TimeController.instance.GetTimeByYearMonthDay(currentDate[0], currentDate[1], currentDate[2]);
        
        // Steps forward in whole intervals of 96 × 360 units per year until the date is no longer
        // in the past; the interval must be positive for the loop to end. With a last year of
        // 2000, an interval of 4 and a current year of 2009, it stops at the 2012 date.
        while (lastTime1 < currentTime)
        {
            lastTime1 = lastTime1 + 96 * 360 * date1[1];//日天数为96 月天数为360天
        }
        // Remaining units divided by 96 give whole days left; a competition falling on the current
        // day shows 0.
        CountTime1.text = ((lastTime1 - currentTime) / 96).ToString();

        //第二类大比
        long lastTime2 = TimeController.instance.GetTimeByYearMonthDay(date2[0], date2[2], date2[3]);

        while (lastTime2 < currentTime)
        {
            lastTime2 = lastTime2 + 96 * 360 * date2[1];//日天数为96 月天数为360天
        }
        CountTime2.text = ((lastTime2 - currentTime) / 96).ToString();

    }



    /// <summary>
    /// //这段代码为设定当人物属性到达某个值的时候，引导建立一个新的势力派系
    /// //考核前+ 考核后
    /// //筑基--ok-需改考核通过时间ok-->调整地图界面ok
    /// //结丹--ok-需改考核通过时间-->同样地图界面调整
    /// //元婴--同样
    /// 这段代码目前都是实际运行时执行的，曾想要在存档的时候执行这段代码--废弃
    /// </summary>
    /// 

    public void OpenLevelUpRewardPanel()
    {
        Person person = Person.GetInstance();

        bool[] eventArr = EventData.GetInstance().LevelUpEvent;
        List<List<ItemInfo>> itemList = EventData.GetInstance().LevelUpRewards;

        // Checks events in order and shows only the first unclaimed one whose realm threshold is
        // met: 12 for event 0, 16 for event 1, 20 for event 2.
        for (int i = 0; i < eventArr.Length; i++)
        {
            
            if (eventArr[i] == false && person.fieldIndex >= 12 + i * 4)
            {
                //for运行到这一行时，预设i已经确定，所以无视本次事件(i之前，那么之前运行已经将i定义为true，无视本次)
                //之后碰到满足for新一轮运行实际值才会赋给整形，触发事件

                string phase = "筑基";
                if (i == 1)
                {
                    phase = "结丹";
                }
                if (i == 2)
                {
                    phase = "元婴";
                }
                LevelUpRewardPanel.SetActive(true);
                // The message names the rank roleRankArr[2 + i] and the phase picked for this
                // event.
                LevelUpRewardPanel.transform.Find("bg/Conversation/Text").GetComponent<Text>().text = "恭喜师弟成功晋阶" + phase + ",门内传令晋升你为" + person.roleRankArr[2 + i] + ",特令我前来给师弟送上晋升奖励";
                // Including inactive children lets slots hidden earlier be reused; slots beyond
                // this event's reward count are hidden.
                Image[] Rewards = LevelUpRewardPanel.transform.Find("bg/RewardItems").GetComponentsInChildren<Image>(true);
                for (int j = 0; j < Rewards.Length; j++)
                {
                    if (itemList[i].Count > j)
                    {
                        Rewards[j].gameObject.SetActive(true);
                        Rewards[j].sprite = Resources.Load<Sprite>(itemList[i][j].item.itemImage);
                        Rewards[j].transform.Find("Name").GetComponent<Text>().text = itemList[i][j].item.itemName;
                        Rewards[j].transform.Find("Num").GetComponent<Text>().text = itemList[i][j].num.ToString();
                    }
                    else
                    {
                        Rewards[j].gameObject.SetActive(false);
                    }
                }

                Button AnswerButton = LevelUpRewardPanel.transform.Find("bg/Answer").GetComponent<Button>();
                // Old listeners are cleared so that a reopened panel grants only this event, and
                // only once per click.
                AnswerButton.onClick.RemoveAllListeners();
                // i is copied because the delegate runs later, after the loop has moved on.
                int temp = i;
                AnswerButton.onClick.AddListener(delegate
                {
                    for (int j = 0; j < itemList[temp].Count; j++)
                    {
                        ItemController.AddItemToStorage(itemList[temp][j].item, itemList[temp][j].num, person.storageList);
                    }
                    person.roleRank = person.roleRank + 1;
                    eventArr[temp] = true;
                    // Calling itself again shows the next qualifying event, if any, so several
                    // thresholds crossed at once are rewarded one after another.
                    OpenLevelUpRewardPanel();
                });
                return;
            }
        }
    }

    public void NotOpenYet()
    {
        NotOpenYetPanel.SetActive(true);
    }



}
