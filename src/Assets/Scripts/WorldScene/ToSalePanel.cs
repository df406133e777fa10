/*
 * Lets the player sell stored items of one chosen variety for currency. Each row shows one
 * sellable item, and the quantity to sell is kept only as the row's SaleNum text. The toggle sets
 * that quantity to all or none, and four buttons change it by -10, -1, +1 or +10 within the owned
 * amount. After each change the total value and the pending item and count lists are rebuilt from
 * those texts. Confirming credits the total, removes the pending items from storage and rebuilds
 * the rows. Row i always corresponds to infoList[i].
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
public class ToSalePanel : MonoBehaviour
{
    Toggle[] toggArr;
    /// <summary>
    /// Variety whose items are listed. CaiLiao is the default until a choose method switches it.
    /// </summary>
    Variety vari = Variety.CaiLiao;

    List<ItemInfo> infoList = new List<ItemInfo>();
    int[] arr = new int[4];

    public Text HuoBiA;
    public Text HuoBiB;
    public Text HuoBiC;
    public Text HuoBiD;
    /// <summary>
    /// Parallel lists: the item and the count at the same index form one pending sale. Both are
    /// rebuilt on every recalculation.
    /// </summary>
    List<Item> waitSaleItemList = new List<Item>();
    List<int> waitSaleNumList = new List<int>();

    public GameObject SaleSuccessPanel;
    public GameObject NothingToSalePanel;

    /// <summary>
    /// Value of the current selection in base currency units. It is zero when nothing with a price
    /// is selected.
    /// </summary>
    long saleTotal;

    private void Awake()
    {
        toggArr = transform.Find("bg/SaleArea/ShowPart/GameObject").gameObject.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggArr.Length; i++)
        {
            GameObject Line = toggArr[i].transform.parent.gameObject;

            // The quantity lives in SaleNum's text and the owned count in Amount's text. The
            // handlers parse both each time.
            Text SaleNum = toggArr[i].transform.parent.Find("SaleNum").GetComponent<Text>();
            Text Amount = toggArr[i].transform.parent.Find("Amount").GetComponent<Text>();

            int temp = i;

            toggArr[i].onValueChanged.AddListener(
                (bool b) => {
                    // Turning the toggle on selects the whole owned amount, and turning it off
                    // selects none.
                    if (toggArr[temp].isOn)
                    {
                        SaleNum.text = Amount.text;
                        ShowSaleLingShiAmount();
                    }
                    else
                    {
                        SaleNum.text = "0";
                        ShowSaleLingShiAmount();
                    }
                }
                );

            // The buttons are taken in hierarchy order: index 0 is -10, 1 is -1, 2 is +1 and 3 is
            // +10. The toggle is not a Button, so it is not in this array.
            Button[] buttonArr = Line.GetComponentsInChildren<Button>();
            buttonArr[0].onClick.AddListener(() =>
            {
                int num = System.Convert.ToInt32(SaleNum.text);  
                // A step of -10 applies only when at least 10 are selected. For example, 7 stays 7
                // instead of dropping to 0.
                if(num >=10)
                {
                    SaleNum.text = (num - 10).ToString();
                    ShowSaleLingShiAmount();
                }

            });
            buttonArr[1].onClick.AddListener(() =>
            {
                int num = System.Convert.ToInt32(SaleNum.text);
                if (num >= 1)
                {
                    SaleNum.text = (num - 1).ToString();
                    ShowSaleLingShiAmount();
                }


            });
            buttonArr[2].onClick.AddListener(() =>
            {
                int num = System.Convert.ToInt32(SaleNum.text);
                int max = System.Convert.ToInt32(Amount.text);
                // A step is taken only if the result stays within the owned amount. At 100 of 100,
                // +1 does nothing.
                if (num + 1 <= max)
                {
                    SaleNum.text = (num + 1).ToString();
                    ShowSaleLingShiAmount();
                }

            });
            buttonArr[3].onClick.AddListener(() =>
            {
                int num = System.Convert.ToInt32(SaleNum.text);
                int max = System.Convert.ToInt32(Amount.text);
                // At 95 of 100, +10 is refused and the quantity stays 95. Finishing takes single
                // steps.
                if (num + 10 <= max)
                {
                    SaleNum.text = (num + 10).ToString();
                    ShowSaleLingShiAmount();
                }

            });
        }

    }
    void Start()
    {
        
    }

    private void OnEnable()
    {
        RefreshItemsByVariety();
        ShowSaleLingShiAmount();
    }

    void RefreshItemsByVariety()
    {
        // Replacing infoList changes which item each row stands for, so every visible row is
        // rewritten and its quantity reset to 0.
        infoList = ItemController.instance.GetCanSaleItemInfoListByVariety(vari);
        for (int i = 0; i < toggArr.Length; i++)
        {
            if (i < infoList.Count)
            {
                toggArr[i].transform.parent.gameObject.SetActive(true);
                toggArr[i].transform.parent.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(infoList[i].item.itemImage);
                toggArr[i].transform.parent.Find("Name").GetComponent<Text>().text = infoList[i].item.itemName.ToString();
                toggArr[i].transform.parent.Find("SalePrice").GetComponent<Text>().text = infoList[i].item.salePrice.ToString() + ItemController.LingShiString[infoList[i].item.lingshiKind];
                toggArr[i].transform.parent.Find("Amount").GetComponent<Text>().text = infoList[i].num.ToString();
                toggArr[i].transform.parent.Find("SaleNum").GetComponent<Text>().text = "0";
                // If the toggle was on, this fires its listener, which sets SaleNum to 0 and
                // recalculates.
                toggArr[i].isOn = false;
            }
            else
            {
                // Rows beyond the sellable list are hidden.
                toggArr[i].transform.parent.gameObject.SetActive(false);
            }
        }

    }



    void ShowSaleLingShiAmount()
    {
        waitSaleItemList.Clear();
        waitSaleNumList.Clear();

        saleTotal = 0;
        // Without includeInactive, GetComponentsInChildren skips hidden rows, so only shown rows
        // are counted. The loop is also bounded by infoList.Count.
        Toggle[] toggsInSalePart = transform.Find("bg/SaleArea/ShowPart/GameObject").gameObject.GetComponentsInChildren<Toggle>();

        for (int i = 0; i < toggsInSalePart.Length && i < infoList.Count; i++) {
            Text SaleNum = toggsInSalePart[i].transform.parent.Find("SaleNum").GetComponent<Text>();
            // Value in base units. For example, 3 selected at salePrice 5 gives 15 × LingShiKind
            // of that item's kind.
            saleTotal += (System.Convert.ToInt64(SaleNum.text) * infoList[i].item.salePrice) * ItemController.LingShiKind[infoList[i].item.lingshiKind];

            // Only rows with a positive quantity become pending sales.
            if (System.Convert.ToInt32(SaleNum.text) > 0)
            {
                waitSaleItemList.Add(infoList[i].item);
                waitSaleNumList.Add(System.Convert.ToInt32(SaleNum.text));
            }
        }

        // Splits the total into the four kinds in index order. Each kind takes as many whole units
        // of its factor as fit in the remainder, and kind 3 takes what is left.
        int[] saleLingShi = new int[4];
        saleLingShi[0] = (int)(saleTotal / ItemController.LingShiKind[0]);
        saleLingShi[1] = (int)((saleTotal - saleLingShi[0] * ItemController.LingShiKind[0]) / ItemController.LingShiKind[1]);
        saleLingShi[2] = (int)((saleTotal - saleLingShi[0] * ItemController.LingShiKind[0] - saleLingShi[1] * ItemController.LingShiKind[1]) / ItemController.LingShiKind[2]);
        saleLingShi[3] = (int)(saleTotal - saleLingShi[0] * ItemController.LingShiKind[0] - saleLingShi[1] * ItemController.LingShiKind[1] - saleLingShi[2] * ItemController.LingShiKind[2]);

        HuoBiA.text = saleLingShi[0].ToString();
        HuoBiB.text = saleLingShi[1].ToString();
        HuoBiC.text = saleLingShi[2].ToString();
        HuoBiD.text = saleLingShi[3].ToString();

    }

    void AddLingShiToStorage()
    {
        // Passing true credits the total. Buying passes false to deduct.
        ItemController.instance.UpdateLingShiArr(saleTotal, true);
        // Each pending item is removed from storage in its own count, using the lists built by the
        // last recalculation.
        for(int i = 0; i< waitSaleItemList.Count; i++)
        {
            ItemController.SubstractItemToStorage(waitSaleItemList[i], waitSaleNumList[i], Person.GetInstance().storageList);

        }
    
    }

    public void ConfirmToSale()
    {
        // A zero total, including a selection whose items are all priced 0, shows the
        // nothing-to-sell panel and changes nothing.
        if (saleTotal == 0)
        {
            NothingToSalePanel.SetActive(true);
        }
        else
        {
            AddLingShiToStorage();
            SaleSuccessPanel.SetActive(true);
            // The owned counts have changed, so the rows are rebuilt. The recalculation then
            // resets saleTotal to 0, and a second confirm reports nothing to sell.
            RefreshItemsByVariety();
            ShowSaleLingShiAmount();
        }

    }

    public void ChooseCaiLiaoToSale(bool b)
    {
        // Only the toggle turning on acts, so the toggle being switched off in the same group is
        // ignored.
        if (b)
        {
            vari = Variety.CaiLiao;
            RefreshItemsByVariety();
            ShowSaleLingShiAmount();
        }
    }
    public void ChooseWuQiToSale(bool b)
    {
        if (b)
        {
            vari = Variety.WuQi;
            RefreshItemsByVariety();
            ShowSaleLingShiAmount();
        }
    }
    public void ChooseWuJiToSale(bool b)
    {
        if (b)
        {
            vari = Variety.WuJi;
            RefreshItemsByVariety();
            ShowSaleLingShiAmount();
         }
    }
}
