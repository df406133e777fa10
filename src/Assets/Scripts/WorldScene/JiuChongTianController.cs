/*
 * Steps through nine levels. Each level has a pressure value and a label, and the panel shows that
 * pressure as a percentage of the player's tipo. Enabling the object resets it to the first level.
 * The up button moves one level higher and is disabled once the percentage reaches 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class JiuChongTianController: MonoBehaviour
{
    float[] pressureList = { 3E4f, 5E4f, 480000f, 200_0000f, 800_0000f, 2000_0000f,3200_0000f, 4500_0000f, 6000_0000f };
    string[] pressureTextList = { "3万", "5万", "48万", "200万", "800万", "2000万", "3200万", "4500万", "6000万"};
    string[] titleList = { "一重天", "二重天", "三重天", "四重天", "五重天", "六重天", "七重天", "八重天", "九重天" };
    public Text Title;
    public Text Pressure;
    public Text Suffer;
    public Button UpButton;

    int index = 0;
    void Awake()
    {
        UpButton.onClick.AddListener(() =>
        {
            // Index 8 is the last entry of the nine-element arrays, so further clicks stay on the
            // top level.
            if (index < 8)
              index++;
            FreshText();
        });
    }

    void OnEnable()
    {
        index = 0;
        FreshText();
    }

    void FreshText()
    {
        Title.text = titleList[index];
        Pressure.text = "空间之力        " + pressureTextList[index] + "体魄当量";
        // The fraction is truncated toward zero. For example, 3E4 against a tipo of 60000 gives
        // 0.5 × 100 = 50.
        long PercentNum = (long)(pressureList[index] / Person.GetInstance().tipo * 100);
        string limit = "    (已达极限)";
        // Anything at or above 100 is shown as 100 with the limit suffix. Below 100 the suffix is
        // cleared.
        if(PercentNum >= 100)
        {
            PercentNum = 100;
        }else
        {
            limit = "";
        }
        Suffer.text = "体魄承受度      " + PercentNum + "%" + limit;

        if (PercentNum == 100)
            UpButton.interactable = false;
        else
            UpButton.interactable = true;
    }
}
