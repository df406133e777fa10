/*
 * Shows purchasable messages from EventData's BuyMessageList, one button row per message. Each
 * enable rewrites every row from the list. A bought message shows its body and a disabled button,
 * and an unbought one shows only its head. A click checks the full currency balance in base units,
 * deducts the price, marks the message bought on the shared list object and reveals the body. The
 * loop runs over the buttons and indexes the list with the same i, so the list needs at least as
 * many entries as there are buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToGetMessagePanel : MonoBehaviour
{
    Button[] BuyButtonArr;
    public GameObject NotEnoughToBuyPanel;

    private void Awake()
    {
        // One button per row, each with Info and Price text siblings under its parent.
        BuyButtonArr = transform.Find("bg/ShowPart/Content").GetComponentsInChildren<Button>();  
    }
    private void OnEnable()
    {
        List<Message> messageList = EventData.GetInstance().BuyMessageList;
        for ( int i = 0; i < BuyButtonArr.Length; i++)
        {
            // Bought messages show head and body joined by a full-width colon, and the button
            // stays disabled.
            if (messageList[i].hasBought)
            {
                BuyButtonArr[i].transform.parent.Find("Info").GetComponent<Text>().text = messageList[i].head + "：" + messageList[i].body;
                BuyButtonArr[i].transform.parent.Find("Price").GetComponent<Text>().text = "价格：" + messageList[i].price + ItemController.LingShiString[messageList[i].lingshiKind];
                BuyButtonArr[i].interactable = false;
                BuyButtonArr[i].GetComponentInChildren<Text>().text = "已购";
                
            }
            else
            {
                BuyButtonArr[i].transform.parent.Find("Info").GetComponent<Text>().text = messageList[i].head;
                BuyButtonArr[i].transform.parent.Find("Price").GetComponent<Text>().text = "价格：" + messageList[i].price + ItemController.LingShiString[messageList[i].lingshiKind];
                BuyButtonArr[i].interactable = true;
                BuyButtonArr[i].GetComponentInChildren<Text>().text = "购买";
            }
            // A per-iteration copy, so each handler refers to its own row instead of the shared
            // loop variable.
            int t = i;
            // OnEnable runs every time the panel is shown. Clearing first stops handlers from
            // piling up, which would repeat the purchase on a single click.
            BuyButtonArr[i].onClick.RemoveAllListeners();
            BuyButtonArr[i].onClick.AddListener(() =>
            {
                // The balance is read fresh at click time, so earlier purchases in the same
                // session are counted.
                int[] lingshi = ItemController.instance.GetLingShiArr();
                long total = lingshi[0] * ItemController.LingShiKind[0] + lingshi[1] * ItemController.LingShiKind[1] + lingshi[2] * ItemController.LingShiKind[2] + lingshi[3];
                // The price is converted to base units with its kind's factor, matching how the
                // balance is totalled.
                long needTotal = messageList[t].price * ItemController.LingShiKind[messageList[t].lingshiKind];
                if (total < needTotal)
                {
                    NotEnoughToBuyPanel.SetActive(true);

                }
                else
                {
                    ItemController.instance.UpdateLingShiArr(needTotal, false);
                    // The flag is set on the list object held by EventData, so the next enable
                    // shows the row as bought.
                    messageList[t].hasBought = true;

                    BuyButtonArr[t].transform.parent.Find("Info").GetComponent<Text>().text = messageList[t].head + "：" + messageList[t].body;
                    BuyButtonArr[t].interactable = false;
                    BuyButtonArr[t].GetComponentInChildren<Text>().text = "已购";
                
                }

            });



        }
    }
}
