using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToGetMessagePanel : MonoBehaviour
{
    Button[] BuyButtonArr;
    public GameObject NotEnoughToBuyPanel;

    private void Awake()
    {
        BuyButtonArr = transform.Find("bg/ShowPart/Content").GetComponentsInChildren<Button>();  
    }
    private void OnEnable()
    {
        List<Message> messageList = EventData.GetInstance().BuyMessageList;
        for ( int i = 0; i < BuyButtonArr.Length; i++)
        {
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
            int t = i;
            BuyButtonArr[i].onClick.RemoveAllListeners();
            BuyButtonArr[i].onClick.AddListener(() =>
            {
                int[] arr = ItemController.instance.GetLingShiArr();
                long arrTotal = arr[0] * 10000000000L + arr[1] * 1000000L + arr[2] * 1000L + arr[3];
                long needTotal = messageList[t].price * ItemController.LingShiKind[messageList[t].lingshiKind];
                if (arrTotal < needTotal)
                {
                    NotEnoughToBuyPanel.SetActive(true);

                }
                else
                {
                    ItemController.instance.UpdateLingShiArr(needTotal, false);
                    messageList[t].hasBought = true;

                    BuyButtonArr[t].transform.parent.Find("Info").GetComponent<Text>().text = messageList[t].head + "：" + messageList[t].body;
                    BuyButtonArr[t].interactable = false;
                    BuyButtonArr[t].GetComponentInChildren<Text>().text = "已购";
                
                }

            });



        }
    }
}
