/*
 * Slot for one WuJiInfo: on start it shows the main tag and the to-fight tag for whichever flags
 * are set, and clicking it opens the person's detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WuJiSlot : MonoBehaviour
{
    public WuJiInfo slotItem;
    public Image wujiImage;
    public Text wujiLevel;
    public Text wujiName;
    public GameObject isFirstTag;
    public GameObject isToFightTag;
    // Start is called before the first frame update
    void Start()
    {
        // Tags are only turned on here and are never hidden.
        if (slotItem.isFirst)
        {
            isFirstTag.SetActive(true);
        }
        if (slotItem.isToFight)
        {
            isToFightTag.SetActive(true);
        }
    }

    public void ClickSlot()
    {
        PersonController.instance.ShowWuJiDetailPanel(slotItem);
    }

}
