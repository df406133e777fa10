/*
 * Drives the character screen: it seeds a new game's Person data and starting items, copies Person
 * values into the attribute, technique and cultivation-method labels, and applies player actions
 * such as cultivating for some hours, levelling a technique or method, choosing fight slots and
 * opening moves, or abandoning the method. Person.GetInstance() is the shared state; actions
 * change it first and then redraw through ShowFieldsOnLoad, ShowWuJiDetailPanel or
 * RefreshAllWuJiSlots. ShowWuJiDetailPanel must run before the technique level-up and slot
 * actions, since it sets shownWuJiInfo and writes the day text that levelling parses back. Slot,
 * opening-move and abandon actions then save through GameSaveManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonController : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first copy in Awake; the detail panels call TurnNumToCN through it.
    /// </summary>
    public static PersonController instance;

    //人物属性该区控件
    public Text Name;
    public Text Age;
    public Text Field;
    public Text FiledNumText;
    public Slider FieldBar;
    public Text XiuLianSpeed;
    public Text WuXueGanWu;//武学感悟
    public Text TiPo;
    public Text ShenHun;
    public Text ShenShi;
    public Text ShenShiLeft;//剩余神识
    public Text CutiField;
    public Text CutiFiledNumText;
    public Slider CutiFieldBar;
    public Text CutiXiuLianSpeed;
    public Button FieldLevelUpButton;

    //人物属性详情展示
    public GameObject AttributesDetailPanel;
    //修炼速度的各部分属性
    public Text XiuLianSpeedTotal;
    public Text XiuLianFieldAddition;
    public Text XiuLianGongFaAddition;
    public Text EnvironmentAddition;
    //体魄的各部分属性
    public Text TiPoTotal;
    public Text TiPoFieldAddition;
    public Text DefenseWuJiAddition;
    public Text LianTiAddition;
    //神魂的各部分属性
    public Text ShenHunTotal;
    public Text ShenHunFieldAddition;
    public Text ShenHunWuJiAddition;
    //神识的各部分属性
    public Text ShenShiTotal;
    public Text ShenShiTotalPercent;
    public Text ShenShiFieldPercent;
    public Text ShenHunWuJiPercent;
    

    //武技显示区控件
    //左侧选项
    public WuJiSlot wuJiSlot;
    public GameObject wujiGrid;
    /// <summary>
    /// Current filters for the technique list; -1 means no filter, and other values are compared
    /// with the technique's secondVariety and rareLevel cast to int.
    /// </summary>
    private int wujiKind=-1;
    private int wujiLevel=-1;
    private Toggle[] wujiKindArr;
    private Toggle[] wujiLevelArr;

    //武技详情控件
    public GameObject DetailPanel;
    public Image WuJiImage;
    public Text WuJiName;
    public Text Desc;
    public Text WuQiVariety;
    public Text RareLevel;
    //升级部分
    public Text CurrentLevel;
    public Text MaxLevel;
    public Text ThisPower;
    public GameObject NextPowerText;
    public Text NextPower;
    public Text LevelUpNeed;
    public Text NeedSpirit;//占用神识
    public Text PrepareTime;//所需准备时间
    public Button LevelUpButton;
    public Text LevelUpNeedTime;//升级所需的时间天数
    /// <summary>
    /// The technique last opened in the detail panel; WuJiLevelUpAndRefreshPanel, SetWuJiToFight
    /// and SetWuJiFirst act on it, so ShowWuJiDetailPanel must have been called first.
    /// </summary>
    private WuJiInfo shownWuJiInfo;

    //武技设置为起手控件
    public GameObject ConfirmSetToFightDialog;    
    /// <summary>
    /// 1-based fight slot chosen in the confirm dialog; list index RankSelected - 1 is the position
    /// SetWuJiToFight replaces.
    /// </summary>
    private int RankSelected = 1;


    //理论上只能有一个功法
    //此处涉及所有的功法界面交互
    //功法现在是不会丢失的
    public Image GongFaImageArea;
    public Text GongFaNameArea;
    //此代码挂载于进入功法界面该按钮点击事件之上
    //判断玩家是否有获得功法，国文玩法情况设置不同控件出现

    
    public GameObject GongFaNotFoundPanel;
    public GameObject GongFaDetailPanel;
    public Image GongFaImage;
    public Text GongFaName;
    public Text GongFaDesc;
    public GameObject isFirstButton;
    public GameObject isToFightButton;
    public Text GongFaRareLevel;
    public Button AbandonGongFaButton;
    public GameObject ConfirmAbandonGongFaDialog;
    //升级部分
    public Text GongFaCurrentLevel;
    public Text GongFaMaxLevel;
    public Text GongFaThisPower;
    public GameObject GongFaNextPowerText;
    public Text GongFaNextPower;
    public Text GongFaLevelUpNeed;
    public Text IncreaseLingQiPercent;
    public Text IncreaseLevelUpPercent;
    public Button GongFaLevelUpButton;
    public Text GongFaLevelUpNeedTime;

    //手中武器和武技共用详情面板，区别在于这三行
    public Image WuQiImageArea;
    public Text WuQiNameArea;
    //进入战斗界面
    public GameObject FightPanel;

    //修炼确认框
    public GameObject ConfirmXiuLianDialog;
    //提示框
    public GameObject AlertDialog;

    private void Awake()
    {
        //设置单例
        if (instance != null)
        {
            // Destroys only this component, not its GameObject, and returns before any listeners
            // are bound.
            Destroy(this);
            return;
        }
        instance = this;

        //左右拖拽设置toggle选择的输赢
        Toggle[] toggle_arr = ConfirmSetToFightDialog.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggle_arr.Length; i++)
        {
            // A fresh local per iteration, so each delegate keeps its own 1-based rank: the first
            // toggle reports 1, the second 2.
            int rank = i + 1;
            // onValueChanged fires on both check and uncheck, so WhichRankSelected runs for either
            // change.
            toggle_arr[i].onValueChanged.AddListener(delegate
            {
                WhichRankSelected(rank);
            });
        }
    }

    private void Start()
    {
        //按钮事件绑定功能应该放在start而不是awake
        //初始化绑定tog事件
        //初始化武技类型
        wujiKindArr = transform.Find("WuJi/ChooseVariety").GetComponentsInChildren<Toggle>();
        for (int i = 0; i < wujiKindArr.Length; i++)
        {
            // Toggle positions map to kind = i - 1: the first toggle gives -1, meaning all kinds,
            // the second gives 0, and so on.
            int kind = i - 1;
            wujiKindArr[i].onValueChanged.AddListener(delegate
            {
                ChooseWuJiVarietyToggle(kind);
            });
        }

        //初始化武技稀有等级
        wujiLevelArr = transform.Find("WuJi/ChooseRareLevel").GetComponentsInChildren<Toggle>();
        for (int i = 0; i < wujiLevelArr.Length; i++)
        {
            // Same shift for rarity: the first toggle clears the rarity filter with -1.
            int level = i - 1;
            wujiLevelArr[i].onValueChanged.AddListener(delegate
            {
                ChooseWuJiRareLevelToggle(level);
            });
        }
    }

    /// <summary>
    /// Writes fixed starting values for a new game into Person and resets the probability state; no
    /// labels are redrawn here.
    /// </summary>
    public void NewGameInitValue()
    {
        Person person = Person.GetInstance();
        person.currentAge = 14;
        person.maxAge = 120;
        person.fieldIndex = 3;
        person.fieldCurrent = 1820;
        person.fieldMax = 2500;
        person.cultivationSpeed = 9999999;
        person.tipo = 9999999;
        person.shenhun = 9999999;
        person.shenhunPercent = 0.1f;
        person.shenshi = 9999999;
        person.shenshiLeft = 9999999;
        person.roleRank = 1;
        person.gongxianPoints = 50;
        person.wuxueGanWu = 9999999;
        person.genJi = 100;
        person.roleRank = 1;
        person.WuQiFirst = null;
        person.currentTime = 129751437;
        person.bornedTime = 129254400;

        //概率事件初始化
        //对概率数组赋相应的旧值
        //2细数组也归零
        person.initProbabilityArr = person.initProbabilityArrOld;
        // Copies element by element, so probabilityArr keeps its own array and initProbabilityArr
        // must be at least as long.
        for (int i = 0; i < person.probabilityArr.Length; i++)
        {
            person.probabilityArr[i] = person.initProbabilityArr[i];
        }
        // levelUpProbability is read one past the realm index, here probabilityArr[4] for
        // fieldIndex 3.
        person.levelUpProbability = person.probabilityArr[person.fieldIndex + 1];
        for (int i = 0; i < person.probabilityEatenTimesArr.Length; i++)
        {
            person.probabilityEatenTimesArr[i] = 0;
        }
    }
    /// <summary>
    /// Replaces the inventory, technique list and weapon with the contents of the three test lists.
    /// Every listed technique starts both in a fight slot and as an opening move, and
    /// testGongFaList must have at least one entry for the method.
    /// </summary>
    public void InitBeginningItems()
    {
        Person person = Person.GetInstance();
        //物品初始化
        //武技
        //先清楚武技和灵石和功法
        person.storageList.Clear();
        person.wujiInfoList.Clear();
        person.WuQiFirst = null;

        for (int i = 0; i < testWuJiList.Count; i++)
        {
            WuJiInfo wuJiInfo = new WuJiInfo();
            wuJiInfo.isToFight = true;
            wuJiInfo.isFirst = true;
            wuJiInfo.wuji = testWuJiList[i];
            person.wujiInfoList.Add(wuJiInfo);
        }

        //功法
        person.gongfaUsing = new WuJiInfo();
        person.gongfaUsing.wuji = testGongFaList[0];

        //物品以及灵石处理
        //先处理灵石
        for (int i = 0; i < testItemList.Count; i++)
        {
            // Items named 下品灵石 or 中品灵石 are added with a stack of 708888888; any other item is
            // added with a count of 1.
            if (testItemList[i].itemName.Equals("下品灵石"))
            {
                ItemController.AddItemToStorage(testItemList[i], 708888888, person.storageList);
            }
            else if (testItemList[i].itemName.Equals("中品灵石"))
            {
                ItemController.AddItemToStorage(testItemList[i], 708888888, person.storageList);
            }
            else
            {
                ItemController.AddItemToStorage(testItemList[i], 1, person.storageList);
            }
        }


    }
    //放在加载主场景之后eListener
    public void ShowFieldsOnLoad()
    {
        // Copies Person's name, age, realm, progress and attribute values into the main panel and
        // into the cultivation panel's Cuti controls; other actions call it as their redraw after
        // changing Person.
        Person person = Person.GetInstance();

        Name.text = person.personName;        
        Age.text = "(" + person.currentAge + "/" + person.maxAge + ")";
        // fieldIndex selects both the realm name and the progress cap in fieldMaxArr, so it must
        // be a valid index into both arrays.
        Field.text = person.fieldTextArr[person.fieldIndex];
        FiledNumText.text = "(" + person.fieldCurrent + "/" + person.fieldMaxArr[person.fieldIndex] + ")";
        // The bar gets a truncated percentage of fieldMax: 1820 of 2500 gives 72.8, stored as 72.
        FieldBar.value = (int)((float)person.fieldCurrent / (float)person.fieldMax * 100);
        XiuLianSpeed.text = person.cultivationSpeed.ToString();
        TiPo.text = person.tipo.ToString();
        ShenHun.text = person.shenhun.ToString();
        ShenShi.text = person.shenshi.ToString();
        ShenShiLeft.text = person.shenshiLeft.ToString();
        WuXueGanWu.text = person.wuxueGanWu.ToString();

        if (person.gongfaUsing != null)
        {
            GongFaImageArea.sprite = Resources.Load<Sprite>(person.gongfaUsing.wuji.wujiImage);
            GongFaNameArea.text = person.gongfaUsing.wuji.wujiName;    
        }

        // With no weapon, the slot shows the empty general/Slot sprite and a blank name.
        if (person.WuQiFirst != null)
        {
            WuQiImageArea.sprite = Resources.Load<Sprite>(person.WuQiFirst.itemImage);
            WuQiNameArea.text = person.WuQiFirst.itemName;
        }
        else
        {
            Sprite slot = Resources.Load<Sprite>("general/Slot");
            WuQiImageArea.sprite = slot;
            WuQiNameArea.text = "";
        }

        CutiField.text = person.fieldTextArr[person.fieldIndex];
        CutiFiledNumText.text = "(" + person.fieldCurrent + "/" + person.fieldMaxArr[person.fieldIndex] + ")";
        CutiFieldBar.value = (int)((float)person.fieldCurrent / (float)person.fieldMax * 100);
        CutiXiuLianSpeed.text = person.cultivationSpeed.ToString();
    }
    //修炼之后灵气值增加的方法
    public void ShowLingQiAddToField()
    {
        // Reads the hour count typed into the cultivation dialog; Convert.ToInt32 throws on text
        // that is not a whole number, before Person is changed.
        Person person = Person.GetInstance();
        //获取文本框的灵气数值
        Text goalHoursText = ConfirmXiuLianDialog.transform.Find("bg/XiuLianHours").GetComponent<Text>();
        //人物灵气值增加
        person.fieldCurrent = person.fieldCurrent + person.cultivationSpeed * System.Convert.ToInt32(goalHoursText.text);
        //人物灵气值有上限
        if (person.fieldCurrent > person.fieldMax)
        {
            person.fieldCurrent = person.fieldMax;
        }
        //时间也会推移
        TimeController.instance.UpdateTopTime(System.Convert.ToInt64(goalHoursText.text) * 8);

        ShowFieldsOnLoad();
        // The dialog's hour field resets to 0 after the redraw, so the next cultivation starts
        // from zero.
        goalHoursText.text = "0";

    }

    //按一定灵气百分比增加灵气
    public void ShowLingQiAddAmountToField(long amount)
    {
        // Adds a flat amount, clamps at fieldMax and enables the realm level-up button only when
        // the sum went over the cap; a sum landing exactly on fieldMax leaves the button
        // unchanged. No labels are redrawn here.
        Person person = Person.GetInstance();
        person.fieldCurrent = person.fieldCurrent + amount; 
        if (person.fieldCurrent > person.fieldMax)
        {
            person.fieldCurrent = person.fieldMax;
            FieldLevelUpButton.interactable = true;
        }
    }

    public void PreparePersonAttributeData()
    {
        // Rebuilds the technique grid with the filters currently selected.
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);
    }

    public void ShowAttributesDetailsPanel()
    {
        // Shows how each attribute total breaks down by source; the realm parts come from the
        // per-realm arrays at fieldIndex.
        AttributesDetailPanel.SetActive(true);
        Person person = Person.GetInstance();
        //修炼速度的各部分属性
        XiuLianSpeedTotal.text = person.cultivationSpeed.ToString();
        XiuLianFieldAddition.text = person.cultivationSpeedArr[person.fieldIndex].ToString();
        // The method part is its power at the current level, or 0 when no method is held.
        XiuLianGongFaAddition.text = ((person.gongfaUsing == null) ? "0" : person.gongfaUsing.wuji.powerArr[person.gongfaUsing.currentLevel].ToString());

        //体魄的各部分属性
        TiPoTotal.text = person.tipo.ToString();
        TiPoFieldAddition.text = person.tipoMaxArr[person.fieldIndex].ToString();

        //神魂的各部分属性
        ShenHunTotal.text = person.shenhun.ToString();
        ShenHunFieldAddition.text = person.shenhunMaxArr[person.fieldIndex].ToString();

        //神识的各部分属性
        ShenShiTotal.text = person.shenshi.ToString();
        // Shown as a percent: 0.1 displays as 10%.
        ShenShiTotalPercent.text = (person.shenhunPercent * 100).ToString() + "%";
    }

    public void ChooseWuJiVarietyToggle(int k)
    {
        wujiKind = k;
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);
    }

    public void ChooseWuJiRareLevelToggle(int k)
    {
        wujiLevel = k;
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);
    }

    /// <summary>
    /// Turns 0 to 10 into a Chinese numeral; any other value gives an empty string. Callers pass
    /// currentLevel + 1 because stored levels start at 0.
    /// </summary>
    public string TurnNumToCN(int k)
    {
        string number = "";
        switch (k)
        {
            case 0:
                number = "零";
                break;
            case 1:
                number = "一";
                break;
            case 2:
                number = "二";
                break;
            case 3:
                number = "三";
                break;
            case 4:
                number = "四";
                break;
            case 5:
                number = "五";
                break;
            case 6:
                number = "六";
                break;
            case 7:
                number = "七";
                break;
            case 8:
                number = "八";
                break;
            case 9:
                number = "九";
                break;
            case 10:
                number = "十";
                break;
            default:
                break;
        }
        return number;
    }

    /// <summary>
    /// Spawns one slot from the wuJiSlot prefab under the grid and binds it to the given entry.
    /// </summary>
    public void CreateWuJiSlot(WuJiInfo wujiInfo, GameObject slotGrid)
    {
        WuJiSlot slot = Instantiate(wuJiSlot, slotGrid.transform.position, Quaternion.identity) as WuJiSlot;
        slot.gameObject.transform.SetParent(slotGrid.transform);
        slot.slotItem = wujiInfo;
        slot.wujiImage.sprite = Resources.Load<Sprite>(wujiInfo.wuji.wujiImage);
        slot.wujiName.text = wujiInfo.wuji.wujiName;
        slot.wujiLevel.text = TurnNumToCN(wujiInfo.currentLevel + 1);
        // SetParent keeps the world transform by default, which can change the local scale under a
        // scaled canvas, so the scale is reset to 1.
        slot.transform.localScale = new Vector3(1, 1, 1);
        
    }

    /// <summary>
    /// Clears the grid and creates a slot, in list order, for each owned technique that passes both
    /// filters.
    /// </summary>
    public void RefreshAllWuJiSlots(GameObject slotGrid, int kind, int level)
    {
        //先清除已经存在的武技页面
        for (int i = 0; i < slotGrid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink while
            // this loop runs and every child is reached.
            Destroy(slotGrid.transform.GetChild(i).gameObject);
        }

        List<WuJiInfo> wujiInfoList = Person.GetInstance().wujiInfoList;
        if (wujiInfoList == null || wujiInfoList.Count == 0)
        {
            return;
        }
        foreach (WuJiInfo wujiInfo in wujiInfoList)
        {
            //k上小节无法界定是第几个toggle控制器，引起争议判断错误，并同时设置颜色，修改线性判断
            if ((kind == -1 | kind == (int)wujiInfo.wuji.secondVariety) && (level == -1 | level == (int)wujiInfo.wuji.rareLevel))
            {
                CreateWuJiSlot(wujiInfo, slotGrid);
            }
        }
        

    }

    //传入一个wujiInfo信息
    public void ShowWuJiDetailPanel(WuJiInfo info)
    {
        // Remembered for the level-up and slot actions, which operate on whatever was opened last.
        shownWuJiInfo = info;
        DetailPanel.SetActive(true);
        WuJiImage.sprite = Resources.Load<Sprite>(info.wuji.wujiImage);
        WuJiName.text = info.wuji.wujiName;
        Desc.text = info.wuji.itemDesc;
        WuQiVariety.text = ItemController.WuQiVariety[(int)info.wuji.wuQivariety];
        
        RareLevel.text = ItemController.rareArr[(int)Variety.WuJi][(int)info.wuji.rareLevel];
        //判断是否是起手武技
        if (info.isToFight == true)
        {
            isFirstButton.SetActive(true);
            if (info.isFirst == true)
            {
                isFirstButton.GetComponentInChildren<Text>().text = "取消起手武技";
                // Hex RGB bytes scaled into Unity's 0 to 1 range; for example, 0xdc / 255 is about
                // 0.86.
                Color c = new Color((float)0xdc / 255, (float)0x64 / 255, (float)0x46 / 255);
                isFirstButton.GetComponent<Image>().color = c;
            }
            else
            {
                isFirstButton.GetComponentInChildren<Text>().text = "设为起手武技";
                Color c = new Color((float)0xcc / 255, (float)0xcc / 255, (float)0x4b / 255);
                isFirstButton.GetComponent<Image>().color = c;
            }
        }
        else
        {
            isFirstButton.SetActive(false);
        }
        
        
        //升级部分
        CurrentLevel.text = instance.TurnNumToCN(info.currentLevel + 1);
        MaxLevel.text = instance.TurnNumToCN(info.wuji.maxLevel);
        ThisPower.text = info.wuji.powerArr[info.currentLevel].ToString();
        // currentLevel is 0-based, so maxLevel - 1 is the top level, and no next power is shown
        // there.
        if (info.currentLevel == info.wuji.maxLevel - 1)
        {
            NextPowerText.SetActive(false);
        }
        else
        {
            NextPowerText.SetActive(true);
            NextPower.text = info.wuji.powerArr[info.currentLevel + 1].ToString();
            LevelUpNeed.text = info.wuji.needGanWuArr[info.currentLevel + 1].ToString();
            // Study days are the square root of the insight cost, truncated: a cost of 150 gives
            // 12.2, shown as 12天. WuJiLevelUpAndRefreshPanel parses this text back, so it must
            // stay a number followed by 天.
            LevelUpNeedTime.text = ((int)(Mathf.Pow(System.Convert.ToInt32(LevelUpNeed.text), 0.5f))).ToString() + "天";
        }

        // The level-up button is enabled only when the player's insight covers the next level's
        // cost.
        if (Person.GetInstance().wuxueGanWu < info.wuji.needGanWuArr[info.currentLevel + 1])
        {
            LevelUpButton.interactable = false;
        }
        else
        {
            LevelUpButton.interactable = true;
        }

        NeedSpirit.text = info.wuji.needSpirit.ToString();
        PrepareTime.text = info.wuji.prepareTime.ToString();
    }

    public void ShowGongFaDetailPanel()
    {
        //当进入功法界面，判断玩家是否有功法，有就显示详情，没有就显示提示信息
        Person person = Person.GetInstance();
        // Shows the not-found panel when no method is held; otherwise the details are laid out
        // like the technique panel, with days again computed as the truncated square root of the
        // cost.
        if (person.gongfaUsing == null)
        {
            GongFaNotFoundPanel.SetActive(true);
            return;
        }

        WuJiInfo info = person.gongfaUsing;

        GongFaDetailPanel.SetActive(true);
        GongFaImage.sprite = Resources.Load<Sprite>(info.wuji.wujiImage);
        GongFaName.text = info.wuji.wujiName;
        GongFaDesc.text = info.wuji.itemDesc;
        GongFaRareLevel.text = ItemController.rareArr[(int)Variety.GongFa][(int)info.wuji.rareLevel];

        //升级部分
        GongFaCurrentLevel.text = instance.TurnNumToCN(info.currentLevel + 1);
        GongFaMaxLevel.text = instance.TurnNumToCN(info.wuji.maxLevel);
        GongFaThisPower.text = info.wuji.powerArr[info.currentLevel].ToString();
        if (info.currentLevel == info.wuji.maxLevel - 1)
        {
            GongFaNextPowerText.SetActive(false);
        }
        else
        {
            GongFaNextPowerText.SetActive(true);
            GongFaNextPower.text = info.wuji.powerArr[info.currentLevel + 1].ToString();
            GongFaLevelUpNeed.text = info.wuji.needGanWuArr[info.currentLevel + 1].ToString();
            GongFaLevelUpNeedTime.text = ((int)(Mathf.Pow(System.Convert.ToInt32(GongFaLevelUpNeed.text), 0.5f))).ToString() + "天";
        }
        

        if (person.wuxueGanWu < info.wuji.needGanWuArr[info.currentLevel + 1])
        {
            GongFaLevelUpButton.interactable = false;
        }
        else
        {
            GongFaLevelUpButton.interactable = true;
        }

        // These two labels are filled from needSpirit and prepareTime of the method's wuji data.
        IncreaseLingQiPercent.text = info.wuji.needSpirit.ToString();
        IncreaseLevelUpPercent.text = info.wuji.prepareTime.ToString();
    }

    public void WuJiLevelUpAndRefreshPanel()
    {
        Person person = Person.GetInstance();
        // The level is incremented first, so needGanWuArr[currentLevel] is the cost the panel
        // showed for the next level: going from 0 to 1 subtracts needGanWuArr[1].
        shownWuJiInfo.currentLevel++;
        person.wuxueGanWu = person.wuxueGanWu - shownWuJiInfo.wuji.needGanWuArr[shownWuJiInfo.currentLevel];
        WuXueGanWu.text = person.wuxueGanWu.ToString();
        string needTime = LevelUpNeedTime.text;
        // The days come from the panel's own text, so the panel must still show this technique;
        // 12天 advances time by 12 × 96 units.
        TimeController.instance.UpdateTopTime(System.Convert.ToInt64(needTime.Replace("天","")) * 96);
        // Redraws the panel for the new level, then redraws the grid so the slot's level label
        // matches.
        ShowWuJiDetailPanel(shownWuJiInfo);
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);
    }

    public void GongFaLevelUpAndRefreshPanel()
    {
        Person person = Person.GetInstance();
        // Same level-up for the held method, except that the power gained between the old and new
        // level is added to cultivationSpeed: with powerArr values 10 and 25, speed rises by 15.
        // AbandonGongFa later removes the method's full current power.
        person.gongfaUsing.currentLevel++;
        person.wuxueGanWu = person.wuxueGanWu - person.gongfaUsing.wuji.needGanWuArr[person.gongfaUsing.currentLevel];
        long[] powerArr = person.gongfaUsing.wuji.powerArr;
        int powerAdd = (int)(powerArr[person.gongfaUsing.currentLevel] - powerArr[person.gongfaUsing.currentLevel - 1]);
        //修炼速度会增加，且一旦废弃该功法会损失修炼速度
        person.cultivationSpeed = person.cultivationSpeed + powerAdd;
        XiuLianSpeed.text = person.cultivationSpeed.ToString();
        WuXueGanWu.text = person.wuxueGanWu.ToString();
        string needTime = GongFaLevelUpNeedTime.text;
        TimeController.instance.UpdateTopTime(System.Convert.ToInt64(needTime.Replace("天", "")) * 96);
        ShowGongFaDetailPanel();
    }

    //显示确认框
    public void ShowConfirmSetToFightDialog()
    {
        ConfirmSetToFightDialog.SetActive(true);
    }
    //设置此武技为盘膝动作可攻击的武技
    //武技if起手武技变为false，被替代武技的起手同样会变为false
    public void SetWuJiToFight()
    {
        // Puts the shown technique into fight slot RankSelected, treating the first six positions
        // of wujiInfoList, indices 0 to 5, as the fight slots.
        Person person = Person.GetInstance();
        int index = 0;

        //现在的这种情况如果一个起手武技和下面的都是同一个武技,则不必解决
        for (int k = 0; k < person.wujiInfoList.Count; k++)
        {
            // Finds the shown technique by name; the first match wins, and if none matches, index
            // stays 0.
            if (person.wujiInfoList[k].wuji.wujiName.Equals(shownWuJiInfo.wuji.wujiName))
            {
                index = k;
                break;
            }
        }
        // When the technique comes from outside the six slots, the entry it displaces loses its
        // fight flag; a swap between two slots keeps both flags.
        if (index > 5)
        {
            person.wujiInfoList[RankSelected - 1].isToFight = false;
        }

        //设置武技info的相关变量
        shownWuJiInfo.isToFight = true;
        // Swaps the two entries: with RankSelected 2 and the technique at index 8, the old entry
        // at index 1 moves to 8 and the technique moves to 1.
        WuJiInfo temp = person.wujiInfoList[RankSelected - 1];
        person.wujiInfoList[RankSelected - 1] = shownWuJiInfo;
        person.wujiInfoList[index] = temp;
        
        //刷新武技格子
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);
        GameSaveManager.instance.SaveGame();

    }
    //如果比较右侧有升序传入的k值，记录为本次比较选定的RankSelected
    private void WhichRankSelected(int k)
    {
        Person person = Person.GetInstance();
        // Records the chosen rank, capped at the list size so RankSelected - 1 stays inside
        // wujiInfoList when few techniques are owned: rank 5 with 3 techniques becomes 3.
        RankSelected = k;
        if(person.wujiInfoList.Count < k)
        {
            RankSelected = person.wujiInfoList.Count;
        }
    }

    //设置武技为起手神识
    public void SetWuJiFirst()
    {
        Person person = Person.GetInstance();

        // Toggles the opening-move flag and moves the technique's spirit cost between it and
        // shenshiLeft: unsetting refunds needSpirit, and setting requires shenshiLeft to cover it
        // first.
        if (shownWuJiInfo.isFirst == true)
        {
            shownWuJiInfo.isFirst = false;
            person.shenshiLeft = person.shenshiLeft + shownWuJiInfo.wuji.needSpirit;
            isFirstButton.GetComponentInChildren<Text>().text = "设为起手武技";
            Color c = new Color((float)0xcc / 255, (float)0xcc / 255, (float)0x4b / 255);
            isFirstButton.GetComponent<Image>().color = c;
        }
        else
        {
            // With too little spirit left, the alert is shown and the method returns with nothing
            // changed or saved.
            if (person.shenshiLeft < shownWuJiInfo.wuji.needSpirit)
            {
                //此处启动一个遮蔽界面的提示框
                AlertDialog.SetActive(true);
                AlertDialog.GetComponentInChildren<Text>().text = "剩余可用神识不足以起手此武技, \n您可以减少其他武技或装备的神识占用,\n然后再来把此武技设为起手武技";
                return;
            }
            shownWuJiInfo.isFirst = true;
            person.shenshiLeft = person.shenshiLeft - shownWuJiInfo.wuji.needSpirit;
            isFirstButton.GetComponentInChildren<Text>().text = "取消起手武技";
            Color c = new Color((float)0xdc / 255, (float)0x64 / 255, (float)0x46 / 255);
            isFirstButton.GetComponent<Image>().color = c;
        }
        ShenShiLeft.text = person.shenshiLeft.ToString();
        RefreshAllWuJiSlots(wujiGrid, wujiKind, wujiLevel);

        GameSaveManager.instance.SaveGame();

    }


    public void AbandonGongFa()
    {
        // Drops the held method. The first GongFa item in storage with the same name becomes
        // sellable again, the method's current power leaves cultivationSpeed, and field progress
        // falls to 20%, truncated, so 1820 becomes 364. The power is read before gongfaUsing is
        // cleared because it comes from the method itself.
        Person person = Person.GetInstance();
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == Variety.GongFa && person.storageList[i].item.itsWuJi.wujiName.Equals(person.gongfaUsing.wuji.wujiName))
            {
                person.storageList[i].item.canSale = true;
                break;
            }
        }
        Sprite slot = Resources.Load<Sprite>("general/Slot");
        int powerNow = (int)(person.gongfaUsing.wuji.powerArr[person.gongfaUsing.currentLevel]);
        person.cultivationSpeed = person.cultivationSpeed - powerNow;
        XiuLianSpeed.text = person.cultivationSpeed.ToString();
        person.gongfaUsing = null;
        GongFaImageArea.sprite = slot;
        GongFaNameArea.text = "";
        person.fieldCurrent = (long)(person.fieldCurrent * 0.2);

        ShowFieldsOnLoad();

        GameSaveManager.instance.SaveGame();
    }
    //显示放弃功法确认对话框
    public void ShowConfirmAbandonGongFaDialog()
    {
        ConfirmAbandonGongFaDialog.SetActive(true);
    }
    //显示战斗界面
    public void ShowFightPanel()
    {
        FightPanel.SetActive(true);
    }

    //这几个list为test临时使用
    public List<WuJi> testWuJiList = new List<WuJi>();
    /// <summary>
    /// InitBeginningItems reads these lists, and testGongFaList[0] becomes the starting method.
    /// </summary>
    public List<WuJi> testGongFaList = new List<WuJi>();
    public List<Item> testItemList = new List<Item>();
}
