/*
 * Runs the storage screen. Start fills the per-category label tables and wires the category
 * toggles. RefreshNewItem rebuilds the slot objects under slotGrid from
 * Person.GetInstance().storageList, and ShowItemDescription fills the detail panel and picks which
 * action buttons appear. The button handlers act on ChoosedItem and ChoosedItemNum and change
 * Person state such as gongfaUsing, wujiInfoList, WuQiFirst and shenshiLeft. Static helpers add or
 * subtract ItemInfo counts and save the game on every call, and a last group converts the four
 * LingShi stacks to and from one total counted in the lowest kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake. The static AddNewItem and the slot loop in RefreshNewItem reach
    /// slotGrid and slotPrefab through it, so they can only run after an ItemController has woken.
    /// </summary>
    public static ItemController instance;
    public GameObject slotGrid;
    public GameObject AlertDialog;
    public Slot slotPrefab;

    public GameObject Description;
    public Text itemName;
    public Text itemDesc;
    public Text RareLevel;
    public Text SecondVariety;
    public GameObject WuQiVarietyText;
    public Text WuQiVari;
    /// <summary>
    /// Item the action buttons work on. ShowItemDescription's learned check, UseItem, UseTenItem
    /// and the first-slot buttons all read it, but ShowItemDescription does not assign it, so it
    /// must already hold the shown item when those run.
    /// </summary>
    public Item ChoosedItem;
    /// <summary>
    /// Stack count handed to ShowItemDescription; UseItem consumes this whole count at once for
    /// QiTa items.
    /// </summary>
    public int ChoosedItemNum;
    public Button UseButton;
    public Button UseTenButton;
    public GameObject ItemUseConfirmPanel;
    public Text ItemUseConfirmInfo;
    public Text LevelUpProbability;
    public GameObject SetFirstButton;
    public GameObject CancelFirstButton;

    /// <summary>
    /// Category picked by the toggles. After an item is used the grid is rebuilt with it, so the
    /// same filter stays in place.
    /// </summary>
    public static int ChoosedVariety = (int)Variety.Total;

    public GameObject AttributesWuJi;
    public GameObject AttributesGongFa;
    public Text NeedSpirit;
    public Text PrepareTime;
    public Text TotalLevelNum;
    public Text TotalLevelNumGongFa;
    public GameObject AllLevelsWuJi;
    public GameObject AllLevelsGongFa;
    /// <summary>
    /// Text children of AllLevelsWuJi in hierarchy order, read in pairs per level: 2*i holds the
    /// row label and 2*i+1 its value. ShowItemDescription touches indices up to 19, so at least
    /// twenty Texts are needed, which allows ten levels.
    /// </summary>
    private Text[] wujiLevelsArr;
    /// <summary>
    /// Same pairing as wujiLevelsArr, built from AllLevelsGongFa and used for GongFa items.
    /// </summary>
    private Text[] gongfaLevelsArr;

    /// <summary>
    /// Sub-category labels, read as varietyArr[(int)item.variety][(int)item.secondVariety]. The
    /// rows are only assigned in Start, so reading before Start finds null rows.
    /// </summary>
    public static string[][] varietyArr = new string[11][];
    public static string[] variety_1 = { "攻击武器", "防御武器", "辅助武器", "其他武器", "" };
    public static string[] variety_2 = { "完整功法", "残缺功法", "", "", "" };
    public static string[] variety_3 = { "攻击武技", "防御武技", "", "", "" };
    public static string[] variety_4 = { "晋阶丹药", "修炼丹药", "恢复丹药", "神魂丹药", "疗伤丹药", "其他丹药" };
    public static string[] variety_5 = { "下品灵石", "中品灵石", "上品灵石", "极品灵石", "金", "银" };
    public static string[] variety_6 = { "灵植", "妖兽内丹", "妖兽材料", "矿石", "液体材料", "气体材料" };
    public static string[] variety_7 = { "攻击阵法", "防御阵法", "辅助阵法", "特殊阵法", "攻击符箓", "防御符箓", "速度符箓", "其他符箓" };
    public static string[] variety_8 = { "妖兽", "灵植之精", "元素之精", "念体之精", "其他" };
    public static string[] variety_9 = { "攻击傀儡", "守护傀儡", "服务傀儡", "其他傀儡", "" };
    public static string[] variety_10 = { "门派信物", "私人信物", "普通物件", "神念信物", "其他信物" };
    public static string[] variety_11 = { "", "", "", "", "" };

    /// <summary>
    /// Rarity labels, read as rareArr[(int)item.variety][(int)item.rareLevel]. A rareLevel beyond
    /// its row's length throws IndexOutOfRangeException when the description opens.
    /// </summary>
    public static string[][] rareArr = new string[11][];
    public static string[] rare_1 = { "低阶法器", "中阶法器", "高阶法器", "顶阶法器", "低阶法宝", "中阶法宝", "高阶法宝", "顶阶法宝", "低阶灵宝", "中阶灵宝", "高阶灵宝", "顶阶灵宝", "低阶神器", "中阶神器", "高阶神器", "顶阶神器" };
    public static string[] rare_2 = { "人阶低级", "人阶中级", "人阶高级", "地阶低级", "地阶中级", "地阶高级", "天阶低级", "天阶中级", "天阶高级", "帝阶低级", "帝阶中级", "帝阶高级"};
    public static string[] rare_3 = { "人阶低级", "人阶中级", "人阶高级", "地阶低级", "地阶中级", "地阶高级", "天阶低级", "天阶中级", "天阶高级", "帝阶低级", "帝阶中级", "帝阶高级" };
    public static string[] rare_4 = { "凡品丹药", "一品丹药", "二品丹药", "三品丹药", "四品丹药", "五品丹药", "六品丹药", "七品丹药", "八品丹药", "九品丹药", "无上玄丹" };
    public static string[] rare_5 = { "下品", "中品", "上品", "极品", "金", "银两", "铜钱", "", "", "" };
    public static string[] rare_6 = { "凡品材料", "一品材料", "二品材料", "三品材料", "四品材料", "五品材料", "六品材料", "七品材料", "八品材料", "九品材料" };
    public static string[] rare_7 = { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级", "九级", "十级" };
    public static string[] rare_8 = { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级", "九级", "灵兽", "圣兽", "神兽", "仙兽" };
    public static string[] rare_9 = { "一级傀儡", "二级傀儡", "三级傀儡", "四级傀儡", "五级傀儡", "六级傀儡", "七级傀儡", "八级傀儡", "九级傀儡", "灵傀", "仙傀" };
    public static string[] rare_10 = { "凡品", "中品", "上品", "极品" };
    public static string[] rare_11 = { "", "", "", "", "", "", "", "", "", "" };
    /// <summary>
    /// Indexed by (int)item.wuQivariety, both for a weapon's own type and for the weapon a WuJi
    /// fits.
    /// </summary>
    public static string[] WuQiVariety = { "防", "剑", "刀", "枪", "棍", "拳", "斧", "鞭", "锤", "戟", "锏", "掌", "速", "通"};
    /// <summary>
    /// LingShiString, LingShiKind, the array from GetLingShiArr and LingShiList share one order,
    /// with the highest kind at index 0.
    /// </summary>
    public static string[] LingShiString = { "极品灵石", "上品灵石", "中品灵石", "下品灵石" };
    /// <summary>
    /// Worth of one stone of each kind, counted in the lowest kind. One of index 2 equals 1000 of
    /// index 3, one of index 1 equals 1000 of index 2, and one of index 0 equals 10000 of index 1.
    /// </summary>
    public static long[] LingShiKind = { 10000000000, 1000000, 1000, 1 };

    /// <summary>
    /// Stone Item assets that UpdateLingShiArr uses to create a stack that is missing from storage.
    /// It needs four entries in the LingShiString order.
    /// </summary>
    public List<Item> LingShiList;
    

    private void Awake()
    {
        // Destroy(this) removes only this component and leaves its GameObject. The first
        // ItemController to wake keeps the instance slot.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }
    void Start()
    {
        // Hierarchy-order Text lists that ShowItemDescription fills as label and value pairs.
        wujiLevelsArr = AllLevelsWuJi.GetComponentsInChildren<Text>();
        gongfaLevelsArr = AllLevelsGongFa.GetComponentsInChildren<Text>();

        varietyArr[0] = variety_1;
        varietyArr[1] = variety_2;
        varietyArr[2] = variety_3;
        varietyArr[3] = variety_4;
        varietyArr[4] = variety_5;
        varietyArr[5] = variety_6;
        varietyArr[6] = variety_7;
        varietyArr[7] = variety_8;
        varietyArr[8] = variety_9;
        varietyArr[9] = variety_10;
        varietyArr[10] = variety_11;

        rareArr[0] = rare_1;
        rareArr[1] = rare_2;
        rareArr[2] = rare_3;
        rareArr[3] = rare_4;
        rareArr[4] = rare_5;
        rareArr[5] = rare_6;
        rareArr[6] = rare_7;
        rareArr[7] = rare_8;
        rareArr[8] = rare_9;
        rareArr[9] = rare_10;
        rareArr[10] = rare_11;

        // Toggles come from this object's children in hierarchy order. The loop reads exactly
        // twelve, so fewer than twelve throws and any beyond twelve get no listener. Each toggle's
        // GameObject name picks its category, and an unknown name maps to 0.
        Toggle[] varietyToggles = GetComponentsInChildren<Toggle>();
        for (int i = 0; i < 12; i++)
        {
            // Declared inside the loop so each lambda below captures its own copy. A variable
            // shared across iterations would leave every toggle using the last value assigned.
            int variety;
            switch (varietyToggles[i].gameObject.name)
            {
                case "Total":
                    variety = (int)Variety.Total;
                    break;
                case "WuQi":
                    variety = (int)Variety.WuQi;
                    break;
                case "GongFa":
                    variety = (int)Variety.GongFa;
                    break;
                case "WuJi":
                    variety = (int)Variety.WuJi;
                    break;
                case "DanYao":
                    variety = (int)Variety.DanYao;
                    break;
                case "HuoBi":
                    variety = (int)Variety.HuoBi;
                    break;
                case "CaiLiao":
                    variety = (int)Variety.CaiLiao;
                    break;
                case "ZhenFaFuLu":
                    variety = (int)Variety.ZhenFaFuLu;
                    break;
                case "LingChong":
                    variety = (int)Variety.LingChong;
                    break;
                case "KuiLei":
                    variety = (int)Variety.KuiLei;
                    break;
                case "XinWu":
                    variety = (int)Variety.XinWu;
                    break;
                case "QiTa":
                    variety = (int)Variety.QiTa;
                    break;
                default:
                    variety = 0;
                    break;
            }

            // The new value b is ignored, so ChooseVariety also runs when this toggle is switched
            // off. If switching one toggle on turns another off, both listeners fire, and the grid
            // shows the category of whichever ran last.
            varietyToggles[i].onValueChanged.AddListener(b =>
            {
                ChooseVariety(variety);
            });

        }
        // The first fill shows every category.
        RefreshNewItem((int)Variety.Total);
    }

    /// <summary>
    /// Stores the choice statically so later refreshes after item use keep the same filter.
    /// </summary>
    void ChooseVariety(int variety)
    {
        ChoosedVariety = variety;
        RefreshNewItem(ChoosedVariety);
    }

    /// <summary>
    /// Matches on item.name, not itemName, and adds nums to every matching entry, because the loop
    /// does not stop at the first hit. With no match a new ItemInfo is appended. A null list gets
    /// nothing added, but the save below still runs.
    /// </summary>
    public static void AddItemToStorage(Item item, int nums, List<ItemInfo> infoList)
    {
        bool found = false;
        if (infoList != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                if (item.name.Equals(infoList[i].item.name))
                {
                    infoList[i].num += nums;
                    found = true;
                }
            }
        }
        if (found == false && infoList != null)
        {
            infoList.Add(new ItemInfo(item, nums));
        }
        // Saves on every call, even when the list was null.
        GameSaveManager.instance.SaveGame();
    }

    /// <summary>
    /// Matches by == against the Item object rather than by name as AddItemToStorage does, so a
    /// different Item object with the same name is not found. A stack is dropped only when it
    /// reaches exactly zero: 3 minus 5 leaves -2 in the list.
    /// </summary>
    public static void SubstractItemToStorage(Item item, int nums, List<ItemInfo> infoList)
    {

        if (infoList != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                if (item == infoList[i].item)
                {
                    infoList[i].num -= nums;
                    // Before the stack is dropped, a weapon set as first is released so its spirit
                    // comes back. break stops the loop right after Remove, so the shifted indices
                    // are never read.
                    if (infoList[i].num == 0)
                    {
                        CheckSaleItemIfUsing(item);
                        infoList.Remove(infoList[i]);
                        break;
                    }
                }
            }
        }
        GameSaveManager.instance.SaveGame();
    }

    /// <summary>
    /// Only weapons are checked, and the match is by itemName against WuQiFirst. Clearing the slot
    /// adds item.needSpirit back to shenshiLeft, the same amount SetFirstButtonFunc took.
    /// </summary>
    private static void CheckSaleItemIfUsing(Item item)
    {
        if (item.variety == Variety.WuQi)
        {
            if (Person.GetInstance().WuQiFirst != null && Person.GetInstance().WuQiFirst.itemName.Equals(item.itemName))
            {
                Person.GetInstance().WuQiFirst = null;
                Person.GetInstance().shenshiLeft += item.needSpirit;
            }
        }
    }

    /// <summary>
    /// Builds one slot under slotGrid from an Item and a count. SetParent keeps world scale by
    /// default, so the local scale is set back to one afterwards to sit at the grid's own scale.
    /// </summary>
    public static void AddNewItem(Item item, int num)
    {
        // 创建新物体
        Slot newSlot = Instantiate(instance.slotPrefab, instance.slotGrid.transform.position, Quaternion.identity);
        // 设置父对象
        newSlot.gameObject.transform.SetParent(instance.slotGrid.transform);
        // 设置参数
        newSlot.slotItem = item;
        // Resources.Load returns null when no sprite exists at the path in item.itemImage, which
        // leaves the slot image empty.
        newSlot.itemImage.sprite = Resources.Load<Sprite>(item.itemImage);
        newSlot.itemNum.text = num + "";
        newSlot.itemName.text = item.itemName;
        // 设置大小
        newSlot.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="variety">要显示的物品种类，-1 表示全部</param>
    public void RefreshNewItem(int variety)
    {
        // Old slots are cleared and new ones made from storage. Destroy takes effect only at the
        // end of the frame, so childCount stays the same during the loop and every old child is
        // reached.
        Person person = Person.GetInstance();
        //destroy old images
        for (int i = 0; i < instance.slotGrid.transform.childCount; i++)
        {
            // Only true when the grid is already empty, where the loop body never runs anyway.
            if (instance.slotGrid.transform.childCount == 0)
            {
                return;
            }
            Destroy(instance.slotGrid.transform.GetChild(i).gameObject);
        }
        // With no storage list the grid stays empty, and the description panel is left as it was.
        if (person.storageList == null)
        {
            return;
        }
        //create new images
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i] != null)
            {
                // Keeps an entry when its category equals variety, or keeps all entries when
                // variety is Total. Null entries are skipped.
                if (person.storageList[i].item.variety == (Variety)variety || variety == (int)Variety.Total)
                {
                    AddNewItem(person.storageList[i].item, person.storageList[i].num);
                }
            }
        }
        // Because of this, every refresh closes the description panel, including the refreshes
        // done after using an item.
        Description.SetActive(false);
    }

    /// <summary>
    /// For Total it returns the caller's own list, not a copy, so changes to the result change the
    /// source. Null or empty input returns a new empty list, and any other value returns a new
    /// filtered list.
    /// </summary>
    public static List<ItemInfo> ClassifyItemsByVariety(List<ItemInfo> list, int i)
    {
        List<ItemInfo> newlist = new List<ItemInfo>();
        if (list == null || list.Count == 0)
        {
            return newlist;
        }
        if (i == (int)Variety.Total)
        {
            return list;
        }
        foreach (var item in list)
        {
            if (i == (int)item.item.variety)
            {
                newlist.Add(item);
            }
        }
        return newlist;
    }

    /// <summary>
    /// Every optional control is hidden first so nothing from the previously shown item stays
    /// visible. Each category block below then turns on only its own controls.
    /// </summary>
    public void ShowItemDescription(Item item, int num)
    {
        ChoosedItemNum = num;
        Person person = Person.GetInstance();
        Description.SetActive(true);
        // The title shows the object name item.name, while the weapon checks below compare
        // itemName.
        itemName.text = item.name;
        itemDesc.text = item.itemDesc;
        // Both labels come from the tables filled in Start, so this needs Start to have run.
        RareLevel.text = rareArr[(int)item.variety][(int)item.rareLevel];
        SecondVariety.text = varietyArr[(int)item.variety][(int)item.secondVariety];
        UseButton.interactable = true;
        UseButton.gameObject.SetActive(false);
        UseTenButton.gameObject.SetActive(false);
        WuQiVarietyText.SetActive(false);
        SetFirstButton.SetActive(false);
        CancelFirstButton.SetActive(false);
        AttributesWuJi.SetActive(false);
        AttributesGongFa.SetActive(false);
        // The Cancel button shows when this weapon's itemName matches WuQiFirst; otherwise the Set
        // button shows.
        if (item.variety == Variety.WuQi)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.GetComponent<Text>().text = "武器类型";
            WuQiVari.text = WuQiVariety[(int)item.wuQivariety];
            if (person.WuQiFirst != null && person.WuQiFirst.itemName.Equals(item.itemName))
            {
                CancelFirstButton.SetActive(true);
            }
            else
            {
                SetFirstButton.SetActive(true);
            }
        }
        if (item.variety == Variety.WuJi)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.GetComponent<Text>().text = "适配武器";
            WuQiVari.text = WuQiVariety[(int)item.wuQivariety];
            UseButton.gameObject.SetActive(true);
            // Reads ChoosedItem, not the item argument, so the learned state shown is that of
            // ChoosedItem.
            if (CheckWuJiItemIfLearned(ChoosedItem))
            {
                UseButton.interactable = false;
                UseButton.GetComponentInChildren<Text>().text = "已学";
            }
            else
            {
                UseButton.GetComponentInChildren<Text>().text = "学习";
            }

            //显示属性列表
            AttributesWuJi.SetActive(true);
            NeedSpirit.text = item.itsWuJi.needSpirit + "";
            PrepareTime.text = item.itsWuJi.prepareTime + "";
            TotalLevelNum.text = "共" + PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel) + "层";
            // Each level i uses two Texts: the label at 2*i and the value powerArr[i] at 2*i+1.
            // The second loop hides everything from maxLevel*2 up to 19. For maxLevel 3, indices 0
            // to 5 are shown and 6 to 19 hidden. powerArr needs at least maxLevel entries.
            for (int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                wujiLevelsArr[2 * i].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i] + "";
            }
            for (int i = item.itsWuJi.maxLevel * 2; i < 20; i++)
            {
                wujiLevelsArr[i].gameObject.SetActive(false);
            }
        }
        if (item.variety == Variety.GongFa)
        {

            // GongFa gets a button only when canUse is set.
            if(false == item.canUse)
            {
                UseButton.gameObject.SetActive(false);
            }  else
            {
                UseButton.gameObject.SetActive(true);
            }
            
            // The button is disabled and labelled as done only when the gongfa being cultivated
            // has the same wujiName. interactable was reset to true above, so showing a different
            // item enables it again.
            if (person.gongfaUsing == null || !person.gongfaUsing.wuji.wujiName.Equals(item.itsWuJi.wujiName))
            {
                //主修功法不存在或者不是同一种，就显示修炼
                UseButton.GetComponentInChildren<Text>().text = "修炼";
            }
            else
            {
                UseButton.interactable = false;
                UseButton.GetComponentInChildren<Text>().text = "已修";
            }
            AttributesGongFa.SetActive(true);
            
            TotalLevelNumGongFa.text = "共" + PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel) + "层";
            for (int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                gongfaLevelsArr[2 * i].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i] + "";
            }
            for (int i = item.itsWuJi.maxLevel * 2; i < 20; i++)
            {
                gongfaLevelsArr[i].gameObject.SetActive(false);
            }
        }
        if (item.variety == Variety.DanYao)
        {
            // secondVariety 0 and 1 get a use button. 1 also gets the ten button, but only when
            // the stack holds at least 10, the amount UseTenItem takes. Other values get no
            // button.
            switch ((int)item.secondVariety)
            {
                case 0:
                    UseButton.gameObject.SetActive(true);
                    UseButton.GetComponentInChildren<Text>().text = "服用";
                    break;
                case 1:
                    UseButton.gameObject.SetActive(true);
                    UseButton.GetComponentInChildren<Text>().text = "服用";
                    if (num >= 10)
                    {
                        UseTenButton.gameObject.SetActive(true);
                    }
                    break;
                default: break;
            }
        }

        if (item.variety == Variety.QiTa)
        {
            // Only secondVariety 0 gets a use button.
            switch ((int)item.secondVariety)
            {
                case 0:
                    UseButton.gameObject.SetActive(true);
                    UseButton.GetComponentInChildren<Text>().text = "使用";
                    break;
                default: break;
            }
        }
    }

    /// <summary>
    /// GongFa and WuJi items are not taken from storage here. DanYao takes one item, and QiTa takes
    /// the whole shown stack.
    /// </summary>
    public void UseItem()
    {
        Person person = Person.GetInstance();
        if (ChoosedItem.variety == Variety.GongFa)
        {
            // Only allowed while nothing is being cultivated. canSale false keeps the item out of
            // GetCanSaleItemInfoListByVariety, and cultivationSpeed rises by the first level's
            // power, powerArr[0].
            if (person.gongfaUsing == null)
            {
                ChoosedItem.canSale = false;
                person.gongfaUsing = new WuJiInfo();
                person.gongfaUsing.wuji = ChoosedItem.itsWuJi;
                UseButton.interactable = false;
                UseButton.GetComponentInChildren<Text>().text = "已修";
                Person.GetInstance().cultivationSpeed += ChoosedItem.itsWuJi.powerArr[0];
            }
            else
            {
                AlertDialog.SetActive(true);
                AlertDialog.GetComponentInChildren<Text>().text = "需要先将当前主修功法散功, \n才能转修其他功法";
            }
        }
        if (ChoosedItem.variety == Variety.WuJi)
        {
            // There is no duplicate check here. ShowItemDescription disables the button once
            // CheckWuJiItemIfLearned finds the name.
            WuJiInfo tempInfo = new WuJiInfo();
            tempInfo.wuji = ChoosedItem.itsWuJi;
            person.wujiInfoList.Add(tempInfo);
            UseButton.interactable = false;
            UseButton.GetComponentInChildren<Text>().text = "已学";
        }
        if (ChoosedItem.variety == Variety.DanYao)
        {
            // One pill is removed and the grid refreshed before its effect is applied, which also
            // hides the description panel. ChoosedItem still points to the Item, so the effect
            // below can read it.
            SubstractItemToStorage(ChoosedItem, 1, person.storageList);
            RefreshNewItem(ChoosedVariety);
            if ((int)ChoosedItem.secondVariety == 0)
            {
                //晋阶丹
                int eatenTimes = person.probabilityEatenTimesArr[ChoosedItem.addProbaLevel]++;

                int added = (int)(person.probabilityCaiLiaoArr[ChoosedItem.addProbaLevel] / Mathf.Pow(2, eatenTimes));
                person.probabilityArr[ChoosedItem.addProbaLevel] += added;
                // The label shows the chance at fieldIndex + 1, which is not necessarily the level
                // just raised through addProbaLevel.
                LevelUpProbability.text = person.probabilityArr[person.fieldIndex + 1] + "%";

                ItemUseConfirmPanel.SetActive(true);
                // Substring(0, 2) throws when the level text is shorter than two characters.
                ItemUseConfirmInfo.text = "晋阶" + person.fieldTextArr[ChoosedItem.addProbaLevel].Substring(0, 2) + "的概率提升了" + added + "%";
            }
            // A separate check, so it is tested whether or not the branch above ran.
            if (ChoosedItem.secondVariety == global::SecondVariety.one)
            {
                //修炼丹
                long amount = ChoosedItem.addFieldLingQi;
                PersonController.instance.ShowLingQiAddAmountToField(amount);

                ItemUseConfirmPanel.SetActive(true);
                ItemUseConfirmInfo.text = "灵气增加了" + amount;

            }
        }

        if (ChoosedItem.variety == Variety.QiTa)
        {
            // Subtracts the whole shown stack, so the entry is removed and the reward scales with
            // the count: for secondVariety 0, a stack of 3 gives 3000 points.
            SubstractItemToStorage(ChoosedItem, ChoosedItemNum, person.storageList);
            RefreshNewItem(ChoosedVariety);

            switch ((int)ChoosedItem.secondVariety)
            {
                case 0:
                    person.wuxueGanWu += ChoosedItemNum * 1000;
                    ItemUseConfirmPanel.SetActive(true);
                    ItemUseConfirmInfo.text = "获得了" + ChoosedItemNum * 1000 + "点武学感悟";
                    break;
            }
        }

    }

    /// <summary>
    /// Takes ten pills in one call. Only SecondVariety.one has an effect here, adding ten times
    /// addFieldLingQi.
    /// </summary>
    public void UseTenItem()
    {
        if (ChoosedItem.variety == Variety.DanYao)
        {
            SubstractItemToStorage(ChoosedItem, 10, Person.GetInstance().storageList);
            RefreshNewItem(ChoosedVariety);
            if (ChoosedItem.secondVariety == global::SecondVariety.one)
            {
                //修炼丹
                long amount = ChoosedItem.addFieldLingQi * 10;
                PersonController.instance.ShowLingQiAddAmountToField(amount);
                ItemUseConfirmPanel.SetActive(true);
                ItemUseConfirmInfo.text = "灵气增加了" + amount;
            }
        }
    }

    /// <summary>
    /// Linear scan of the learned list, matching on wujiName.
    /// </summary>
    public bool CheckWuJiItemIfLearned(Item item)
    {
        Person person = Person.GetInstance();
        bool learned = false;
        foreach (WuJiInfo info in person.wujiInfoList)
        {
            if (item.itsWuJi.wujiName.Equals(info.wuji.wujiName))
            {
                learned = true;
                break;
            }
        }
        return learned;
    }

    /// <summary>
    /// The spirit check uses shenshiLeft before the current first weapon's cost is refunded, so a
    /// swap needs the new item's full cost free. With shenshiLeft 5, an old weapon costing 10 and a
    /// new one costing 8, the swap is refused.
    /// </summary>
    public void SetFirstButtonFunc()
    {
        Person person = Person.GetInstance();
        if (person.shenshiLeft < ChoosedItem.needSpirit)
        {
            AlertDialog.SetActive(true);
            AlertDialog.GetComponentInChildren<Text>().text = "剩余可用神识不足以将这件装备设为起手, \n您可以减少其他装备或武技的神识占用,\n然后再来把这件装备设为起手装备";
            return;
        }
        if (ChoosedItem.variety == Variety.WuQi)
        {
            if (person.WuQiFirst != null)
            {
                // The old first weapon's cost comes back before it is replaced.
                person.shenshiLeft += person.WuQiFirst.needSpirit;
            }
            person.WuQiFirst = ChoosedItem;
            CancelFirstButton.SetActive(true);
            SetFirstButton.SetActive(false);
        }
        // This deduction sits outside the weapon block, so it applies whatever ChoosedItem's
        // variety is.
        person.shenshiLeft -= ChoosedItem.needSpirit;
    }
    public void CancelFirstButtonFunc()
    {
        Person person = Person.GetInstance();
        if (ChoosedItem.variety == Variety.WuQi)
        {
            person.WuQiFirst = null;
            CancelFirstButton.SetActive(false);
            SetFirstButton.SetActive(true);
        }
        // This refund also sits outside the weapon block and mirrors the deduction in
        // SetFirstButtonFunc.
        person.shenshiLeft += ChoosedItem.needSpirit;
    }

    /// <summary>
    /// Returns counts in LingShiString order, matching by itemName among HuoBi entries only. Kinds
    /// not in storage stay 0, and the scan stops once four kinds have been counted.
    /// </summary>
    public int[] GetLingShiArr()
    {
        int[] lingshi = new int[4];
        Person person = Person.GetInstance();
        int kindsFound = 0;
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == Variety.HuoBi)
            {
                if (person.storageList[i].item.itemName.Equals("极品灵石"))
                {
                    lingshi[0] = person.storageList[i].num;
                    kindsFound++;

                }
                else if (person.storageList[i].item.itemName.Equals("上品灵石"))
                {
                    lingshi[1] = person.storageList[i].num;
                    kindsFound++;
                }
                else if (person.storageList[i].item.itemName.Equals("中品灵石"))
                {
                    lingshi[2] = person.storageList[i].num;
                    kindsFound++;
                }
                else if (person.storageList[i].item.itemName.Equals("下品灵石"))
                {
                    lingshi[3] = person.storageList[i].num;
                    kindsFound++;
                }
                if (kindsFound == 4)
                {
                    break;
                }
            }
        }

        return lingshi;
    }

    /// <summary>
    /// Converts the four stacks into one total counted in the lowest kind, adds or subtracts
    /// amount, then splits the result back largest kind first and writes the new counts into
    /// storage.
    /// </summary>
    public void UpdateLingShiArr(long amount, bool ifAdd)
    {
        Person person = Person.GetInstance();
        int[] lingshi = GetLingShiArr();
        int[] newLingShi = new int[4];
        // The int counts are promoted to long when multiplied by LingShiKind, so the products do
        // not overflow int.
        long total = lingshi[0] * LingShiKind[0] + lingshi[1] * LingShiKind[1] + lingshi[2] * LingShiKind[2] + lingshi[3];
        long newTotal = ifAdd ? total + amount : total - amount;
        // Worked split: stacks 0, 1, 2 and 500 give a total of 1,002,500. Subtracting 3,000 leaves
        // 999,500, which splits into 0, 0, 999 and 500, so the higher stone is broken into lower
        // ones. Each count is cast back to int.
        newLingShi[0] = (int)(newTotal / LingShiKind[0]);
        newLingShi[1] = (int)((newTotal - newLingShi[0] * LingShiKind[0]) / LingShiKind[1]);
        newLingShi[2] = (int)((newTotal - newLingShi[0] * LingShiKind[0] - newLingShi[1] * LingShiKind[1]) / LingShiKind[2]);
        newLingShi[3] = (int)(newTotal - newLingShi[0] * LingShiKind[0] - newLingShi[1] * LingShiKind[1] - newLingShi[2] * LingShiKind[2]);

        int kindsFound = 0;
        bool jiPinFound = false;
        bool shangPinFound = false;
        bool zhongPinFound = false;
        bool xiaPinFound = false;

        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == Variety.HuoBi)
            {
                if (person.storageList[i].item.itemName.Equals("极品灵石"))
                {
                    jiPinFound = true;
                    if (newLingShi[0] == 0)//全部用完
                    {
                        // Remove shifts later entries down by one. The i-- makes the next pass
                        // read the entry that moved into slot i instead of skipping it. The other
                        // three branches do the same.
                        person.storageList.Remove(person.storageList[i]);
                        i--;//删除会有问题，回退
                    }
                    else
                    {
                        person.storageList[i].num = newLingShi[0];
                    }
                    kindsFound++;

                }
                else if (person.storageList[i].item.itemName.Equals("上品灵石"))
                {
                    shangPinFound = true;
                    if (newLingShi[1] == 0)//全部用完
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;//删除会有问题，回退
                    }
                    else
                    {
                        person.storageList[i].num = newLingShi[1];
                    }
                    kindsFound++;
                }
                else if (person.storageList[i].item.itemName.Equals("中品灵石"))
                {
                    zhongPinFound = true;
                    if (newLingShi[2] == 0)//全部用完
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;//删除会有问题，回退
                    }
                    else
                    {
                        person.storageList[i].num = newLingShi[2];
                    }
                    kindsFound++;
                }
                else if (person.storageList[i].item.itemName.Equals("下品灵石"))
                {
                    xiaPinFound = true;
                    if (newLingShi[3] == 0)//全部用完
                    {
                        person.storageList.Remove(person.storageList[i]);
                        i--;//删除会有问题，回退
                    }
                    else
                    {
                        person.storageList[i].num = newLingShi[3];
                    }
                    kindsFound++;
                }
                // Stops once all four kinds have been visited.
                if (kindsFound == 4)
                {
                    break;
                }
            }
        }
        // A kind that had no stack but now has a nonzero count is appended through
        // AddItemToStorage, which matches by name and saves the game.
        if (!jiPinFound && newLingShi[0] != 0)
        {
            AddItemToStorage(LingShiList[0], newLingShi[0], person.storageList);
        }
        if (!shangPinFound && newLingShi[1] != 0)
        {
            AddItemToStorage(LingShiList[1], newLingShi[1], person.storageList);
        }
        if (!zhongPinFound && newLingShi[2] != 0)
        {
            AddItemToStorage(LingShiList[2], newLingShi[2], person.storageList);
        }
        if (!xiaPinFound && newLingShi[3] != 0)
        {
            AddItemToStorage(LingShiList[3], newLingShi[3], person.storageList);
        }
    }

    /// <summary>
    /// Matches the exact variety only; Total is not read as all. The returned list holds the same
    /// ItemInfo objects as storage, so changing them changes storage.
    /// </summary>
    public List<ItemInfo> GetCanSaleItemInfoListByVariety(Variety vari)
    {
        List<ItemInfo> retList = new List<ItemInfo>();
        Person person = Person.GetInstance();
        for (int i = 0; i < person.storageList.Count; i++)
        {
            if (person.storageList[i].item.variety == vari && person.storageList[i].item.canSale)
            {
                retList.Add(person.storageList[i]);
            }
        }
        return retList;
    }
}
