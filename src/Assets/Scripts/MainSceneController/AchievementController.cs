/*
 * Refreshes the achievement panel from MemoryData every time the panel is enabled. Awake caches
 * the achievement entries once, and OnEnable checks each entry by its fixed index. For most
 * entries it counts the true flags in an event array and writes the "进度 n/total" text. For the
 * rest it tests a single flag or a threshold. Each entry's "NotPanel" overlay is hidden when the
 * goal is met and shown otherwise, so the display always matches the current MemoryData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就系统控制
/// </summary>
public class AchievementController : MonoBehaviour
{
    /// <summary>
    /// Entries are addressed by hard-coded indices 0 to 14 in OnEnable, so their order must match
    /// the child order under "GeneralContent/background". Copying more than 20 images into this
    /// array would make Array.Copy throw.
    /// </summary>
    Image[] AchiArr = new Image[20];

    void Awake()
    {
        // GetComponentsInChildren returns the Image on the background object itself first, if it
        // has one, followed by its descendants in hierarchy order.
        Image[] images = transform.Find("GeneralContent/background").GetComponentsInChildren<Image>();
        // Starts at source index 1 so that the first Image returned is dropped and AchiArr[0]
        // lines up with the first achievement entry.
        Array.Copy(images, 1, AchiArr, 0, images.Length - 1);
    }

    void OnEnable()
    {
        // Each block below follows one pattern: find the entry's NotPanel, decide whether the goal
        // is met, then SetActive(false) to reveal the achievement or SetActive(true) to keep it
        // covered. Both branches are written out because the state left from the previous enable
        // has to be overwritten either way.
        MemoryData md = MemoryData.GetInstance();

        GameObject notPanel = AchiArr[0].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        int AchievementNum = 0;
        foreach (bool b in md.LianQiEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        // Example: if four of the LianQiEventBool flags are true, the text becomes "进度    4/6" and
        // the overlay stays active until the count reaches 6.
        AchiArr[0].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/6";
        if (AchievementNum >= 6)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[1].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        AchievementNum = 0;
        foreach (bool b in md.ZhuJiEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        AchiArr[1].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/4";
        if (AchievementNum >= 4)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[2].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        AchievementNum = 0;
        foreach (bool b in md.JieDanEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        AchiArr[2].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/5";
        if (AchievementNum >= 5)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[3].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        // Entries 3, 5 and 7 have no progress text. They unlock once highestField reaches 16, 20
        // or 24 respectively.
        if (md.highestField >= 16)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[4].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        AchievementNum = 0;
        foreach (bool b in md.YuanYingEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        AchiArr[4].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/3";
        if (AchievementNum >= 3)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[5].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.highestField >= 20)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[6].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        AchievementNum = 0;
        foreach (bool b in md.HuaShenEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        AchiArr[6].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/4";
        if (AchievementNum >= 4)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[7].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.highestField >= 24)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[8].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        // Entries 8 to 13 each depend on a single boolean flag stored in MemoryData.
        if (md.ifYuanRuoChuJian)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[9].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifChuShengNiuDu)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[10].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.haveBeenWaiMenNo1)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[11].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.haveBeenNeiMenNo1)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[12].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifTianXuanZhiRen)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[13].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifBuBuWeiYing)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }

        notPanel = AchiArr[14].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        // This goal is met by the longest run of consecutive failures reaching 10, not by the
        // current run.
        if (md.maxContinueTuPoFailTimes >= 10)
        {
            notPanel.SetActive(false);
        }
        else
        {
            notPanel.SetActive(true);
        }
    }
}
