/*
 * Shows one toggle per saved life record in MemoryData.memoryList and displays the selected
 * record's text. A button copies that text to the system clipboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoryController : MonoBehaviour
{
    private Toggle[] LifeToggles;
    public Button CopyButton;
    public Text MemoryText;

    void Awake()
    {
        CopyButton.onClick.AddListener(delegate
        {
            GUIUtility.systemCopyBuffer = MemoryText.text;//字符串复制到粘贴板
            print(GUIUtility.systemCopyBuffer);
        });

        LifeToggles = transform.Find("LifeToggles").GetComponentsInChildren<Toggle>();
    }

    void OnEnable()
    {
        int lastLife = 0;
        for (int i = 0; i < LifeToggles.Length; i++)
        {
            if (MemoryData.GetInstance().memoryList.Count > i)
            {
                LifeToggles[i].gameObject.SetActive(true);
                lastLife = i;
                int temp = i;
                // The listeners are cleared first because OnEnable runs on every activation, and
                // without this each enable would add another copy of the same handler.
                LifeToggles[i].onValueChanged.RemoveAllListeners();
                LifeToggles[i].onValueChanged.AddListener((bool b) => ChooseMemoryText(temp));
            }
            else
            {
                LifeToggles[i].gameObject.SetActive(false);
            }
        }
        // Selects the newest shown record. ChooseMemoryText is also called directly because
        // setting isOn to a value it already has does not fire onValueChanged.
        LifeToggles[lastLife].isOn = true;
        ChooseMemoryText(lastLife);
    }

    void ChooseMemoryText(int i)
    {
        // onValueChanged also fires when a toggle turns off, so only the toggle that is now on
        // updates the text.
        if (LifeToggles[i].isOn)
        {
            MemoryText.text = MemoryData.GetInstance().memoryList[i];
        }
    }

}
