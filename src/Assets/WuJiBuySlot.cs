/*
 * Shop slot that, on start, disables its buy toggle and replaces the button text when the person's
 * storage already holds an item with the same name.
 */
using UnityEngine;
using UnityEngine.UI;

public class WuJiBuySlot : MonoBehaviour
{
    public Item slotItem;
    public Image wujiImage;
    public Text wujiName;
    public Text needGongXianDian;
    public Toggle BuyButton;
    public Text BuyButtonText;
    // Start is called before the first frame update
    void Start()
    {
        CheckIfBought();
    }

    public void CheckIfBought()
    {
        foreach (ItemInfo itemInfo in Person.GetInstance().storageList)
        {
            // The first name match ends the loop; with no match, the toggle is left as it was.
            if (itemInfo.item.itemName.Equals(slotItem.itemName))
            {
                BuyButton.interactable = false;
                BuyButtonText.text = "已有";
                return;
            }
        }
    }
}
