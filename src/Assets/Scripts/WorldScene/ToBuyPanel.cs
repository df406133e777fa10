/*
 * Runs a shop with three item panels, each a list of rows holding a buy toggle and a detail
 * button. Awake finds the panels and collects their toggles and buttons. Start fills each row from
 * the matching entry in DanYaoList, WuQiList or FuLuList, and leaves rows beyond a list's length
 * unwired. A purchase converts the owned currency and the price into one base unit, compares them,
 * deducts through ItemController, adds the item to the player's storage, and rereads the balances.
 * The cached lingshi array is what the affordability check reads, so it is refreshed on enable and
 * after every purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ToBuyPanel : MonoBehaviour
{
    GameObject DanYaoPanel;
    GameObject WuQiPanel;
    GameObject FuLuPanel;

    public Text HuoBiA;
    public Text HuoBiB;
    public Text HuoBiC;
    public Text HuoBiD;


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

    /// <summary>
    /// Cached counts of the four currency kinds, read by IfEnoughToBuy. They are refreshed on
    /// enable and after each purchase, so a purchase always checks the current balance.
    /// </summary>
    int[] lingshi = new int[4];
    public List<Item> DanYaoList = new List<Item>();
    public List<Item> WuQiList = new List<Item>();
    public List<Item> FuLuList = new List<Item>();

    private void Awake()
    {
        DanYaoPanel = transform.Find("bg/DanYaoPanel").gameObject;
        WuQiPanel = transform.Find("bg/WuQiPanel").gameObject;
        FuLuPanel = transform.Find("bg/FuLuPanel").gameObject;


        // Toggles and buttons are paired by index. Row i is assumed to hold the i-th toggle and
        // the i-th button in hierarchy order.
        BuyDanYaoToggles = DanYaoPanel.GetComponentsInChildren<Toggle>();
        DetailsDanYaoButtons = DanYaoPanel.GetComponentsInChildren<Button>();

        BuyWuQiToggles = WuQiPanel.GetComponentsInChildren<Toggle>();
        DetailsWuQiButtons = WuQiPanel.GetComponentsInChildren<Button>();

        BuyFuLuToggles = FuLuPanel.GetComponentsInChildren<Toggle>();
        DetailsFuLuButtons = FuLuPanel.GetComponentsInChildren<Button>();
    }

    void OnEnable()
    {
        ShowRemainLingShiAmount();
    }

    void Start()
    {
        for (int i = 0; i < BuyDanYaoToggles.Length; i++)
        {
            // Rows with no matching list entry get no listeners and keep their scene content.
            if (DanYaoList.Count < i + 1)
                break;
            // The loop variable is shared across iterations. Without this copy, every handler
            // would see the final value of i.
            int temp = i;
            // The flag b is ignored, so turning the toggle either on or off attempts a purchase.
            BuyDanYaoToggles[i].onValueChanged.AddListener((bool b) => { BuyDanYaoThisLine(temp); });
            DetailsDanYaoButtons[i].onClick.AddListener(() => { ShowItemDetailsPanel(DanYaoList[temp], temp); });

            // Image, Name and NeedPoints are siblings of the toggle under the row object. The
            // sprite is loaded from Resources by the item's image path.
            BuyDanYaoToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(DanYaoList[i].itemImage);
            BuyDanYaoToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = DanYaoList[i].itemName;
            BuyDanYaoToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = DanYaoList[i].salePrice.ToString() + ItemController.LingShiString[DanYaoList[i].lingshiKind];
        }
        for (int i = 0; i < BuyWuQiToggles.Length; i++)
        {
            if (WuQiList.Count < i + 1)
                break;
            int temp = i;
            BuyWuQiToggles[i].onValueChanged.AddListener((bool b) => { BuyWuQiThisLine(temp); });
            DetailsWuQiButtons[i].onClick.AddListener(() => { ShowItemDetailsPanel(WuQiList[temp], temp); });

            BuyWuQiToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(WuQiList[i].itemImage);
            BuyWuQiToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = WuQiList[i].itemName;
            BuyWuQiToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = WuQiList[i].salePrice.ToString() + ItemController.LingShiString[WuQiList[i].lingshiKind];
        }
        for (int i = 0; i < BuyFuLuToggles.Length; i++)
        {
            if (FuLuList.Count < i + 1)
                break;
            int temp = i;
            BuyFuLuToggles[i].onValueChanged.AddListener((bool b) => { BuyFuLuThisLine(temp); });
            DetailsFuLuButtons[i].onClick.AddListener(() => { ShowItemDetailsPanel(FuLuList[temp], temp); });

            BuyFuLuToggles[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(FuLuList[i].itemImage);
            BuyFuLuToggles[i].transform.parent.Find("Name").GetComponent<Text>().text = FuLuList[i].itemName;
            BuyFuLuToggles[i].transform.parent.Find("NeedPoints").GetComponent<Text>().text = FuLuList[i].salePrice.ToString() + ItemController.LingShiString[FuLuList[i].lingshiKind];
        }
    }
    void ShowRemainLingShiAmount()
    {
        lingshi = ItemController.instance.GetLingShiArr();
        HuoBiA.text = lingshi[0].ToString();
        HuoBiB.text = lingshi[1].ToString();
        HuoBiC.text = lingshi[2].ToString();
        HuoBiD.text = lingshi[3].ToString();
    }

    /// <summary>
    /// Meant to be wired to tab toggles, so the panel's visibility follows the toggle state.
    /// </summary>
    public void ShowDanYaoPanel(bool b)
    {
        if (b)
        {
            DanYaoPanel.SetActive(true);
        }
        else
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
    void BuyDanYaoThisLine(int i)
    {
        if(IfEnoughToBuy(DanYaoList[i]) == false)
        {
            NotEnoughToBuyPanel.SetActive(true);
        }
        else
        {

            BuyAndSubstractLingShiAmount(DanYaoList[i]);
            ShowRemainLingShiAmount();
        }
    }
    void BuyWuQiThisLine(int i)
    {
        if (IfEnoughToBuy(WuQiList[i]) == false)
        {
            NotEnoughToBuyPanel.SetActive(true);
        }
        else
        {

            BuyAndSubstractLingShiAmount(WuQiList[i]);
            ShowRemainLingShiAmount();
        }
    }
    void BuyFuLuThisLine(int i)
    {
        if (IfEnoughToBuy(FuLuList[i]) == false)
        {
            NotEnoughToBuyPanel.SetActive(true);
        }
        else
        {

            BuyAndSubstractLingShiAmount(FuLuList[i]);
            ShowRemainLingShiAmount();
        }
    }

    public void ShowItemDetailsPanel(Item item, int row)
    {
        DescriptionPanel.SetActive(true);
        // Places the popup near its row. Row 0 gives 110 and row 1 gives -20, each row being 130
        // lower. Row 4 reaches -410, and every later row is held at -410.
        float offset = row < 5 ? 110 - 130 * row : -410;
        Description.transform.localPosition = new Vector3(0, offset, 0);

        itemName.text = item.itemName;
        itemDesc.text = item.itemDesc;
        // Both lookup tables are indexed first by variety and then by rare level or second
        // variety.
        this.RareLevel.text = ItemController.rareArr[(int)item.variety][(int)item.rareLevel];
        this.SecondVariety.text = ItemController.varietyArr[(int)item.variety][(int)item.secondVariety];

        // The weapon-type line appears only for WuQi items and is hidden for the others.
        if (item.variety == Variety.WuQi)
        {
            WuQiVarietyText.SetActive(true);
            WuQiVarietyText.transform.Find("Image/WuQiVariety").GetComponent<Text>().text = ItemController.WuQiVariety[(int)item.wuQivariety];
        }
        else
        {
            WuQiVarietyText.SetActive(false);
        }
    }

    bool IfEnoughToBuy(Item item)
    {
        // Sums the balance in base units. Kinds 0–2 are multiplied by their LingShiKind factor and
        // kind 3 counts as one each. For example, {0,0,2,5} gives 2 × LingShiKind[2] + 5.
        long total = lingshi[0] * ItemController.LingShiKind[0] + lingshi[1] * ItemController.LingShiKind[1] + lingshi[2] * ItemController.LingShiKind[2] + lingshi[3];
        // The price is scaled by its own kind's factor so that both sides are in the same base
        // unit.
        if (item.salePrice * ItemController.LingShiKind[item.lingshiKind] <= total )
            return true;
        else
            return false;
    }
    void BuyAndSubstractLingShiAmount(Item item)
    {
        Person per = Person.GetInstance();

        // Deducts the price in base units. Passing false here, where selling passes true, takes
        // the amount away. The item is then added to the player's storage list.
        long amount = item.salePrice * ItemController.LingShiKind[item.lingshiKind];
        ItemController.instance.UpdateLingShiArr(amount, false);

        //物品添加到仓库

        ItemController.AddItemToStorage(item, 1, per.storageList);
      

    }

}
