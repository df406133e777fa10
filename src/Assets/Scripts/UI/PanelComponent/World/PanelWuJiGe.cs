/*
 * Runs a points shop for two item kinds, filtered by floor, kind and tier, with the current filter
 * held in three static ints. Showing the panel opens a floor chooser gated by the player's
 * roleRank. Each floor, kind or tier click rebuilds the slot grid from wujiList or gongfaList and
 * then rebinds the buy and detail handlers. Buying deducts gongxianPoints, stores one copy and
 * disables that slot's toggle; the detail button fills a description panel that includes per-level
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelWuJiGe : MonoBehaviour
{
    public Text leftGongXianPoints;
    /// <summary>
    /// Static, so the last chosen floor, kind and tier are shared by every instance and survive the
    /// panel being hidden; all three start at 0.
    /// </summary>
    public static int floor;
    public static int variety;
    public static int rareLevel;

    GameObject ChooseFloorPanel;
    Button[] chooseFloors;

    Toggle[] chooseVariety;
    Toggle[] chooseRareLevel;
    Text lowLevel;
    Text middleLevel;
    Text highLevel;

    public GameObject slotGrid;
    public WuJiBuySlot wuJiBuySlot;

    Toggle[] BuyButtonArr;
    Button[] DetailButtonArr;

    public GameObject NotEnoughToBuyPanel;

    public GameObject DescriptionPanel;
    public GameObject Description;
    public Text itemName;
    public Text itemDesc;
    public Text RareLevel;
    public Text SecondVariety;
    public GameObject WuQiVarietyText;

    public GameObject AttributesWuJi;
    public GameObject AttributesGongFa;
    public Text NeedSpirit;
    public Text PrepareTime;
    public Text TotalLevelNum;
    public Text TotalLevelNumGongFa;
    public GameObject AllLevelsWuJi;
    public GameObject AllLevelsGongFa;
    /// <summary>
    /// Text children of the level containers, read as label/value pairs: entries 2i and 2i+1 belong
    /// to level i.
    /// </summary>
    Text[] wujiLevelsArr;
    Text[] gongfaLevelsArr;

    public List<Item> wujiList = new List<Item>();
    public List<Item> gongfaList = new List<Item>();
    private void Awake()
    {
        ChooseFloorPanel = transform.Find("bg/ChooseFloor").gameObject;
        chooseFloors = transform.Find("bg/ChooseFloor").GetComponentsInChildren<Button>();

        chooseVariety = transform.Find("bg/Content/ChooseVariety").GetComponentsInChildren<Toggle>();
        chooseRareLevel = transform.Find("bg/Content/ChooseRareLevel").GetComponentsInChildren<Toggle>();
        wujiLevelsArr = AllLevelsWuJi.GetComponentsInChildren<Text>();
        gongfaLevelsArr = AllLevelsGongFa.GetComponentsInChildren<Text>();

        // Each tier toggle needs a Text child; these three labels are rewritten per floor by
        // ClickChooseFloor.
        lowLevel = chooseRareLevel[0].GetComponentInChildren<Text>();
        middleLevel = chooseRareLevel[1].GetComponentInChildren<Text>();
        highLevel = chooseRareLevel[2].GetComponentInChildren<Text>();

        chooseFloors[0].onClick.AddListener(delegate () { ClickChooseFloor(0); });
        chooseFloors[1].onClick.AddListener(delegate () { ClickChooseFloor(1); });
        chooseFloors[2].onClick.AddListener(delegate () { ClickChooseFloor(2); });

        chooseVariety[0].onValueChanged.AddListener(delegate (bool b) { ClickChooseVariety(0); });
        chooseVariety[1].onValueChanged.AddListener(delegate (bool b) { ClickChooseVariety(1); });

        chooseRareLevel[0].onValueChanged.AddListener(delegate (bool b) { ClickChooseRareLevel(0); });
        chooseRareLevel[1].onValueChanged.AddListener(delegate (bool b) { ClickChooseRareLevel(1); });
        chooseRareLevel[2].onValueChanged.AddListener(delegate (bool b) { ClickChooseRareLevel(2); });

        // Builds the grid once at load, using whatever filter the static fields already hold.
        RefreshAllWuJiBuySlots();
        addBuyButtonListener();
    }

    private void OnEnable()
    {
        // Floors unlock by rank: rank 0 leaves all three disabled, rank 2 enables floors 0 and 1,
        // and rank 3 or higher enables all three.
        int n = Person.GetInstance().roleRank;
        // The chooser reopens on every showing, so a floor has to be picked before browsing.
        ChooseFloorPanel.SetActive(true);
        chooseFloors[0].interactable = false;
        chooseFloors[1].interactable = false;
        chooseFloors[2].interactable = false;
        if (n >= 1)
        {
            chooseFloors[0].interactable = true;
        }
        if (n >= 2)
        {
            chooseFloors[1].interactable = true;
        }
        if (n >= 3)
        {
            chooseFloors[2].interactable = true;
        }
        leftGongXianPoints.text = Person.GetInstance().gongxianPoints.ToString();
    }
    // Start is called before the first frame update
    void Start()
    {
    }


    void ClickChooseFloor(int i)
    {
        ChooseFloorPanel.SetActive(false);
        floor = i;
        // Relabels the three tier toggles for the chosen floor; the selected tier index is left
        // unchanged.
        if (i == 0)
        {
            lowLevel.text = "人阶低级";
            middleLevel.text = "人阶中级";
            highLevel.text = "人阶高级";
        }
        else if (i == 1)
        {
            lowLevel.text = "地阶低级";
            middleLevel.text = "地阶中级";
            highLevel.text = "地阶高级";
        }
        else if (i == 2)
        {
            lowLevel.text = "天阶低级";
            middleLevel.text = "天阶中级";
            highLevel.text = "天阶高级";
        }

        // Every filter change rebuilds the grid before rebinding, because binding reads the slots
        // that exist after the rebuild.
        RefreshAllWuJiBuySlots();
        addBuyButtonListener();
    }
    void ClickChooseVariety(int i)
    {
        variety = i;
        RefreshAllWuJiBuySlots();
        addBuyButtonListener();
    }
    void ClickChooseRareLevel(int i)
    {
        rareLevel = i;
        RefreshAllWuJiBuySlots();
        addBuyButtonListener();
    }

    //把武技/功法放进slotGrid显示它
    public void CreateWuJiBuySlot(Item item)
    {
        // SetParent keeps the world transform by default, so localScale is reset to 1 afterwards
        // so that the slot is not scaled by the grid.
        WuJiBuySlot wujiSlot = Instantiate(wuJiBuySlot, slotGrid.transform.position, Quaternion.identity);
        wujiSlot.gameObject.transform.SetParent(slotGrid.transform);
        wujiSlot.slotItem = item;
        wujiSlot.wujiImage.sprite = Resources.Load<Sprite>(item.itemImage);
        wujiSlot.wujiName.text = item.itemName;
        wujiSlot.needGongXianDian.text = item.needGongXianDian.ToString();
        wujiSlot.transform.localScale = new Vector3(1, 1, 1);
    }

    //刷新slotGrid中的所有slot
    public void RefreshAllWuJiBuySlots()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during this
        // loop. SetActive(false) hides each old slot at once, so lookups that skip inactive
        // objects, such as the default GetComponentsInChildren, stop finding it.
        for (int i = 0; i < slotGrid.transform.childCount; i++)
        {
            if (slotGrid.transform.childCount == 0)
                return;
            slotGrid.transform.GetChild(i).gameObject.SetActive(false);
            Destroy(slotGrid.transform.GetChild(i).gameObject);
        }
        // A variety of 0 reads wujiList and 1 reads gongfaList; any other value leaves the grid
        // empty.
        if (variety == 0)
        {
            foreach (Item item in wujiList)
            {
                // The tier code is floor*3 + rareLevel; for example, floor 1 with tier 2 selects
                // items whose rareLevel enum value is 5.
                if ((int)item.rareLevel == floor * 3 + rareLevel)
                {
                    CreateWuJiBuySlot(item);
                }
            }
        }
        else if(variety == 1)
        {
            foreach (Item item in gongfaList)
            {
                if ((int)item.rareLevel == floor * 3 + rareLevel)
                {
                    CreateWuJiBuySlot(item);
                }
            }
        }
    }

    void addBuyButtonListener()
    {
        // Toggles and buttons are matched by index, and each row's slot is the WuJiBuySlot
        // component on the toggle's parent.
        BuyButtonArr = transform.Find("bg/Content/ShowPart/WuJiItems").GetComponentsInChildren<Toggle>();
        DetailButtonArr = transform.Find("bg/Content/ShowPart/WuJiItems").GetComponentsInChildren<Button>();

        for (int i = 0; i < BuyButtonArr.Length; i++)
        {
            int temp = i;
            WuJiBuySlot buySlot = (WuJiBuySlot)BuyButtonArr[i].transform.parent.GetComponent(typeof(WuJiBuySlot));
            // The handler buys whatever item the captured slot holds, and it fires on both on and
            // off changes.
            BuyButtonArr[i].onValueChanged.AddListener(delegate (bool b) { BuyWuJiThisLine(buySlot.slotItem,BuyButtonArr[temp]); });
            DetailButtonArr[i].onClick.AddListener(delegate () { ShowItemDetailsPanel(buySlot.slotItem, temp); });
        }
    }

    void BuyWuJiThisLine(Item item,Toggle button)
    {
        Person p = Person.GetInstance();
        // For example, a balance of 30 with a cost of 40 opens NotEnoughToBuyPanel and returns
        // with nothing changed.
        if (p.gongxianPoints < item.needGongXianDian)
        {
            NotEnoughToBuyPanel.SetActive(true);
            return;
        }
        p.gongxianPoints -= item.needGongXianDian;
        leftGongXianPoints.text = p.gongxianPoints.ToString();
        ItemController.AddItemToStorage(item, 1, Person.GetInstance().storageList);
        // Marks and disables only this slot instance; a rebuild instantiates fresh slots from the
        // wuJiBuySlot template.
        button.GetComponentInChildren<Text>().text = "已有";
        button.interactable = false;
    }

    public void ShowItemDetailsPanel(Item item, int row)
    {
        DescriptionPanel.SetActive(true);
        float posY;
        // Rows 0 to 2 place the description at y = 90 - 130*row (90, -40, -170); any later row
        // reuses -170.
        if (row < 3)
        {
            posY = 90 - 130 * row;
        }
        else
        {
            posY = -170;
        }
        
        Description.transform.localPosition = new Vector3(0, posY, 0);
        itemName.text = item.itemName;
        itemDesc.text = item.itemDesc;

        this.RareLevel.text = ItemController.rareArr[(int)item.variety][(int)item.rareLevel];
        this.SecondVariety.text = ItemController.varietyArr[(int)item.variety][(int)item.secondVariety];

        // Shown whenever the item's sub-type is not _none, whatever its variety.
        if (item.wuQivariety != WuQivariety._none)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.transform.Find("Image/WuQiVariety").GetComponent<Text>().text = ItemController.WuQiVariety[(int)item.wuQivariety];
        }
        else
        {
            WuQiVarietyText.SetActive(false);
        }

        if (item.variety == Variety.WuJi)
        {
            AttributesWuJi.SetActive(true);
            AttributesGongFa.SetActive(false);
            NeedSpirit.text = item.itsWuJi.needSpirit.ToString();
            PrepareTime.text = item.itsWuJi.prepareTime.ToString();
            TotalLevelNum.text = "共"+PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel)+"层";
            // For maxLevel 3, texts 0 to 5 are shown with powerArr[0..2] written into texts 1, 3
            // and 5, and texts 6 to 19 are hidden; this requires maxLevel of at most 10 and at
            // least 20 texts.
            for(int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                wujiLevelsArr[2 * i].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].gameObject.SetActive(true);
                wujiLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i].ToString();
            }
            for (int i =item.itsWuJi.maxLevel*2; i < 20; i++)
            {
                wujiLevelsArr[i].gameObject.SetActive(false);
            }
        }
        else
        {
            AttributesWuJi.SetActive(false);
            AttributesGongFa.SetActive(true);
            // This branch also reads itsWuJi for the level count and values, laid out in the same
            // pairs as above.
            TotalLevelNumGongFa.text = "共" + PersonController.instance.TurnNumToCN(item.itsWuJi.maxLevel) + "层";
            for (int i = 0; i < item.itsWuJi.maxLevel; i++)
            {
                gongfaLevelsArr[2 * i].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].gameObject.SetActive(true);
                gongfaLevelsArr[2 * i + 1].text = item.itsWuJi.powerArr[i].ToString();
            }
            for (int i = item.itsWuJi.maxLevel * 2; i < 20; i++)
            {
                gongfaLevelsArr[i].gameObject.SetActive(false);
            }
        }
    }
}
