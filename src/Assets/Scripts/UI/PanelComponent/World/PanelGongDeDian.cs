/*
 * Runs a points shop with three tabs, each backed by a list of Items that is paired row by row
 * with the toggles and buttons found under that tab. Awake collects the controls. Start fills each
 * row's image, name and cost from the matching list and binds its handlers. OnEnable refreshes the
 * shown balance. A row's toggle spends the player's gongxianPoints and adds one copy to storage,
 * or opens NotEnoughToBuyPanel when the balance is short; its button positions and fills the
 * shared description panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGongDeDian : MonoBehaviour
{
    GameObject DanYaoPanel;
    GameObject WuQiPanel;
    GameObject FuLuPanel;

    public Text leftGongXianPoints;

    Toggle[] BuyDanYaoToggles;
    Button[] DetailsDanYaoButtons;
    Toggle[] BuyWuQiToggles;
    Button[] DetailsWuQiButtons;
    Toggle[] BuyFuLuToggles;
    Button[] DetailsFuLuButtons;

    public GameObject NotEnoughToBuyPanel;

    public GameObject DescriptionPanel;
    public GameObject Description;
    public Text itemName;
    public Text itemDesc;
    public Text RareLevel;
    public Text SecondVariety;
    public GameObject WuQiVarietyText;

    public List<Item> DanYaoList = new List<Item>();
    public List<Item> WuQiList = new List<Item>();
    public List<Item> FuLuList = new List<Item>();

    private void Awake()
    {
        // These three children must exist under bg; the row arrays below are taken from each tab's
        // descendants in hierarchy order.
        DanYaoPanel = transform.Find("bg/DanYaoPanel").gameObject;
        WuQiPanel = transform.Find("bg/WuQiPanel").gameObject;
        FuLuPanel = transform.Find("bg/FuLuPanel").gameObject;

        // Later code treats Toggle i and Button i as the same row, so a tab's toggles and buttons
        // must line up one to one in hierarchy order.
        BuyDanYaoToggles = DanYaoPanel.GetComponentsInChildren<Toggle>();
        DetailsDanYaoButtons = DanYaoPanel.GetComponentsInChildren<Button>();

        BuyWuQiToggles = WuQiPanel.GetComponentsInChildren<Toggle>();
        DetailsWuQiButtons = WuQiPanel.GetComponentsInChildren<Button>();

        BuyFuLuToggles = FuLuPanel.GetComponentsInChildren<Toggle>();
        DetailsFuLuButtons = FuLuPanel.GetComponentsInChildren<Button>();
    }

    private void OnEnable()
    {
        // Runs every time the panel is shown, so the text reflects gongxianPoints at opening;
        // purchases made here also update it directly.
        leftGongXianPoints.text = Person.GetInstance().gongxianPoints.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Rows beyond the list's length keep their template content and get no handlers; for
        // example, 3 items and 5 toggles wire rows 0 to 2 and stop at i = 3.
        for (int i = 0; i < BuyDanYaoToggles.Length; i++)
        {
            if(DanYaoList.Count < i + 1)
            {
                break;
            }
            // Copies the loop index so each delegate keeps its own row; capturing i itself would
            // make every handler see the final value.
            int temp = i;
            // The handler ignores the toggle's new value, so both turning it on and turning it off
            // attempt a purchase.
            BuyDanYaoToggles[i].onValueChanged.AddListener(delegate(bool b) { BuyDanYaoThisLine(temp); });
            DetailsDanYaoButtons[i].onClick.AddListener(delegate () { ShowItemDetailsPanel(DanYaoList[temp], temp); });

            // The row's image, name and cost texts are siblings of the toggle, found by name under
            // its parent.
            BuyDanYaoToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(DanYaoList[i].itemImage);
            BuyDanYaoToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = DanYaoList[i].itemName;
            BuyDanYaoToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = DanYaoList[i].needGongXianDian.ToString();
        }
        for (int i = 0; i < BuyWuQiToggles.Length; i++)
        {
            if (WuQiList.Count < i + 1)
            {
                break;
            }
            int temp = i;
            BuyWuQiToggles[i].onValueChanged.AddListener(delegate (bool b) { BuyWuQiThisLine(temp); });
            DetailsWuQiButtons[i].onClick.AddListener(delegate () { ShowItemDetailsPanel(WuQiList[temp], temp); });

            BuyWuQiToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(WuQiList[i].itemImage);
            BuyWuQiToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = WuQiList[i].itemName;
            BuyWuQiToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = WuQiList[i].needGongXianDian.ToString();
        }
        for (int i = 0; i < BuyFuLuToggles.Length; i++)
        {
            if (FuLuList.Count < i + 1)
            {
                break;
            }
            int temp = i;
            BuyFuLuToggles[i].onValueChanged.AddListener(delegate (bool b) { BuyFuLuThisLine(temp); });
            DetailsFuLuButtons[i].onClick.AddListener(delegate () { ShowItemDetailsPanel(FuLuList[temp], temp); });

            BuyFuLuToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(FuLuList[i].itemImage);
            BuyFuLuToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = FuLuList[i].itemName;
            BuyFuLuToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = FuLuList[i].needGongXianDian.ToString();
        }
    }
    
    /// <summary>
    /// Copies the bool into this tab's active state; the other two tabs are not touched.
    /// </summary>
    public void ShowDanYaoPanel(bool b)
    {
        if (b)
        {
            DanYaoPanel.SetActive(true);
        }else
        {
            DanYaoPanel.SetActive(false);
        }
    }
    public void ShowWuQiPanel(bool b)
    {
        if (b)
        {
            WuQiPanel.SetActive(true);
        }
        else
        {
            WuQiPanel.SetActive(false);
        }
    }
    public void ShowFuLuPanel(bool b)
    {
        if (b)
        {
            FuLuPanel.SetActive(true);
        }
        else
        {
            FuLuPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Checks the cost against the singleton's balance before deducting anything. For example, a
    /// balance of 50 with a cost of 80 opens the warning and changes nothing, while a balance of
    /// 100 drops to 20 and one copy is stored.
    /// </summary>
    private void BuyDanYaoThisLine(int i)
    {
        Person p = Person.GetInstance();
        if (p.gongxianPoints < DanYaoList[i].needGongXianDian)
        {
            NotEnoughToBuyPanel.SetActive(true);
            return;
        }
        p.gongxianPoints -= DanYaoList[i].needGongXianDian;
        leftGongXianPoints.text = p.gongxianPoints.ToString();
        ItemController.AddItemToStorage(DanYaoList[i], 1, p.storageList);
    }
    /// <summary>
    /// Same purchase rule as BuyDanYaoThisLine, applied to WuQiList.
    /// </summary>
    private void BuyWuQiThisLine(int i)
    {
        Person p = Person.GetInstance();
        if (p.gongxianPoints < WuQiList[i].needGongXianDian)
        {
            NotEnoughToBuyPanel.SetActive(true);
            return;
        }
        p.gongxianPoints -= WuQiList[i].needGongXianDian;
        leftGongXianPoints.text = p.gongxianPoints.ToString();
        ItemController.AddItemToStorage(WuQiList[i], 1, p.storageList);
    }
    private void BuyFuLuThisLine(int i)
    {
        Person p = Person.GetInstance();
        if (p.gongxianPoints < FuLuList[i].needGongXianDian)
        {
            NotEnoughToBuyPanel.SetActive(true);
            return;
        }
        p.gongxianPoints -= FuLuList[i].needGongXianDian;
        leftGongXianPoints.text = p.gongxianPoints.ToString();
        ItemController.AddItemToStorage(FuLuList[i], 1, p.storageList);
    }

    /// <summary>
    /// row is the list index, not a screen position: rows 0 to 4 place the description at y = 110 -
    /// 130*row (110 down to -410), and any later row is clamped to -410.
    /// </summary>
    public void ShowItemDetailsPanel(Item item, int row)
    {
        DescriptionPanel.SetActive(true);
        float posY;
        if (row < 5)
        {
            posY = 110 - 130 * row;
        }
        else
        {
            posY = -410;
        }
        Description.transform.localPosition = new Vector3(0, posY, 0);
        itemName.text = item.itemName;
        itemDesc.text = item.itemDesc;

        // Both labels come from jagged tables indexed first by the item's variety enum value, so
        // every enum value used must fall inside those tables.
        RareLevel.text = ItemController.rareArr[(int)item.variety][(int)item.rareLevel];
        SecondVariety.text = ItemController.varietyArr[(int)item.variety][(int)item.secondVariety];

        // The extra type line appears only for Variety.WuQi items and is hidden otherwise, so it
        // does not linger from a previously shown item.
        if(item.variety == Variety.WuQi)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.transform.Find("Image/WuQiVariety").GetComponent<Text>().text = ItemController.WuQiVariety[(int)item.wuQivariety];
        }
        else
        {
            WuQiVarietyText.SetActive(false);
        }
    }
}
