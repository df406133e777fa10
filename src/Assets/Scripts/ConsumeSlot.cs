/*
 * Fight-screen inventory slot for weapons and pills. A weapon slot switches between its use and
 * cancel buttons. Using it sets the weapon as the fight's attack weapon and spends its needSpirit
 * from the fight's remaining spirit, and cancelling undoes both, so each use must be matched by
 * one cancel. A pill slot is eaten on click, which removes one from storage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumeSlot : MonoBehaviour
{
    public Item slotItem;
    public Image itemImage;
    public Text itemNum;
    public Text itemName;
    public GameObject ToFightFlag;
    public GameObject UseButton;
    public GameObject CancelButton;
    /// <summary>
    /// True while this slot's weapon is the fight's attack weapon; ClickSlot uses it to choose
    /// which button to show.
    /// </summary>
    private bool isUsing;

    private void Start()
    {
        if (Person.GetInstance().WuQiFirst == null)
            return;
        // Matched by item name, so the slot starts flagged when its weapon is the person's
        // WuQiFirst.
        if (slotItem.itemName.Equals(Person.GetInstance().WuQiFirst.itemName))
        {
            ToFightFlag.SetActive(true);
            isUsing = true;
        }
    }

    public void ClickSlot()
    {
        //装备武器
        if (slotItem.variety == Variety.WuQi && slotItem.secondVariety == SecondVariety.one)
        {
            if (isUsing == true)
            {
                CancelButton.SetActive(true);
                UseButton.SetActive(false);
            }
            else
            {
                CancelButton.SetActive(false);
                UseButton.SetActive(true);
            }
        }
        //如果是丹药，则食用
        else if (slotItem.variety == Variety.DanYao && slotItem.secondVariety == SecondVariety.two)
        {
            // One pill leaves storage before the pill grid is rebuilt, so the refreshed counts
            // already include it.
            ItemController.SubstractItemToStorage(slotItem, 1, Person.GetInstance().storageList);
            FightController.instance.RefreshAllConsumeSlots(
                FightController.instance.YaoPinGrid, 1);
            FightController.instance.ShowDanYaoRegenerationText((int)slotItem.addFightLingQi);
        }
    }

    public void ClickUseButton()
    {
        // Only one attack weapon at a time: alert 1 is shown while another weapon is set, and
        // alert 2 when spirit is short.
        if (FightController.instance.AttackWuQi != null)
        {
            FightController.instance.ShowEquipmentAlertPanel(1);
            return;
        }
        if (FightController.instance.spiritLeft < slotItem.needSpirit)
        {
            FightController.instance.ShowEquipmentAlertPanel(2);
            return;
        }
        //应用效果
        isUsing = true;
        ToFightFlag.SetActive(true);
        FightController.instance.AttackWuQi = slotItem;
        FightController.instance.CreateWuQiDamageExplainText();
        FightController.instance.RefreshDamageExplainText();
        // For example, spiritLeft 5 and needSpirit 3 leaves 2; ClickCancelButton adds the 3 back.
        FightController.instance.spiritLeft -= slotItem.needSpirit;
        FightController.instance.CalculateWuQiDamageBuff();
    }

    public void ClickCancelButton()
    {
        //去除效果
        isUsing = false;
        ToFightFlag.SetActive(false);
        FightController.instance.AttackWuQi = null;
        // Entry 7 is emptied before the refresh, so the displayed damage text no longer includes
        // it.
        FightController.instance.personDamageExplainArr[7] = "";
        FightController.instance.RefreshDamageExplainText();
        FightController.instance.spiritLeft += slotItem.needSpirit;
        FightController.instance.CancelWuQiDamageBuff();
    }
}
