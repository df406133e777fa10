/*
 * Drives a sect panel with two features: timed sect tasks and a sect competition tournament. Tasks
 * are parallel arrays indexed by row; choosing a row opens a confirm panel that checks rank, rolls
 * for success, adds contribution points and advances game time. The competition is a chain of
 * panels, and each step wires the button for the next: choose a bracket, draw lots, a seven-match
 * group stage, rounds of 32 and 16 on Finals32, then the last eight, the semifinal and the final
 * on Finals. All player fights share FightVictoryButton and FightDefeatButton, whose listeners are
 * added for every fight and cleared when a stage ends, while hidden Record texts hold the current
 * round between clicks. The placement left in whichRanking chooses the reward once the player
 * stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every panel lookup uses transform.Find with a fixed path under bg, so a missing child throws as
/// soon as its gameObject or component is read.
/// </summary>
public class PanelBuGaoGuangChang : MonoBehaviour
{
    public GameObject FightPanel;
    /// <summary>
    /// Each player fight adds its own listeners to these two buttons, and stages clear them when
    /// they end, so handlers from an earlier fight do not run again on the next result.
    /// </summary>
    public Button FightVictoryButton;
    public Button FightDefeatButton;


    public Button Competition1;
    public Button AttendCompetition1;
    public GameObject RewardInfoPanel;
    /// <summary>
    /// Set to 0 by the first ChooseWay button and 1 by the second; it selects the opponent pools
    /// and which reward table is used.
    /// </summary>
    int whichCompetition;
    /// <summary>
    /// Holds the final placement as text ("1", "2", "4", "8", "16" or "32"); the reward methods
    /// match it exactly, so any other value grants nothing.
    /// </summary>
    public Text whichRanking;
    public GameObject GetRewardPanel;
    public GameObject GetRewardPanel2;
    /// <summary>
    /// Read by index: 0 and 1 by the first bracket, 1 and 2 by the second, so at least three items
    /// must be assigned.
    /// </summary>
    public List<Item> RewardList;

    public Button AttendCompetition2;
    public Text CompetitionYear2;

    /// <summary>
    /// Filled in Awake from the Rows hierarchy; each task row uses three consecutive Text entries.
    /// </summary>
    private Text[] TaskTextArr;
    /// <summary>
    /// Kept as fields because the round of 32 fills players15 on one button click and the round of
    /// 16 reads it on a later click; players3 does the same between the quarterfinal and the final.
    /// </summary>
    private List<Enemy> players15 = new List<Enemy>();
    private List<Enemy> players3 = new List<Enemy>();
    /// <summary>
    /// The five Task arrays are parallel, so index i in each describes the same row; each has 14
    /// entries, so Awake must not find more than 14 rows.
    /// </summary>
    private string[] TaskNameArr = new string[] { "灵药田日常杂事项", "宗门执法基层巡视", "看守宗门各处禁地", "山门物资日常运输", "参与宗门据点争夺", "长期参与据点争夺", "庇护凡人区域除害", "玄阴山脉灵药采集"
            , "指导外门弟子修炼", "外派宗门据点镇守", "长期外派据点镇守", "指导内门弟子修炼", "宗门管理层级任务", "长期管理层级任务"};
    /// <summary>
    /// Duration in days; it is multiplied by 96 when game time is advanced, e.g. 0.25 days becomes
    /// 24.
    /// </summary>
    private float[] TaskNeedTimeArr = new float[] { 0.25f, 1, 5, 15, 60, 360, 10, 10, 20, 1 * 60, 6 * 60, 10, 30, 6 * 60 };
    private int[] TaskGongXianDianArr = new int[] { 1, 4, 20, 60, 240, 1440, 100, 60, 120, 6 * 60, 36 * 60, 300, 15 * 60, 180 * 60 };
    /// <summary>
    /// Success chance in percent; 100 or more skips the roll in ClickConfirmTaskButton.
    /// </summary>
    private int[] TaskProbabilityArr = new int[] { 100, 100, 100, 100, 100, 100, 35, 60, 100, 100, 100, 100, 100, 100 };
    /// <summary>
    /// Minimum roleRank for the task, also used as an index into the player's roleRankArr for the
    /// shown label.
    /// </summary>
    private int[] TaskNeedRoleLevelArr = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2,3, 3, 3 };

    private GameObject ConfirmPanel;

    /// <summary>
    /// Group labels for the lot draw; only the first 24 can be drawn, so the trailing empty entries
    /// are never shown.
    /// </summary>
    private string[] rankArr = new string[] { "天", "地", "玄", "黄", "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸", "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥", "", "", "", "" };


    /// <summary>
    /// Wires the fixed buttons once and fills the task rows; the competition buttons are rewired
    /// each time their panels open.
    /// </summary>
    void Awake()
    {
        Competition1.onClick.AddListener(() =>
        {
            RewardInfoPanel.SetActive(true);
        });

        AttendCompetition1.onClick.AddListener(() =>
        {
            // Disabled before the competition opens so the entry cannot be pressed again; OnEnable
            // and task completion recompute it from the date.
            AttendCompetition1.interactable = false;
            ShowSectCompetitionPanel();
        });

        var player = Person.GetInstance();


        // Texts and Buttons come from the same Rows node, so row i uses Texts i*3 and i*3+1 and
        // Button i, and Text i*3+2 is left unchanged.
        TaskTextArr = transform.Find("bg/SectTask/Content/Rows").GetComponentsInChildren<Text>();
        var beginTaskButtonArr = transform.Find("bg/SectTask/Content/Rows").GetComponentsInChildren<Button>();

        ConfirmPanel = transform.Find("bg/SectTask/ConfirmPanel").gameObject;

        // Three Texts per row, so e.g. 42 Texts give 14 rows.
        int cnt = TaskTextArr.Length / 3;
        for (int i = 0; i < cnt; i++)
        {
            string space = "";
            // Extra padding for rows 1 and 2 lines up the contribution column inside the single
            // row text.
            if (i == 1){ space = "    "; }
            if (i == 2) { space = "  "; }
            TaskTextArr[i * 3].text = TaskNameArr[i] + "    " + TaskNeedTimeArr[i] + "天   " + space + TaskGongXianDianArr[i]+ "    " + TaskProbabilityArr[i]+"%";
            // The required rank is shown through the player's rank names rather than as a number.
            TaskTextArr[i*3+1].text = "等级要求：" + player.roleRankArr[TaskNeedRoleLevelArr[i]];


            // Copy of the loop index for the closure; capturing i directly would give every button
            // the final value of i.
            int temp = i;
            beginTaskButtonArr[i].onClick.AddListener(() =>
            {
                ShowAttendConfirmPanel(temp);
            });
            
        }
    }

    /// <summary>
    /// Runs each time the panel is shown, so the entry buttons match the current game time.
    /// </summary>
    void OnEnable()
    {
        CalculateCompetitionTime(); 
    }
    /// <summary>
    /// Resets both entry buttons to disabled and reopens only the first one on its date, then
    /// writes the next year of the second competition.
    /// </summary>
    void CalculateCompetitionTime()
    {
        var Date1 = SectController.instance.date1;
        var Date2 = SectController.instance.date2;
        AttendCompetition1.interactable = false;
        AttendCompetition2.interactable = false;

        // Entries 1 and 2 of the current time are compared with entries 2 and 3 of Date1; only an
        // exact match enables the first entry button.
        var currentTime = TimeController.instance.GetCurrentTimeArr();

        //初门判断
        if (currentTime[1] == Date1[2] && currentTime[2] == Date1[3])
        {
            AttendCompetition1.interactable = true;
        }

        // Date2[0] acts as a start and Date2[1] as a period, giving the next start after current
        // entry 0. With integer entries, start 10, period 3 and current 14 give 10 + (4 / 3 + 1) *
        // 3 = 16, and current 16 gives 19, so an exact hit already points to the following one.
        CompetitionYear2.text = ((Date2[0] + ((currentTime[0] - Date2[0]) / Date2[1] + 1) * Date2[1])).ToString();
    }


    /// <summary>
    /// Listeners are replaced rather than added because this runs every time the entry button is
    /// pressed.
    /// </summary>
    void ShowSectCompetitionPanel()
    {
        var panel = transform.Find("bg/CompetitionPanel").gameObject;

        panel.SetActive(true);

        var ChooseButtonArr = panel.transform.Find("ChooseWay").GetComponentsInChildren<Button>();

        ChooseButtonArr[0].onClick.RemoveAllListeners();
        // Bracket 0 needs roleRank exactly 1 and bracket 1 exactly 2; whichCompetition is set
        // before the check, so it changes even when the rank check fails.
        ChooseButtonArr[0].onClick.AddListener(() =>
        {
            whichCompetition = 0;
            ShowChouQianPanel(1);
        });

        ChooseButtonArr[1].onClick.RemoveAllListeners();
        ChooseButtonArr[1].onClick.AddListener(() =>
        {
            whichCompetition = 1;
            ShowChouQianPanel(2);
        });
    }


    /// <summary>
    /// Requires an exact rank match, unlike tasks, which accept any rank at or above the
    /// requirement, so a higher rank is turned away too.
    /// </summary>
    private void ShowChouQianPanel(int i)
    {
        var player = Person.GetInstance();

        if (i != player.roleRank)
        {
            var LevelFail = transform.Find("bg/CompetitionPanel/LevelNotMatch").gameObject;
            LevelFail.SetActive(true);

            LevelFail.transform.Find("Info").GetComponent<Text>().text = "你不是" + player.roleRankArr[i] + "\n无法参加!";
            return;
        }

        var chouQian = transform.Find("bg/CompetitionPanel/ChouQian").gameObject;
        chouQian.SetActive(true);


        // Takes the first Button found under the lot panel in hierarchy order.
        var chouQianButton = chouQian.GetComponentInChildren<Button>();

        chouQianButton.onClick.RemoveAllListeners();
        chouQianButton.onClick.AddListener(() =>
        {
            ShowDivideGroupPanel(chouQian);
        });
    }

    /// <summary>
    /// Drawing lots costs 96 time units, the same amount a one-day task charges.
    /// </summary>
    private void ShowDivideGroupPanel(GameObject panel)
    {
        TimeController.instance.UpdateTopTime(24 * 4);

        panel.SetActive(false);

        var divide = transform.Find("bg/CompetitionPanel/DivideGroupResult").gameObject;

        divide.SetActive(true);

        // Images 1 to 24 are the group tiles and index 0 is never recoloured, so the array must
        // hold at least 25 Images.
        var groupArr = divide.GetComponentsInChildren<Image>();
        // The integer Random.Range excludes the maximum, so idx is 1 to 24; label rankArr[idx - 1]
        // and Image idx are the same group, e.g. idx 3 shows rankArr[2] and colours Image 3.
        int idx = UnityEngine.Random.Range(1, 25);
        divide.transform.Find("DivideGroupText").GetComponent<Text>().text = "你被分到了" + rankArr[idx - 1] + "组";
        var chooseColor = new Color((float)(220.0 / 255.0), (float)(100.0 / 255.0), (float)(70.0 / 255.0), 1f);
        var normalColor = new Color((float)(58.0 / 255.0), (float)(54.0 / 255.0), (float)(54.0 / 255.0), 1f);

        for (int i = 1; i < 25; i++)
        {
            if (i == idx)
            {
                groupArr[i].color = chooseColor;
            }
            else
            {
                groupArr[i].color = normalColor;
            }
        }

        var fightButton = divide.GetComponentInChildren<Button>();

        fightButton.onClick.RemoveAllListeners();
        fightButton.onClick.AddListener(() =>
        {
            ShowFightInGroupPanel(divide);
        });
    }

    /// <summary>
    /// Builds a fresh group of seven opponents plus the player and resets the counters; FightTimes
    /// doubles as the count of player matches already started and is parsed back by
    /// FightWithGroupEnemy.
    /// </summary>
    private void ShowFightInGroupPanel(GameObject panel)
    {
        panel.SetActive(false);

        var fight = transform.Find("bg/CompetitionPanel/FightInGroup").gameObject;

        fight.SetActive(true);
        var FightOrder = fight.transform.Find("FightOrder").GetComponent<Text>();
        var EnemyNameText = fight.transform.Find("EnemyNameText").GetComponent<Text>();
        var FightTimes = fight.transform.Find("FightTimes").GetComponent<Text>();
        FightTimes.text = "0";

        var WinTimes = fight.transform.Find("WinTimes").GetComponent<Text>();
        WinTimes.text = "0";

        var RankingText = fight.transform.Find("RankingTable").GetComponentsInChildren<Text>();

        //初始化位次表
        FightOrder.text = "你的小组赛第1场比赛";


        //初始化七个对手
        var eList = new List<Enemy>();

        // If whichCompetition is neither 0 nor 1 the list stays empty and the loops below index
        // past its end; ChooseNFromList must return at least seven enemies.
        if (whichCompetition == 0)
        {
            eList = EnemyData.ChooseNFromList(7, EnemyData.GetInstance().WaiMenDiZiArr);

        }
        else if (whichCompetition == 1)
        {
            print("是内门啊");
            eList = EnemyData.ChooseNFromList(7, EnemyData.GetInstance().NeiMenDiZiArr);

        }


        // Slots 0 to 6 hold the opponents and slot 7 the player, built as an Enemy with fixed
        // stats so the ranking code treats every entry alike.
        var pointArr = new FightPoint[8];

        for (int i = 0; i < 7; i++)
        {
            pointArr[i] = new FightPoint(eList[i]);
        }

        var player = Person.GetInstance();
        var playerEnemy = new Enemy(null, player.personName,300, 20, 300, "", "", 40, 25, 350, 80, -1, 2, true);

        pointArr[7] = new FightPoint(playerEnemy);

        // All 21 pairs among the seven opponents go through FightPoint.ComparerTwoEnemy now; the
        // player's seven results are added one per fight through RecordRoleFightResult.
        for (int i = 0; i < 7; i++)
        {
            for (int j = i + 1; j < 7; j++)
            {
                FightPoint.ComparerTwoEnemy(pointArr[i], pointArr[j]);
            }
        }

        // This first refresh also clears the shared result buttons' listeners, so nothing from an
        // earlier stage stays attached.
        FreshFightInGroupRankingTable(RankingText, pointArr);

        // The player meets the opponents from the end of the list, eList[6] first and eList[0]
        // last.
        EnemyNameText.text = "对手：" + eList[6].enemyName;

        var fightButton = fight.transform.Find("FightButton").GetComponent<Button>();
        fightButton.gameObject.SetActive(true);

        fightButton.onClick.RemoveAllListeners();
        fightButton.onClick.AddListener(() =>
        {
            FightWithGroupEnemy(FightTimes, WinTimes, eList, RankingText, pointArr, EnemyNameText, FightOrder);
        });
    }

    /// <summary>
    /// Sorts pointArr in place with the best entry first and writes one row of four Texts per
    /// entry, so RankingText needs at least 32 Texts.
    /// </summary>
    void FreshFightInGroupRankingTable(Text[] RankingText, FightPoint[] pointArr)
    {
        var mainTextColor = new Color((float)(220.0 / 255.0), (float)(100.0 / 255.0), (float)(70.0 / 255.0), 1f);
        var normalTextColor = new Color((float)(50.0 / 255.0), (float)(50.0 / 255.0), (float)(50.0 / 255.0), 1f);

        //对怪物排序
        int size = 8;
        // Each pass finds the weakest entry among the first 8 - i (fewest wins, ties going to more
        // losses) and swaps it to slot 7 - i, so slot 0 ends as the group leader. E.g. two 3-win
        // entries with 1 and 2 losses: the one with 2 losses moves further back.
        for (int i = 0; i < size; i++)
        {
            int idx = 0;
            for (int j = 1; j < size - i; j++)
            {
                if (pointArr[j].winNum < pointArr[idx].winNum)
                {
                    idx = j;
                }

                // Also reached when j has just become idx; loseNum is then equal and idx stays.
                if (pointArr[j].winNum == pointArr[idx].winNum)
                {
                    idx = pointArr[j].loseNum > pointArr[idx].loseNum ? j : idx;
                }
            }

            var temp = pointArr[idx];
            pointArr[idx] = pointArr[7 - i];
            pointArr[7 - i] = temp;
        }


        //排序不影响后续比赛，允许换位
        for (int i = 0; i < size; i++)
        {
            // Row columns: name, wins/losses, wins, place.
            RankingText[i * 4].text = pointArr[i].enemy.enemyName;

            // The player's row is found by name, so an opponent with the same name would be
            // highlighted too.
            if (pointArr[i].enemy.enemyName.Equals(Person.GetInstance().personName))
            {
                RankingText[i * 4].color = mainTextColor;

            }
            else
            {
                RankingText[i * 4].color = normalTextColor;
            }

            RankingText[i * 4 + 1].text = pointArr[i].winNum + "/" + pointArr[i].loseNum;
            RankingText[i * 4 + 2].text = pointArr[i].winNum.ToString();
            RankingText[i * 4 + 3].text = (i + 1).ToString();
        }


        // Clears the listeners of the fight that just reported, even when this runs inside one of
        // them; the next FightWithGroupEnemy call adds new ones.
        FightVictoryButton.onClick.RemoveAllListeners();
        FightDefeatButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Starts the next group match and attaches its result handlers; the counter advances at once,
    /// before any result, so the labels already show the following match.
    /// </summary>
    private void FightWithGroupEnemy(Text FightTimes, Text winTimes, List<Enemy> eList, Text[] RankingText, FightPoint[] pointArr, Text EnemyNameText, Text FightOrder)
    {
        var time = Convert.ToInt32(FightTimes.text);

        PersonController.instance.ShowFightPanel();

        // time 0 fights eList[6] and time 6 fights eList[0].
        FightController.instance.BeginFight(eList[6 - time], false);

        // The lambdas capture time, so each records against this match's opponent even though
        // FightTimes has already moved on.
        FightVictoryButton.onClick.AddListener(() =>
        {
            FightPoint.RecordRoleFightResult(pointArr, eList[6 - time], true);
            winTimes.text = (Convert.ToInt32(winTimes.text) + 1).ToString();

            FreshFightInGroupRankingTable(RankingText, pointArr);
        });

        FightDefeatButton.onClick.AddListener(() =>
        {
            FightPoint.RecordRoleFightResult(pointArr, eList[6 - time], false);
            FreshFightInGroupRankingTable(RankingText, pointArr);
        }
        );

        FightTimes.text = (time + 1).ToString();

        // E.g. time 0: the label shows match 2 and the next opponent is eList[5].
        if (time < 6)
        {
            FightOrder.text = "你的小组赛第" + (time + 2) + "场比赛";
            EnemyNameText.text = "对手：" + eList[6 - time - 1].enemyName;
        }
        else if (time == 6)//战斗7次结束
        {
            FightOrder.text = "";
            EnemyNameText.text = "";

            // After the seventh match the fight button is hidden and the decision waits for that
            // match's result.
            var fightButton = transform.Find("bg/CompetitionPanel/FightInGroup/FightButton").GetComponent<Button>();
            var nextButton = transform.Find("bg/CompetitionPanel/FightInGroup/NextStageButton").GetComponent<Button>();
            var stopButton = transform.Find("bg/CompetitionPanel/FightInGroup/StopStageButton").GetComponent<Button>();

            fightButton.gameObject.SetActive(false);

            UnityEngine.Events.UnityAction showNextStage = () =>
            {//第七场的结果记入排名之后，再看是否小组第一
            // Only first place advances; second place and below get the stop button.
            if (pointArr[0].enemy.enemyName.Equals(Person.GetInstance().personName)){
                nextButton.gameObject.SetActive(true);
                stopButton.gameObject.SetActive(false);

                nextButton.onClick.RemoveAllListeners();
                nextButton.onClick.AddListener(() =>
                {
                    ShowFinals32Panel();
                });
            }
            else
            {
                nextButton.gameObject.SetActive(false);
                stopButton.gameObject.SetActive(true);
            }
            };
            // Added after the recording listener, so when either result fires the ranking has
            // already been resorted and pointArr[0] is the group winner.
            FightVictoryButton.onClick.AddListener(showNextStage);
            FightDefeatButton.onClick.AddListener(showNextStage);
        }
    }



    /// <summary>
    /// Fills the 32 bracket slots with the player in slot 0 and 31 elite opponents; the player's
    /// first opponent, eList[0], sits in slot 1 beside them.
    /// </summary>
    private void ShowFinals32Panel()
    {
        var Finals32 = transform.Find("bg/CompetitionPanel/Finals32").gameObject;

        Finals32.SetActive(true);

        // Text layout: 0 to 31 entrants, 32 to 47 the 16 round-one winners (32 for the player's
        // pair, 33 + k for pair k), 48 to 55 the eight round-two winners (48 for the player's
        // side, 49 + k), which is the 56 cleared below.
        var playerArr = Finals32.GetComponentsInChildren<Text>();
        for (int i = 0; i < 5 * 11 + 1; i++)
        {
            playerArr[i].text = "";
        }

        var eList = new List<Enemy>();
        if(whichCompetition == 0)
        {
            eList = EnemyData.ChooseNFromList(31, EnemyData.GetInstance().WaiMenDiZiJingYingArr);
        }
        else if(whichCompetition == 1)
        {
            eList = EnemyData.ChooseNFromList(31, EnemyData.GetInstance().NeiMenDiZiJingYingArr);
        }
        for (int i = 0; i < 32; i++)
        {

            if(i==0)
            playerArr[0].text = Person.GetInstance().personName;
            else
            playerArr[i].text = eList[i-1].enemyName;
        }

        var fightButton = Finals32.transform.Find("FightButton").GetComponent<Button>();
        fightButton.gameObject.SetActive(true);
        // The text is reset because the round of 16 renames this button when it leads to the last
        // eight.
        fightButton.GetComponentInChildren<Text>().text = "下一场战斗";
        fightButton.onClick.RemoveAllListeners();
        fightButton.onClick.AddListener(() =>
        {
            FromFinals32To8(playerArr, eList);
        });

    }

    /// <summary>
    /// Each click plays one player round chosen by the Record text: "1" is the round of 32, "2" the
    /// round of 16. Record only becomes "2" inside the victory handler, which runs after the fight,
    /// so one click never runs both rounds.
    /// </summary>
    private void FromFinals32To8(Text[] playerArr, List<Enemy> eList)
    {
        var Finals32 = transform.Find("bg/CompetitionPanel/Finals32").gameObject;
        var Record = transform.Find("bg/CompetitionPanel/Finals32/Record").GetComponent<Text>();
        var FightButton = transform.Find("bg/CompetitionPanel/Finals32/FightButton").GetComponent<Button>();
        var StopAndGetReward = transform.Find("bg/CompetitionPanel/Finals32/StopAndGetReward").GetComponent<Button>();

        FightButton.gameObject.SetActive(true);
        StopAndGetReward.gameObject.SetActive(false);

        var player = Person.GetInstance();
        var players7 = new List<Enemy>();

        if (Record.text.Equals("1"))
        {
            // Cleared so a new tournament does not keep winners from the previous one.
            players15.Clear();

            PersonController.instance.ShowFightPanel();

            FightController.instance.BeginFight(eList[0], false);
            // Victory does not clear the listeners; the round-of-16 branch removes them before
            // adding its own.
            FightVictoryButton.onClick.AddListener(() =>
            {
                playerArr[32].text = player.personName;
                Record.text = "2";
            });
            FightDefeatButton.onClick.AddListener(() =>
            {
                playerArr[32].text = eList[0].enemyName;
                FightButton.gameObject.SetActive(false);
                whichRanking.text = "32";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals32.SetActive(false);
                    ShowGetRewardPanel(); 
                });

                // Reset so a later tournament starts again from the round of 32.
                Record.text = "1";

                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            }
            );
            // The other 15 pairs, eList[1] with eList[2] up to eList[29] with eList[30], are
            // decided without a fight: the higher enemyHuDun times firstAttack wins and a tie goes
            // to the second. E.g. 50 × 3 = 150 against 40 × 4 = 160 sends eList[2] to slot 33 and
            // to players15[0].
            for (int i = 0; i < 15; i++)
            {
                if (eList[2 * i + 1].enemyHuDun * eList[2 * i + 1].firstAttack > eList[2 * i + 2].enemyHuDun * eList[2 * i + 2].firstAttack)
                {
                    playerArr[33 + i].text =eList[2 * i + 1].enemyName;
                    players15.Add(eList[2 * i + 1]);
                }
                else
                {
                    playerArr[33 + i].text = eList[2 * i + 2].enemyName;
                    players15.Add(eList[2 * i +2]);
                }
            }
        }
        if (Record.text.Equals("2"))
        {
            // Reset at once so any later click, after a loss or in a new tournament, starts at the
            // round of 32.
            Record.text = "1";
            FightVictoryButton.onClick.RemoveAllListeners();
            FightDefeatButton.onClick.RemoveAllListeners();

            PersonController.instance.ShowFightPanel();

            // players15[0] is the winner of the pair beside the player, eList[1] or eList[2].
            FightController.instance.BeginFight(players15[0], false);

            FightVictoryButton.onClick.AddListener(() =>
            {
                playerArr[48].text = player.personName;

                // The same FightButton is reused: its round handler is replaced by one that opens
                // the Finals panel.
                FightButton.onClick.RemoveAllListeners();
                FightButton.GetComponentInChildren<Text>().text = "进入8强战";

                FightButton.onClick.AddListener(() =>
                {
                    Finals32.SetActive(false);
                    // players7 is filled by the loop below in this same call, so it is complete
                    // before this handler can run.
                    ShowFinalsPanel(players7);
                });
                
            });
            FightDefeatButton.onClick.AddListener(() =>
            {
                playerArr[48].text = players15[0].enemyName;

                FightButton.gameObject.SetActive(false);
                whichRanking.text = "16";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals32.SetActive(false);
                    ShowGetRewardPanel();
                });

                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            }
             );


            // Pairs players15[1]/[2] up to [13]/[14] are decided by the same product rule; winners
            // go to slots 49 to 55 and into players7 in order.
            for (int i = 0; i < 7; i++)
            {
                if (players15[2 * i + 1].enemyHuDun * players15[2 * i + 1].firstAttack > players15[2 * i + 2].enemyHuDun * players15[2 * i + 2].firstAttack)
                {
                    playerArr[49 + i].text = players15[2 * i + 1].enemyName;
                    players7.Add(players15[2 * i + 1]);
                }
                else
                {
                    playerArr[49 + i].text = players15[2 * i + 2].enemyName;
                    players7.Add(players15[2 * i + 2]);
                }
            }
        }
    }

    /// <summary>
    /// Clears the handlers left by the round-of-16 win and lays out eight entrants: the player in
    /// slot 0 and players7 in slots 1 to 7.
    /// </summary>
    private void ShowFinalsPanel(List<Enemy> players7)
    {
        FightVictoryButton.onClick.RemoveAllListeners();
        FightDefeatButton.onClick.RemoveAllListeners();

        var Finals = transform.Find("bg/CompetitionPanel/Finals").gameObject;

        Finals.SetActive(true);

        // Text layout: 0 to 7 entrants, 8 to 11 the four semifinalists (8 for the player's pair, 9
        // + k), 12 and 13 the two finalists, the 14 cleared below.
        var playerArr = Finals.GetComponentsInChildren<Text>();
        for (int i = 0; i < 4 * 3 + 1 + 1; i++)
        {
            playerArr[i].text = "";
        }

        for (int i = 0; i < 8; i++)
        {

            if (i == 0)
                playerArr[0].text = Person.GetInstance().personName;
            else
                playerArr[i].text = players7[i - 1].enemyName;
        }

        var fightButton = Finals.transform.Find("FightButton").GetComponent<Button>();

        fightButton.gameObject.SetActive(true);
        fightButton.onClick.RemoveAllListeners();
        fightButton.onClick.AddListener(() =>
        {
            FromFinals8ToChampion(playerArr, players7);
        });
    }
    /// <summary>
    /// Works like FromFinals32To8 over three rounds: Record "1" is the quarterfinal, "2" the
    /// semifinal, "3" the final; a win moves Record on inside the victory handler, while a loss or
    /// the final resets it to "1".
    /// </summary>
    private void FromFinals8ToChampion(Text[] playerArr, List<Enemy> players7)
    {
        var Finals = transform.Find("bg/CompetitionPanel/Finals").gameObject;
        var Record = transform.Find("bg/CompetitionPanel/Finals/Record").GetComponent<Text>();
        var FightButton = transform.Find("bg/CompetitionPanel/Finals/FightButton").GetComponent<Button>();
        var StopAndGetReward = transform.Find("bg/CompetitionPanel/Finals/StopAndGetReward2").GetComponent<Button>();
        FightButton.gameObject.SetActive(true);
        StopAndGetReward.gameObject.SetActive(false);

        var player = Person.GetInstance();

        if (Record.text.Equals("1"))
        {
            // Cleared for the same reason as players15.
            players3.Clear();
            PersonController.instance.ShowFightPanel();
            FightController.instance.BeginFight(players7[0], false);
            FightVictoryButton.onClick.AddListener(() =>
            {
                playerArr[8].text = player.personName;
                Record.text = "2";
            });
            FightDefeatButton.onClick.AddListener(() =>
            {
                playerArr[8].text = players7[0].enemyName;
                FightButton.gameObject.SetActive(false);
                whichRanking.text = "8";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals.SetActive(false);
                    ShowGetRewardPanel();
                });

                Record.text = "1";

                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            }
            );
            // Pairs players7[1]/[2], [3]/[4] and [5]/[6] are decided by the product rule into
            // slots 9 to 11 and players3.
            for (int i = 0; i < 3; i++)
            {
                if (players7[2 * i + 1].enemyHuDun * players7[2 * i + 1].firstAttack > players7[2 * i + 2].enemyHuDun * players7[2 * i + 2].firstAttack)
                {
                    playerArr[9 + i].text = players7[2 * i + 1].enemyName;
                    players3.Add(players7[2 * i + 1]);
                }
                else
                {
                    playerArr[9 + i].text = players7[2 * i + 2].enemyName;
                    players3.Add(players7[2 * i + 2]);
                }
            }
        }
        if (Record.text.Equals("2"))
        {
            FightVictoryButton.onClick.RemoveAllListeners();
            FightDefeatButton.onClick.RemoveAllListeners();

            PersonController.instance.ShowFightPanel();

            // players3[0] is the winner of the quarterfinal beside the player's.
            FightController.instance.BeginFight(players3[0], false);

            FightVictoryButton.onClick.AddListener(() =>
            {
                playerArr[12].text = player.personName;
                Record.text = "3";
            });
            FightDefeatButton.onClick.AddListener(() =>
            {
                playerArr[12].text = players3[0].enemyName;
                Record.text = "1";


                FightButton.gameObject.SetActive(false);
                whichRanking.text = "4";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals.SetActive(false);
                    ShowGetRewardPanel();
                });

                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            }
            );

            // The other semifinal uses the same product rule, a tie going to players3[2]; the
            // winner's name fills slot 13.
            if (players3[1].enemyHuDun * players3[1].firstAttack > players3[2].enemyHuDun * players3[2].firstAttack)
            {
                playerArr[13].text = players3[1].enemyName;
            }
            else
            {
                playerArr[13].text = players3[2].enemyName;
                players3[1] = players3[2];//决赛的对手为另一半区的胜者
            }

        }

        if (Record.text.Equals("3"))
        {
            // Reset at once because both outcomes of the final end the tournament.
            Record.text = "1";
            FightVictoryButton.onClick.RemoveAllListeners();
            FightDefeatButton.onClick.RemoveAllListeners();

            PersonController.instance.ShowFightPanel();

            FightController.instance.BeginFight(players3[1], false);

            // The final only sets placement 1 or 2 and offers the reward; no bracket slot shows
            // the champion.
            FightVictoryButton.onClick.AddListener(() =>
            {

                FightButton.gameObject.SetActive(false);
                whichRanking.text = "1";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals.SetActive(false);
                    ShowGetRewardPanel();
                });
                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            });
            FightDefeatButton.onClick.AddListener(() =>
            {
                FightButton.gameObject.SetActive(false);
                whichRanking.text = "2";

                StopAndGetReward.gameObject.SetActive(true);
                StopAndGetReward.onClick.RemoveAllListeners();
                StopAndGetReward.onClick.AddListener(() =>
                {
                    Finals.SetActive(false);
                    ShowGetRewardPanel();
                });

                FightVictoryButton.onClick.RemoveAllListeners();
                FightDefeatButton.onClick.RemoveAllListeners();
            }
            );
        }
    }


    /// <summary>
    /// Dispatches on the bracket chosen at the start; any other whichCompetition shows nothing.
    /// </summary>
    private void ShowGetRewardPanel()
    {
        if (whichCompetition == 0)
        {
            ShowGetRewardPanel_1();
        }
        else if (whichCompetition == 1)
        {
            ShowGetRewardPanel_2();
        }
    }
    /// <summary>
    /// Grants the first bracket's reward as soon as the panel opens; the GetRewardButton only
    /// reveals the ConfirmReward child. E.g. placement "8" adds six of RewardList[1] and 1200
    /// contribution points.
    /// </summary>
    private void ShowGetRewardPanel_1()
    {
        var player = Person.GetInstance();
        GetRewardPanel.SetActive(true);
        var WhichRankingText = GetRewardPanel.transform.Find("WhichRankingText").GetComponent<Text>();
        if (whichRanking.text.Equals("1"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了第一名！";

            ItemController.AddItemToStorage(RewardList[0], 3, player.storageList);

            player.gongxianPoints += 8000;

            // The memory flag is set only for first place.
            MemoryData.GetInstance().haveBeenWaiMenNo1 = true;
        }
        if (whichRanking.text.Equals("2"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了第二名！";
            ItemController.AddItemToStorage(RewardList[0], 1, player.storageList);

            player.gongxianPoints += 4000;
        }
        if (whichRanking.text.Equals("4"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了四强！";
            ItemController.AddItemToStorage(RewardList[0], 1, player.storageList);

            player.gongxianPoints += 2000;
        }
        if (whichRanking.text.Equals("8"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了八强！";
            ItemController.AddItemToStorage(RewardList[1], 6, player.storageList);

            player.gongxianPoints += 1200;

        }
        if (whichRanking.text.Equals("16"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了十六强！";
            ItemController.AddItemToStorage(RewardList[1], 3, player.storageList);

            player.gongxianPoints += 400;
        }
        // The rounds of 16 and 32 give the same reward.
        if (whichRanking.text.Equals("32"))
        {
            WhichRankingText.text = "恭喜，本次宗门外门大比你获得了三十二强！";
            ItemController.AddItemToStorage(RewardList[1], 3, player.storageList);

            player.gongxianPoints += 400;
        }

        var ButtonGetReward = GetRewardPanel.transform.Find("GetRewardButton").GetComponent<Button>();
        ButtonGetReward.onClick.RemoveAllListeners();
        ButtonGetReward.onClick.AddListener(() =>
        {
            GetRewardPanel.transform.Find("ConfirmReward").gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// Same flow with larger rewards, from 16000 points and two of RewardList[2] for first place
    /// down to 2000 points and twenty of RewardList[1] for the rounds of 16 and 32.
    /// </summary>
    private void ShowGetRewardPanel_2()
    {
        var player = Person.GetInstance();
        GetRewardPanel2.SetActive(true);
        var WhichRankingText = GetRewardPanel2.transform.Find("WhichRankingText").GetComponent<Text>();
        if (whichRanking.text.Equals("1"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了第一名！";

            ItemController.AddItemToStorage(RewardList[2], 2, player.storageList);

            player.gongxianPoints += 16000;

            MemoryData.GetInstance().haveBeenNeiMenNo1 = true;
        }
        if (whichRanking.text.Equals("2"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了第二名！";
            ItemController.AddItemToStorage(RewardList[2], 1, player.storageList);

            player.gongxianPoints += 12000;
        }
        if (whichRanking.text.Equals("4"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了四强！";
            ItemController.AddItemToStorage(RewardList[2], 1, player.storageList);

            player.gongxianPoints += 6000;
        }
        if (whichRanking.text.Equals("8"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了八强！";
            ItemController.AddItemToStorage(RewardList[1], 40, player.storageList);

            player.gongxianPoints += 4000;

        }
        if (whichRanking.text.Equals("16"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了十六强！";
            ItemController.AddItemToStorage(RewardList[1], 20, player.storageList);

            player.gongxianPoints += 2000;
        }
        if (whichRanking.text.Equals("32"))
        {
            WhichRankingText.text = "恭喜，本次宗门内门大比你获得了三十二强！";
            ItemController.AddItemToStorage(RewardList[1], 20, player.storageList);

            player.gongxianPoints += 2000;
        }

        var ButtonGetReward = GetRewardPanel2.transform.Find("GetRewardButton").GetComponent<Button>();
        ButtonGetReward.onClick.RemoveAllListeners();
        ButtonGetReward.onClick.AddListener(() =>
        {
            GetRewardPanel2.transform.Find("ConfirmReward").gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// Any rank at or above TaskNeedRoleLevelArr[i] may take the task; below it the LevelNotEnough
    /// child is shown and no confirm text is written.
    /// </summary>
    private void ShowAttendConfirmPanel(int i)
    {
        ConfirmPanel.SetActive(true);

        if(Person.GetInstance().roleRank < TaskNeedRoleLevelArr[i])
        {
            ConfirmPanel.transform.Find("LevelNotEnough").gameObject.SetActive(true);
        }
        else
        {
            ConfirmPanel.transform.Find("Info/ConfirmInfo").GetComponent<Text>().text = "确认进行" + TaskNameArr[i] + "吗？\n耗时：" + TaskNeedTimeArr[i] + "天\n预计可得贡献点："
                + TaskGongXianDianArr[i] + "\n预计任务完成概率：" + TaskProbabilityArr[i] + "%";

            var button = ConfirmPanel.transform.Find("Info/ConfirmButton").GetComponent<Button>();

            button.onClick.RemoveAllListeners();
            // Rewired on every open so the button confirms the task just chosen rather than an
            // earlier one.
            button.onClick.AddListener(() =>
            {
                ClickConfirmTaskButton(i);
            });
        }
    }

    /// <summary>
    /// Resolves the task at once (result text, contribution points, elapsed time), then refreshes
    /// what depends on the date.
    /// </summary>
    public void ClickConfirmTaskButton(int i)
    {
        ConfirmPanel.transform.Find("Result").gameObject.SetActive(true);
        // Tasks at 100 percent or more skip the roll.
        if (TaskProbabilityArr[i] >= 100)
        {
            ConfirmPanel.transform.Find("Result/ResultInfo").GetComponent<Text>().text =
                "<b><size=60>任务完成成功！</size></b>" + "\n\n获得贡献点：" + TaskGongXianDianArr[i];
            // 96 time units per task day, e.g. 15 days advance 1440.
            TimeController.instance.UpdateTopTime((long)(TaskNeedTimeArr[i] * 96));
            Person.GetInstance().gongxianPoints += TaskGongXianDianArr[i];
        }
        else
        {
            var resultText = ConfirmPanel.transform.Find("Result/ResultInfo").GetComponent<Text>();
            // The integer overload excludes the maximum, so pro runs 1 to 100; with a chance of
            // 35, rolls 1 to 35 succeed, exactly 35 percent.
            int pro = UnityEngine.Random.Range(1, 100 + 1);
            if (pro <= TaskProbabilityArr[i])
            {
                resultText.text = "<b><size=60>任务完成成功！</size></b>" + "\n\n获得贡献点：" + TaskGongXianDianArr[i];
                Person.GetInstance().gongxianPoints += TaskGongXianDianArr[i];
            }
            else
            {
                resultText.text = "<b><size=60>任务完成失败！</size></b>";
            }

            // Time is spent whether the task succeeds or fails.
            TimeController.instance.UpdateTopTime((long)(TaskNeedTimeArr[i] * 96));
        }

        // Time has moved, so the competition entry button and the sect's competition count are
        // recomputed.
        CalculateCompetitionTime();
        SectController.instance.CalculateSectCompetitionCount();
    }
}
