using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就系统控制
/// </summary>
public class AchievementController : MonoBehaviour
{
    Image[] AchiArr = new Image[20];

    void Awake()
    {
        Image[] images = transform.Find("GeneralContent/background").GetComponentsInChildren<Image>();
        Array.Copy(images, 1, AchiArr, 0, images.Length - 1);
    }

    void OnEnable()
    {
        MemoryData md = MemoryData.GetInstance();

        GameObject gameObject = AchiArr[0].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        int AchievementNum = 0;
        foreach (bool b in md.LianQiEventBool)
        {
            if (b)
            {
                AchievementNum++;
            }
        }
        AchiArr[0].transform.Find("Schedule").GetComponent<Text>().text = "进度    " + AchievementNum + "/6";
        if (AchievementNum >= 6)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[1].transform.Find("NotPanel").GetComponent<Image>().gameObject;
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
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[2].transform.Find("NotPanel").GetComponent<Image>().gameObject;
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
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[3].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.highestField >= 16)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[4].transform.Find("NotPanel").GetComponent<Image>().gameObject;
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
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[5].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.highestField >= 20)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[6].transform.Find("NotPanel").GetComponent<Image>().gameObject;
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
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[7].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.highestField >= 24)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[8].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifYuanRuoChuJian)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[9].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifChuShengNiuDu)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[10].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.haveBeenWaiMenNo1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[11].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.haveBeenNeiMenNo1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[12].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifTianXuanZhiRen)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[13].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.ifBuBuWeiYing)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        gameObject = AchiArr[14].transform.Find("NotPanel").GetComponent<Image>().gameObject;
        if (md.maxContinueTuPoFailTimes >= 10)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
