/*
 * Drives the world map and its story events in a Unity scene. Awake builds a fixed tree of
 * Location nodes, with ranks running from 5 at the top to 1 at the deepest areas, and binds the
 * starting map's buttons to child locations; Start parses the story text asset into one
 * conversation list per event. Clicking a map entry either shows a path arrow and a travel-time
 * confirmation or, when that entry is already the current spot, enters it through
 * OpenGoalLocation, which updates currentLocaList, currentLocation and the visible map. In a leaf
 * area, ClickFindEventButton spends game time, rolls for events from EventData and otherwise
 * reveals hidden markers, while ReturnToHigherMap undoes a visit and steps back up the tree.
 * Events play through OpenNextConversation, which strips control prefixes from each line, applies
 * their effects and wires the answer buttons to the next conversation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldController : MonoBehaviour
{
    /// <summary>
    /// One public list per item category; as public fields of a MonoBehaviour, Unity serializes
    /// them so they can be filled in the Inspector.
    /// </summary>
    public List<Item> DanYaoList = new List<Item>();
    public List<Item> WuJiList = new List<Item>();
    public List<Item> GongFaList = new List<Item>();
    public List<Item> WuQiList = new List<Item>();
    public List<Item> CaiLiaoList = new List<Item>();
    public List<Item> HuoBiList = new List<Item>();
    public List<Item> XinWuList = new List<Item>();
    public List<Item> LingChongList = new List<Item>();
    public List<Item> QiTaList = new List<Item>();

    /// <summary>
    /// Singleton reference, set by the first WorldController to run Awake.
    /// </summary>
    public static WorldController instance;
    private List<Location> locationList = new List<Location>();
    /// <summary>
    /// Holds, at index rank-1, the location selected at each rank. Awake seeds index 0 with null
    /// and indices 1 to 4 with the starting chain from the sect up to the continent.
    /// OpenGoalLocation rewrites it and reads index rank-2 to find where to place the player
    /// marker.
    /// </summary>
    public List<Location> currentLocaList = new List<Location>();
    public GameObject NotOpenYetPanel;
    public Toggle Sect;

    public Text MapTitleText;
    public Image YourPosition;
    public GameObject HigherMapButton;
    public GameObject pathArrows;
    /// <summary>
    /// The arrow images under pathArrows, in child order; ShowPathArrows uses the first four, one
    /// per direction.
    /// </summary>
    private Image[] pathArrowsArr;
    public GameObject XuanYinShanMaiArea;
    public GameObject ZhenLingShiJie;
    public GameObject JiuChongTianPanel;
    public GameObject BeiChenDaLu;
    /// <summary>
    /// The previous and current entry buttons are kept so that opening a confirmation dialog on one
    /// entry can close the dialog left open on the other.
    /// </summary>
    private Button olderEntry;
    private Button currentEntry;
    /// <summary>
    /// After OpenGoalLocation this is either the child the marker stands on, when a map with
    /// children is shown, or the shown area itself, when it is a leaf. ReturnToHigherMap tells the
    /// two apart by whether YourPosition is visible.
    /// </summary>
    public Location currentLocation;
    /// <summary>
    /// The sect node is built with no map object, so it is never shown through itsObject and is
    /// entered by switching the Sect toggle instead.
    /// </summary>
    private Location LXuanTianZong;

    public GameObject EventFinder;
    public GameObject SomethingWillHappenPanel;
    public Text FindEventTimeText;
    public Text EventPrinter;
    /// <summary>
    /// Parallel to FindEventTimeCost: index n gives the label and the time charge of the (n+1)th
    /// search in the current area, and every search from the sixth on is clamped to index 5.
    /// </summary>
    private string[] FindEventTimeStr = new string[] { "4时辰", "4时辰", "3天", "3天", "15天", "1个月" };
    private long[] FindEventTimeCost = new long[] { 32, 32, 288, 288, 1440, 2880 };
    /// <summary>
    /// Number of searches done in the current area; OpenGoalLocation resets it to 0 whenever the
    /// location changes.
    /// </summary>
    private int EventFindTimes;
    /// <summary>
    /// Hidden marker objects of the current leaf area. They are switched off on entry, revealed one
    /// per successful search, and reactivated and cleared by ReturnToHigherMap.
    /// </summary>
    private List<GameObject> hideEventList = new List<GameObject>();
    private GameObject HideEvent;
    public GameObject EventPanel;
    /// <summary>
    /// Objects switched on by the Open marker in a conversation, indexed by the three-digit number
    /// that follows the marker.
    /// </summary>
    public List<GameObject> incidentList;
    public GameObject GameOverPanel;
    public GameObject RewardPanel;
    public Button RewardPanelButton;
    public Image RoleImage;
    public Text RoleName;
    public Text question;
    /// <summary>
    /// Answer buttons and their texts are paired by index, so the i-th Text found under bg/Answers
    /// has to be the label of the i-th Button; OpenNextConversation uses five of each.
    /// </summary>
    private Button[] answerButtonArr;
    private Text[] answerArr;

    /// <summary>
    /// One conversation list per event, in story-file order. OpenEventPanel indexes it with the
    /// same number as EventData's eventList, so both must list events in the same order.
    /// </summary>
    public List<List<Conversation>> conList = new List<List<Conversation>>();

    private void Awake()
    {

        // Only the first instance survives: a later one destroys its own component and returns
        // before rebuilding the tree or adding button listeners a second time.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;

        // Location takes a name, a rank, a parent, the x and y of its marker on the parent's map,
        // and the GameObject of its own map. Each child is also added to the parent's sonList by
        // hand, and those adds must follow the order of the entry buttons on the parent's map,
        // because buttons are bound by index.
        Location LZhenLingShiJie = new Location("真灵世界", 5, null, -50, -350, ZhenLingShiJie);

        Location LBeiChenDaLu = new Location("北辰大陆", 5, LZhenLingShiJie, -120, -150, BeiChenDaLu);
        LZhenLingShiJie.sonList.Add(LBeiChenDaLu);

        Location LTianMangZhou = new Location("天芒州", 4, LBeiChenDaLu, 0, -350, BeiChenDaLu.transform.Find("TianMangZhou").gameObject);
        LBeiChenDaLu.sonList.Add(LTianMangZhou);
        Location LXuanYinShanMaiArea = new Location("玄阴山脉地界", 3, LTianMangZhou, 350, -400, XuanYinShanMaiArea);
        Location LZangLongShanMaiArea = new Location("葬龙山脉地界", 3, LTianMangZhou, 280, 500, BeiChenDaLu.transform.Find("TianMangZhou/ZangLongShanMaiArea").gameObject);
        Location LPanLongCheng = new Location("盘龙城", 3, LTianMangZhou, 0, 150, BeiChenDaLu.transform.Find("TianMangZhou/PanLongCheng").gameObject);
        Location LZhenTaoCheng = new Location("镇涛城", 3, LTianMangZhou, 0, -400, BeiChenDaLu.transform.Find("TianMangZhou/ZhenTaoCheng").gameObject);
        Location LYunMengZe = new Location("云梦泽", 3, LTianMangZhou, -450, -200, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe").gameObject);
        Location LYouAnSenLin = new Location("幽暗森林", 3, LTianMangZhou, -450, 500, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin").gameObject);
        LTianMangZhou.sonList.Add(LXuanYinShanMaiArea);
        LTianMangZhou.sonList.Add(LZangLongShanMaiArea);
        LTianMangZhou.sonList.Add(LPanLongCheng);
        LTianMangZhou.sonList.Add(LZhenTaoCheng);
        LTianMangZhou.sonList.Add(LYunMengZe);
        LTianMangZhou.sonList.Add(LYouAnSenLin);

        // The sect is the starting location and the first child of its area, so the first entry
        // button on that map leads to it.
        LXuanTianZong = new Location("玄天宗", 2, LXuanYinShanMaiArea, 60, -740, null);
        GameObject XuanYinShanMai = XuanYinShanMaiArea.transform.Find("XuanYinShanMai").gameObject;
        Location LXuanYinShanMai = new Location("玄阴山脉", 2, LXuanYinShanMaiArea, -350, -50, XuanYinShanMai);
        Location LDingAnCheng = new Location("定安城", 2, LXuanYinShanMaiArea, 300, 600, XuanYinShanMaiArea.transform.Find("DingAnCheng").gameObject);
        LXuanYinShanMaiArea.sonList.Add(LXuanTianZong);
        LXuanYinShanMaiArea.sonList.Add(LXuanYinShanMai);
        LXuanYinShanMaiArea.sonList.Add(LDingAnCheng);
        // The five leaf areas of the range share x 320 and step y by 300, which places them in a
        // vertical column on the range's map.
        Location LXuanYinShanMaiFirstOutside = new Location("玄阴山脉最外围", 1, LXuanYinShanMai, 320, -600, XuanYinShanMai.transform.Find("FirstOutside").gameObject);
        Location LXuanYinShanMaiSecondOutside = new Location("玄阴山脉次外围", 1, LXuanYinShanMai, 320, -300, XuanYinShanMai.transform.Find("SecondOutside").gameObject);
        Location LXuanYinShanMaiThirdInside = new Location("玄阴山脉次中心区域", 1, LXuanYinShanMai, 320, 0, XuanYinShanMai.transform.Find("ThirdInside").gameObject);
        Location LXuanYinShanMaiSecondInside = new Location("玄阴山脉中心区域", 1, LXuanYinShanMai, 320, 300, XuanYinShanMai.transform.Find("SecondInside").gameObject);
        Location LXuanYinShanMaiFirstInside = new Location("玄阴山脉核心区域", 1, LXuanYinShanMai, 320, 600, XuanYinShanMai.transform.Find("FirstInside").gameObject);
        LXuanYinShanMai.sonList.Add(LXuanYinShanMaiFirstOutside);
        LXuanYinShanMai.sonList.Add(LXuanYinShanMaiSecondOutside);
        LXuanYinShanMai.sonList.Add(LXuanYinShanMaiThirdInside);
        LXuanYinShanMai.sonList.Add(LXuanYinShanMaiSecondInside);
        LXuanYinShanMai.sonList.Add(LXuanYinShanMaiFirstInside);

        GameObject ZangLongShanMai = BeiChenDaLu.transform.Find("TianMangZhou/ZangLongShanMaiArea/ZangLongShanMai").gameObject;
        Location LZangLongShanMai = new Location("葬龙山脉", 2, LZangLongShanMaiArea, 80, 380, ZangLongShanMai);
        Location LShenShouShan = new Location("神兽山", 2, LZangLongShanMaiArea, -150, -180, BeiChenDaLu.transform.Find("TianMangZhou/ZangLongShanMaiArea/ShenShouShan").gameObject);
        LZangLongShanMaiArea.sonList.Add(LZangLongShanMai);
        LZangLongShanMaiArea.sonList.Add(LShenShouShan);
        Location LZangLongShanMaiFirstOutside = new Location("葬龙山脉最外围", 1, LZangLongShanMai, 320, -600, ZangLongShanMai.transform.Find("ZLFirstOutside").gameObject);
        Location LZangLongShanMaiSecondOutside = new Location("葬龙山脉次外围", 1, LZangLongShanMai, 320, -300, ZangLongShanMai.transform.Find("ZLSecondOutside").gameObject);
        Location LZangLongShanMaiThirdInside = new Location("葬龙山脉次中心区域", 1, LZangLongShanMai, 320, 0, ZangLongShanMai.transform.Find("ZLThirdInside").gameObject);
        Location LZangLongShanMaiSecondInside = new Location("葬龙山脉中心区域", 1, LZangLongShanMai, 320, 300, ZangLongShanMai.transform.Find("ZLSecondInside").gameObject);
        Location LZangLongShanMaiFirstInside = new Location("葬龙山脉核心区域", 1, LZangLongShanMai, 320, 600, ZangLongShanMai.transform.Find("ZLFirstInside").gameObject);
        LZangLongShanMai.sonList.Add(LZangLongShanMaiFirstOutside);
        LZangLongShanMai.sonList.Add(LZangLongShanMaiSecondOutside);
        LZangLongShanMai.sonList.Add(LZangLongShanMaiThirdInside);
        LZangLongShanMai.sonList.Add(LZangLongShanMaiSecondInside);
        LZangLongShanMai.sonList.Add(LZangLongShanMaiFirstInside);

        Location LShenHuangDao = new Location("神凰岛", 2, LYunMengZe, 0, 0, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe/ShenHuangDao").gameObject);
        Location LDongBuShuiYu = new Location("云梦泽东部水域", 2, LYunMengZe, 400, -100, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe/DongBuShuiYu").gameObject);
        Location LXiBuShuiYu = new Location("云梦泽西部水域", 2, LYunMengZe, -400, 0, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe/XiBuShuiYu").gameObject);
        Location LNanBuShuiYu = new Location("云梦泽南部水域", 2, LYunMengZe, 0, -650, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe/NanBuShuiYu").gameObject);
        Location LBeiBuShuiYu = new Location("云梦泽北部水域", 2, LYunMengZe, -200, 550, BeiChenDaLu.transform.Find("TianMangZhou/YunMengZe/BeiBuShuiYu").gameObject);
        LYunMengZe.sonList.Add(LDongBuShuiYu);
        LYunMengZe.sonList.Add(LShenHuangDao);
        LYunMengZe.sonList.Add(LXiBuShuiYu);
        LYunMengZe.sonList.Add(LNanBuShuiYu);
        LYunMengZe.sonList.Add(LBeiBuShuiYu);

        Location LChaNvZong = new Location("奼女宗", 2, LYouAnSenLin, 0, 0, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin/ChaNvZong").gameObject);
        Location LSenLinDongBu = new Location("幽暗森林东部", 2, LYouAnSenLin, 400, -100, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin/SenLinDongBu").gameObject);
        Location LSenLinXiBu = new Location("幽暗森林西部", 2, LYouAnSenLin, -400, 0, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin/SenLinXiBu").gameObject);
        Location LSenLinNanBu = new Location("幽暗森林南部", 2, LYouAnSenLin, 0, -650, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin/SenLinNanBu").gameObject);
        Location LSenLinBeiBu = new Location("幽暗森林北部", 2, LYouAnSenLin, -200, 550, BeiChenDaLu.transform.Find("TianMangZhou/YouAnSenLin/SenLinBeiBu").gameObject);
        LYouAnSenLin.sonList.Add(LSenLinDongBu);
        LYouAnSenLin.sonList.Add(LChaNvZong);
        LYouAnSenLin.sonList.Add(LSenLinXiBu);
        LYouAnSenLin.sonList.Add(LSenLinNanBu);
        LYouAnSenLin.sonList.Add(LSenLinBeiBu);


        // Cached once here; ShowPathArrows needs at least four images in this array.
        pathArrowsArr = pathArrows.GetComponentsInChildren<Image>();
        // The player starts at the sect, and currentLocaList is filled so that index rank-1 holds
        // the selected node of each rank, with rank 1 left empty.
        currentLocation = LXuanTianZong;
        currentLocaList.Add(null);
        currentLocaList.Add(LXuanTianZong);
        currentLocaList.Add(LXuanYinShanMaiArea);
        currentLocaList.Add(LTianMangZhou);
        currentLocaList.Add(LBeiChenDaLu);

        // Only the buttons on the starting area map are bound here; other maps get their listeners
        // from GoalLocationAddListener when they are opened or returned to.
        Button[] entryButtonArr = XuanYinShanMaiArea.GetComponentsInChildren<Button>();
        for (int i = 0; i < entryButtonArr.Length; i++)
        {
            // The loop index is copied because a C# for loop shares one variable across
            // iterations, so without the copy every delegate would see the final value of i.
            int temp = i;
            entryButtonArr[i].onClick.AddListener(delegate { ClickEntryButton(entryButtonArr[temp], LXuanYinShanMaiArea.sonList[temp]); });
        }
        answerButtonArr = EventPanel.transform.Find("bg/Answers").GetComponentsInChildren<Button>();
        answerArr = EventPanel.transform.Find("bg/Answers").GetComponentsInChildren<Text>();

    }
    void Start()
    {
        // The story is parsed in Start, after every Awake has run, and conList stays empty until
        // then.
        TextAsset ta = Resources.Load<TextAsset>("event/story");
        TransformStoryToConversation(ta, this.conList);
    }


    //解析对话并列出
    public void TransformStoryToConversation(TextAsset file, List<List<Conversation>> list)
    {
        // Events are separated by '@', and parsing stops at the first piece of one character or
        // less, which covers an empty piece after the last '@'. Each event's last character is
        // dropped before its conversations are split on '|'. The resulting list is appended to
        // list, so event n of the file ends up at list[n].
        string[] eventTexts = file.text.Split('@');
        for (int i = 0; i < eventTexts.Length; i++)
        {
            if (eventTexts[i].Length <= 1)
                break;
            List<Conversation> conList = new List<Conversation>();
            string[] conversationTexts = eventTexts[i].Substring(0, eventTexts[i].Length - 1).Split('|');
            for (int j = 0; j < conversationTexts.Length; j++)
            {
                // A conversation that starts on a new line has two characters removed, which
                // assumes a \r\n pair.
                if (conversationTexts[j][0] == '\n' || conversationTexts[j][0] == '\r')
                {
                    conversationTexts[j] = conversationTexts[j].Substring(2);
                }
                // Text before '$' is the prompt; after it come answer lines of the form
                // number#text, where the number is the index of the next conversation in the same
                // event. For example, "Hello$2#Yes\n0#Leave" gives the prompt Hello, one answer
                // jumping to conversation 2 and one with next 0, which closes the panel.
                string[] textAndAnswers = conversationTexts[j].Split('$');
                Conversation con = new Conversation();
                // father links each conversation back to its event list, so answers can jump by
                // index within that list.
                con.father = conList;
                con.str = textAndAnswers[0];
                conList.Add(con);
                if (textAndAnswers.Length > 1)
                {
                    string[] answerLines = textAndAnswers[1].Split('\n');
                    for (int k = 0; k < answerLines.Length; k++)
                    {
                        string[] answerParts = answerLines[k].Split('#');
                        Sentence sen = new Sentence();
                        // Convert.ToInt32 throws a FormatException when the part before '#' is not
                        // a number, and a line without '#' makes answerParts[1] throw
                        // IndexOutOfRangeException.
                        sen.nextConversation = Convert.ToInt32(answerParts[0]);
                        sen.str = answerParts[1];
                        con.senList.Add(sen);
                    }
                }
            }
            list.Add(conList);

        }

    }


    //展示通往地点的路线
    void ShowPathArrows(Location goalLocation)
    {
        // Shows exactly one of the four arrow images, chosen by the quadrant of the goal relative
        // to currentLocation, stretched over the box between the two points and centred on their
        // midpoint. The others are switched off first so an arrow from an earlier click does not
        // linger.
        pathArrows.SetActive(true);
        pathArrowsArr[0].gameObject.SetActive(false);
        pathArrowsArr[1].gameObject.SetActive(false);
        pathArrowsArr[2].gameObject.SetActive(false);
        pathArrowsArr[3].gameObject.SetActive(false);

        // The box size is the absolute difference on each axis, raised to at least 180 wide and
        // 250 high so that short hops still show a visible arrow.
        float tempX = Mathf.Abs(goalLocation.x - currentLocation.x);
        tempX = tempX < 180 ? 180 : tempX;
        float tempY = Mathf.Abs(goalLocation.y - currentLocation.y);
        tempY = tempY < 250 ? 250 : tempY;
        // Index by quadrant: goal left and below uses 2, left and not below uses 0, not left and
        // below uses 3, otherwise 1. For example, from (60,-740) to (-350,-50) the goal is left
        // and above, so arrow 0 gets size (410,690) at (-145,-395).
        if (goalLocation.x < currentLocation.x)
        {
            if (goalLocation.y < currentLocation.y)
            {
                pathArrowsArr[2].gameObject.SetActive(true);
                pathArrowsArr[2].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempX, tempY);
                pathArrowsArr[2].transform.localPosition = new Vector3((goalLocation.x + currentLocation.x) / 2, (goalLocation.y + currentLocation.y) / 2, 0);
            }
            else
            {
                pathArrowsArr[0].gameObject.SetActive(true);
                pathArrowsArr[0].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempX, tempY);
                pathArrowsArr[0].transform.localPosition = new Vector3((goalLocation.x + currentLocation.x) / 2, (goalLocation.y + currentLocation.y) / 2, 0);
            }
        }
        else
        {
            if (goalLocation.y < currentLocation.y)
            {
                pathArrowsArr[3].gameObject.SetActive(true);
                pathArrowsArr[3].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempX, tempY);
                pathArrowsArr[3].transform.localPosition = new Vector3((goalLocation.x + currentLocation.x) / 2, (goalLocation.y + currentLocation.y) / 2, 0);
            }
            else
            {
                pathArrowsArr[1].gameObject.SetActive(true);
                pathArrowsArr[1].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tempX, tempY);
                pathArrowsArr[1].transform.localPosition = new Vector3((goalLocation.x + currentLocation.x) / 2, (goalLocation.y + currentLocation.y) / 2, 0);
            }
        }

    }


    public void NotOpenYet()
    {
        NotOpenYetPanel.SetActive(true);
    }

    private void ClickEntryButton(Button button, Location location)
    {
        // Tracks the previously clicked entry so its confirmation dialog can be hidden; on the
        // very first click, both fields point at the same button.
        if (currentEntry != null)
        {
            olderEntry = currentEntry;
            currentEntry = button;
        }
        else
        {
            olderEntry = button;
            currentEntry = button;
        }
        currentEntry = button;
        // A second click on the entry that is already the current location enters it; a click on
        // any other entry only asks for confirmation.
        if (location == currentLocation)//跳转新地图
        {
            if (location == LXuanTianZong)
            {
                // The sect has no map object, so entering it goes through the Sect toggle.
                Sect.isOn = true;
            }
            else
            {
                OpenGoalLocation(location);
            }
        }
        else//讨论花费时间
        {

            ShowPathArrows(location);
            if (olderEntry != currentEntry)
            {
                olderEntry.transform.Find("ConfirmEntry").gameObject.SetActive(false);
            }
            currentEntry.transform.Find("ConfirmEntry").gameObject.SetActive(true);
            // The straight-line distance is truncated to an int before being multiplied by 6. It
            // is then scaled by 2.5 to the power rank-1, truncated to a whole number, and divided
            // by 20 with integer division. From (60,-740) to (-350,-50) at rank 2:
            // sqrt(644200)=802.6 gives 802*6=4812, times 2 is 9624, and /20 is 481, shown through
            // 481/12=40 and 481%12=1.
            int distance = (int)Mathf.Pow(Mathf.Pow(Mathf.Abs(location.x - currentLocation.x), 2) + Mathf.Pow(Mathf.Abs(location.y - currentLocation.y), 2), 0.5f) * 6;
            long time = distance * (long)Mathf.Pow(2.5f, location.rank - 1) / 20;
            button.transform.Find("ConfirmEntry/dialog/Text").GetComponent<Text>().text = "去往此处花费" + time / 12 + "日" + time % 12 + "时辰\n确认前往?";
            Toggle toggle = button.transform.Find("ConfirmEntry/dialog/ConfirmToggle").GetComponent<Toggle>();
            // Listeners are cleared first so that clicking the same entry again does not stack
            // handlers that would open the location and charge time more than once.
            toggle.onValueChanged.RemoveAllListeners();
            // Runs on any value change, on or off, and charges time * 8 to the clock; location and
            // time are captured separately for each click.
            toggle.onValueChanged.AddListener(delegate (bool b)
            {
                OpenGoalLocation(location);
                TimeController.instance.UpdateTopTime(time * 8);
            });
        }

    }

    private void OpenGoalLocation(Location location)
    {
        // When the location changes, slot rank-1 for the rank of currentLocation (not of the
        // target) is overwritten with the target. Each lower slot then takes the first child of
        // the slot above it, so the marker on a newly opened map starts at its first child.
        // Opening the range from the sect (both rank 2) sets index 1 to the range and index 0 to
        // its first leaf area.
        if (currentLocation != location)
        {
            Location tempL = location;
            int i = currentLocation.rank;
            currentLocaList[i - 1] = location;
            while (tempL.sonList != null && tempL.sonList.Count > 0)
            {
                i--;
                currentLocaList[i - 1] = tempL.sonList[0];
                tempL = currentLocaList[i - 1];
            }
            EventFindTimes = 0;
        }
        HigherMapButton.SetActive(true);
        // The sect is shown through the bottom menu instead of a map object, with the marker
        // placed on its coordinates.
        if (location == LXuanTianZong)
        {
            Sect.isOn = true;
            pathArrows.SetActive(false);
            currentLocation = location;
            YourPosition.transform.localPosition = new Vector3(LXuanTianZong.x, LXuanTianZong.y, 0);
            BottomMenu.instance.SelectSect();
        }
        else
        {
            currentLocation = location;
            MapTitleText.text = location.name;
            pathArrows.SetActive(false);
            location.itsObject.SetActive(true);
            // On a map with children, the marker goes to the child recorded one rank lower in
            // currentLocaList, which becomes currentLocation. The map's buttons are rebound to its
            // children, and searching is disabled.
            if (location.sonList != null && location.sonList.Count > 0)
            {
                YourPosition.gameObject.SetActive(true);
                currentLocation = currentLocaList[location.rank - 2];
                YourPosition.transform.localPosition = new Vector3(currentLocation.x, currentLocation.y, 0);
                GoalLocationAddListener(location);
                EventFinder.SetActive(false);
            }
            else
            {
                // In a leaf area the marker is hidden and searching is enabled, with the label
                // showing the cost of the next search.
                YourPosition.gameObject.SetActive(false);
                EventFinder.SetActive(true);
                string findTimeCost = FindEventTimeStr[EventFindTimes > 5 ? 5 : EventFindTimes];
                FindEventTimeText.text = "(花费" + findTimeCost + ")";
                // Every image under event/HideEvent whose name contains YaoShou or Place is
                // switched off and collected for ClickFindEventButton to reveal.
                // GetComponentsInChildren without true finds only active objects, so these must be
                // active again when the area is next entered.
                HideEvent = currentLocation.itsObject.transform.Find("event/HideEvent").gameObject;
                Image[] hideImages = HideEvent.GetComponentsInChildren<Image>();
                foreach (Image image in hideImages)
                {
                    if (image.gameObject.name.IndexOf("YaoShou") > -1)
                    {
                        image.gameObject.SetActive(false);
                        hideEventList.Add(image.gameObject);
                    }
                    if (image.gameObject.name.IndexOf("Place") > -1)
                    {
                        image.gameObject.SetActive(false);
                        hideEventList.Add(image.gameObject);
                    }
                }
            }


            // Events are matched against currentLocation's name, which on a map with children is
            // the child the marker was moved to, not the map just opened. Any match shows the
            // warning panel, but only event index 6 is opened at once; the rest wait for a search.
            List<int> EventListOpen = CheckIfEventHappen();
            print("触发地点：" + currentLocation.name + "几个待触发事件：" + EventListOpen.Count);
            if (EventListOpen.Count >= 1)
            {
                SomethingWillHappenPanel.SetActive(true);
            }
            else
            {
                SomethingWillHappenPanel.SetActive(false);
            }
            for (int i = 0; i < EventListOpen.Count; i++)
            {
                if (EventListOpen[i] == 6)
                    OpenEventPanel(EventListOpen[i], true);
            }

        }
    }

    private void GoalLocationAddListener(Location location)
    {
        // Binds button i on the map to sonList[i]. Old listeners are removed first because the
        // same map is rebound every time it is opened or returned to. The map needs no more
        // buttons than the location has children, in the same order.
        Button[] entryButtonArr = location.itsObject.GetComponentsInChildren<Button>();
        for (int i = 0; i < entryButtonArr.Length; i++)
        {
            int temp = i;
            entryButtonArr[i].onClick.RemoveAllListeners();
            entryButtonArr[i].onClick.AddListener(delegate { ClickEntryButton(entryButtonArr[temp], location.sonList[temp]); });
        }
    }

    public void ReturnToHigherMap()
    {
        // Closes any open arrow and confirmation dialog, then sets the area's hidden markers back
        // to active and hides their container before the list is cleared.
        pathArrows.SetActive(false);
        if (currentEntry != null)
        {
            currentEntry.transform.Find("ConfirmEntry").gameObject.SetActive(false);
        }
        for (int i = 0; i < hideEventList.Count; i++)
            hideEventList[i].SetActive(true);
        if (HideEvent != null)
            HideEvent.SetActive(false);
        hideEventList.Clear();
        EventFinder.SetActive(false);
        // A visible marker means currentLocation is a child inside the shown map, so it steps up
        // to that map. A hidden marker means the shown leaf itself is currentLocation, which then
        // only needs the marker back.
        if (YourPosition.gameObject.activeSelf)
        {
            currentLocation = currentLocation.fatherL;
        }
        else
        {
            YourPosition.gameObject.SetActive(true);
        }
        // For example, on the LXuanYinShanMai map with the marker on its first leaf:
        // currentLocation becomes LXuanYinShanMai, its map is hidden, the title shows the parent
        // area's name, and the marker moves to (-350,-50) on the area map.
        currentLocation.itsObject.SetActive(false);
        MapTitleText.text = currentLocation.fatherL.name;
        YourPosition.transform.localPosition = new Vector3(currentLocation.x, currentLocation.y, 0);
        GoalLocationAddListener(currentLocation.fatherL);
        // The button is hidden once the parent being shown is the root, which has no parent of its
        // own.
        if (currentLocation.fatherL.fatherL == null)
        {
            HigherMapButton.SetActive(false);
        }
    }

    private List<int> CheckIfEventHappen()
    {
        List<int> EventListOpen = new List<int>();
        // A single roll from 0 to 99 is shared by all events, so an event with proba 30 passes for
        // rolls 0 to 29. Whenever it passes, every event with a higher proba and the same other
        // conditions passes too.
        int proba = UnityEngine.Random.Range(0, 100);
        List<Event> eventList = EventData.GetInstance().eventList;
        for (int i = 0; i < eventList.Count; i++)
        {
            if (eventList[i].LocaNameArr != null)
            {
                for (int j = 0; j < eventList[i].LocaNameArr.Length; j++)
                {
                    if (currentLocation.name.Equals(eventList[i].LocaNameArr[j]))
                    {
                        // The person's fieldIndex has to lie in the inclusive range minField to
                        // maxField, and all prerequisites must hold. The returned numbers are
                        // indices into both eventList and conList.
                        int index = Person.GetInstance().fieldIndex;
                        if (index >= eventList[i].minField && index <= eventList[i].maxField
                        && proba < EventData.GetInstance().eventList[i].proba
                        && CheckEventPreReason(EventData.GetInstance().eventList[i]))
                        {
                            EventListOpen.Add(i);
                        }
                    }
                }
            }
        }
        return EventListOpen;
    }

    public bool CheckEventPreReason(Event eve)
    {
        // Each prerequisite is a pair of an event index and a result index. The event passes only
        // if every listed result flag is true, and with a null or empty list it always passes.
        List<int[]> preResonList = eve.preResonList;
        if (preResonList != null && preResonList.Count > 0)
        {
            bool ifHappen = true;
            foreach (int[] preReason in preResonList)
            {
                if (!EventData.GetInstance().eventList[preReason[0]].resultBool[preReason[1]])
                {
                    ifHappen = false; break;
                }
            }
            if (ifHappen)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
            return true;
    }

    public void ClickFindEventButton()
    {
        // The search count picks the cost from the two parallel arrays, clamped to index 5. The
        // current search is charged, the count goes up, and the label shows the next cost; the
        // first search charges 32 and then shows the label at index 1.
        string findTimeCost = FindEventTimeStr[EventFindTimes > 5 ? 5 : EventFindTimes];
        TimeController.instance.UpdateTopTime(FindEventTimeCost[EventFindTimes > 5 ? 5 : EventFindTimes]);

        EventFindTimes++;
        string nextFindTimeCost = FindEventTimeStr[EventFindTimes > 5 ? 5 : EventFindTimes];
        FindEventTimeText.text = "(花费" + nextFindTimeCost + ")";

        // Drawn before the event check and used only to pick where to start looking among the
        // hidden markers.
        int randomStart = UnityEngine.Random.Range(0, 100);
        List<int> EventListOpen = CheckIfEventHappen();
        // The first event that OpenEventPanel accepts ends the search. A one-time event that was
        // already done is refused, and the next one is tried.
        for (int i = 0; i < EventListOpen.Count; i++)
        {
            if (OpenEventPanel(EventListOpen[i], true))
            {
                EventPrinter.text += "搜寻了" + findTimeCost + ", 你发现...\n";
                return;
            }

        }

        if (hideEventList.Count == 0)
        {
            // Once the log passes 100 characters it is cleared before the new line is appended.
            if (EventPrinter.text.Length > 100)
                EventPrinter.text = "";
            EventPrinter.text += "搜寻了" + findTimeCost + "，一无所获\n";
        }
        else
        {
            if (HideEvent != null)
                HideEvent.SetActive(true);
            // Starting at randomStart modulo the count, the loop walks forward with wrap-around to
            // the first marker still hidden. With three markers and randomStart 47 it starts at 2
            // and moves on to 0 if 2 is already shown. If triedCount reaches the count, every
            // marker is already shown and nothing is found.
            int hideIndex = randomStart % hideEventList.Count;
            int triedCount = 0;
            while (hideEventList[hideIndex].activeSelf)
            {
                triedCount++;
                if (triedCount >= hideEventList.Count)
                    break;
                hideIndex++;
                if (hideIndex > hideEventList.Count - 1)
                {
                    hideIndex = 0;
                }
            }
            string updText = "搜寻了" + findTimeCost + "，一无所获\n";
            if (triedCount < hideEventList.Count)
            {
                hideEventList[hideIndex].SetActive(true);
                if (hideEventList[hideIndex].name.IndexOf("YaoShou") > -1)
                {
                    // A revealed YaoShou marker is moved to a random point within 400 of the
                    // centre on each axis. The reported name of a marker or place comes from its
                    // child Text called Name.
                    hideEventList[hideIndex].transform.localPosition = new Vector3(UnityEngine.Random.Range(-400f, 400f), UnityEngine.Random.Range(-400f, 400f), 0);
                    updText = "搜寻了" + findTimeCost + "，发现一只" + hideEventList[hideIndex].transform.Find("Name").GetComponent<Text>().text + "\n";
                }
                else if (hideEventList[hideIndex].name.IndexOf("Place") > -1)
                {
                    updText = "搜寻了" + findTimeCost + "，发现一处地点：" + hideEventList[hideIndex].transform.Find("Name").GetComponent<Text>().text + "\n";
                }
            }
            string storeText = EventPrinter.text;
            if (storeText.Length > 100)
            {
                storeText = "";
            }
            storeText += updText;
            EventPrinter.text = storeText;
        }

    }

    public bool OpenEventPanel(int i, bool ifAddMemory)
    {
        // Refused only when the event is done and its times is 1, so repeatable events reopen.
        // Opening starts at conversation 0 of the event and marks the event done with SetAsDone.
        if (EventData.GetInstance().eventList[i].hasDone && EventData.GetInstance().eventList[i].times == 1)
        {
            return false;
        }
        EventPanel.SetActive(true);
        OpenNextConversation(conList[i][0], i);
        EventData.GetInstance().eventList[i].SetAsDone(i);
        // A memory line with the formatted current time and the event name is appended to the
        // entry at MemoryData's rank, but only when the event's first result text is null or
        // empty.
        if (ifAddMemory)
        {
            Person person = Person.GetInstance();
            string resultArr0 = EventData.GetInstance().eventList[i].resultArr[0];
            if (resultArr0 == null || resultArr0.Equals(""))
            {
                List<string> memoryList = MemoryData.GetInstance().memoryList;
                int rank = MemoryData.GetInstance().rank;
                memoryList[rank] += TimeController.instance.TranslateNumToTimeText(person.currentTime) + "，" + EventData.GetInstance().eventList[i].eventName + "\n\r";
            }
        }

        return true;
    }

    private void OpenNextConversation(Conversation conver, int order)
    {
        // Control markers are read from the start of the text and stripped in a fixed order: Role,
        // Reward, End, Open, Time. Each later marker is read from what the earlier ones left, so a
        // line using several must list them in that order. For example,
        // Role012Reward1003End02Hello shows role 12, grants reward list 3 with a button that also
        // closes the event, records result 2 and displays Hello.
        question.text = conver.str;
        if (conver.str.IndexOf("Role") > -1)
        {
            RoleImage.gameObject.SetActive(true);
            // The three digits after Role index EnemyData's RoleArr for both the portrait sprite
            // and the name.
            int number = Convert.ToInt32(conver.str.Substring(4, 3));
            RoleImage.sprite = Resources.Load<Sprite>(EnemyData.GetInstance().RoleArr[number].enemySprite);
            RoleName.text = EnemyData.GetInstance().RoleArr[number].enemyName;
            question.text = question.text.Substring(7);
        }
        else
        {
            RoleImage.gameObject.SetActive(false);
        }
        if (conver.str.IndexOf("Reward") > -1)
        {
            RewardPanel.SetActive(true);
            // Inactive slots are included so that slots hidden by an earlier reward can be reused.
            Image[] imageArr = RewardPanel.transform.Find("Image/RewardItems").GetComponentsInChildren<Image>(true);
            int number = Convert.ToInt32(question.text.Substring(6, 4));
            // A reward number of 1000 or more means closing the reward also closes the event; what
            // remains after subtracting 1000 is the index into conRewardList.
            if (number >= 1000)
            {
                number -= 1000;
                RewardPanelButton.onClick.RemoveAllListeners();
                RewardPanelButton.onClick.AddListener(delegate
                {
                    RewardPanel.SetActive(false);
                    EventPanel.SetActive(false);
                });
            }
            else
            {
                RewardPanelButton.onClick.RemoveAllListeners();
                RewardPanelButton.onClick.AddListener(delegate
                {
                    RewardPanel.SetActive(false);
                });
            }

            List<ItemInfo> tempRewardList = EventData.GetInstance().conRewardList[number];

            // Each slot shows one reward and also adds it to the person's storage, so only as many
            // rewards as there are slots are displayed and granted.
            for (int i = 0; i < imageArr.Length; i++)
            {
                print("reward数目：" + tempRewardList.Count);
                if (tempRewardList.Count > i)
                {
                    imageArr[i].gameObject.SetActive(true);
                    imageArr[i].sprite = Resources.Load<Sprite>(tempRewardList[i].item.itemImage);
                    imageArr[i].transform.Find("Name").GetComponent<Text>().text = tempRewardList[i].item.itemName;
                    imageArr[i].transform.Find("Num").GetComponent<Text>().text = tempRewardList[i].num.ToString();
                    ItemController.AddItemToStorage(tempRewardList[i].item, tempRewardList[i].num, Person.GetInstance().storageList);
                }
                else
                {
                    imageArr[i].gameObject.SetActive(false);
                }
            }
            question.text = question.text.Substring(10);
        }
        else
        {
            RewardPanel.SetActive(false);
        }
        if (conver.str.IndexOf("End") > -1)
        {
            // The two digits after End select which result of the current event is recorded.
            int number = Convert.ToInt32(question.text.Substring(3, 2));
            EventData.GetInstance().eventList[order].SetWhichResult(order, number);
            question.text = question.text.Substring(5);
        }
        if (conver.str.IndexOf("Open") > -1)
        {
            int number = Convert.ToInt32(question.text.Substring(4, 3));
            incidentList[number].SetActive(true);
            question.text = question.text.Substring(7);
        }
        if (conver.str.IndexOf("Time")>-1)
        {
            // Time is followed by four digits of years, two of months and two of days, all added
            // to the clock; Time00010203 adds 34560 + 5760 + 288 = 40608.
            int year = Convert.ToInt32(question.text.Substring(4, 4));
            int month = Convert.ToInt32(question.text.Substring(8, 2));
            int day = Convert.ToInt32(question.text.Substring(10, 2));
            TimeController.instance.UpdateTopTime(year * 288 * 120 + month * 24 * 120 + day * 8 * 12);
            question.text = question.text.Substring(12);
        }
        // personName is replaced by the whole name, and familyName by its first character.
        question.text = question.text.Replace("personName", Person.GetInstance().personName);
        question.text = question.text.Replace("familyName", Person.GetInstance().personName.Substring(0, 1));
        int count = conver.senList.Count;
        // Up to five answers are shown, and buttons past the answer count are hidden.
        for (int i = 0; i < 5; i++)
        {
            if (count > i)
            {
                answerButtonArr[i].gameObject.SetActive(true);
                answerArr[i].text = (i + 1) + ") " + conver.senList[i].str;
                // The story file carries line breaks inside answers as the two characters
                // backslash and n, which are turned into real newlines here.
                answerArr[i].text = answerArr[i].text.Replace("\\n", "\n");
                answerArr[i].text = answerArr[i].text.Replace("personName", Person.GetInstance().personName);
                answerButtonArr[i].onClick.RemoveAllListeners();
                // Copied for the same closure reason as the loop index in Awake.
                int temp = i;
                answerButtonArr[i].onClick.AddListener(delegate
                {

                    // Next 0 closes the event, and a positive value opens that conversation of the
                    // same event, so conversation 0 cannot be reached from an answer. A negative
                    // value shows the game-over panel with a text counted from the end of the
                    // event: -1 is its last conversation, and any End marker in it is applied
                    // before display.
                    int next = conver.senList[temp].nextConversation;
                    if (next == 0)
                    {
                        EventPanel.SetActive(false);
                    }
                    else if (next < 0)
                    {
                        GameOverPanel.SetActive(true);
                        string storylast = conver.father[conver.father.Count + next].str;
                        if (storylast.IndexOf("End") > -1)
                        {
                            int number = Convert.ToInt32(storylast.Substring(3, 2));
                            EventData.GetInstance().eventList[order].SetWhichResult(order, number);
                            storylast = storylast.Substring(5);
                        }
                        GameOverPanel.transform.Find("Question/QuestionText").GetComponent<Text>().text = storylast;
                    }
                    else
                    {

                        OpenNextConversation(conver.father[conver.senList[temp].nextConversation], order);
                    }

                });
            }
            else
            {
                answerButtonArr[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowJiuChongTianPanel()
    {
        JiuChongTianPanel.SetActive(true);
    }
}
