/*
 * Inventory slot that selects its item on click: it shows the description with the count parsed
 * from its label and marks itself as the only chosen slot among its siblings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour
{
    public Item slotItem;
    public Image itemImage;
    public GameObject choosedFlag;
    public Text itemNum;
    public Text itemName;

    private Slot[] slotArr;

    void Start()
    {
        
    }

    public void ClickSlot()
    {
        ItemController.instance.ChoosedItem = slotItem;
        // Convert.ToInt32 throws if the label text is not a whole number.
        int num = Convert.ToInt32(itemNum.text);
        ItemController.instance.ShowItemDescription(slotItem, num);
        slotArr = transform.parent.GetComponentsInChildren<Slot>();
        //先清除其他的
        foreach(Slot slot in slotArr)
        {
            slot.transform.Find("ChoosedFlag").gameObject.SetActive(false);
        }
        //然后图标设为选中
        choosedFlag.SetActive(true);
    }

}
