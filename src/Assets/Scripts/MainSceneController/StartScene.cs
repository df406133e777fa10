/*
 * Drives the start menu and the opening story, branching on the active scene's build index. Index
 * 2 resets shared game data and loads memory data for a new run. Index 3 loads the saved game.
 * NewGame, ContinueGame and the game-over path move between scenes 1, 2 and 3. Both story texts
 * are revealed one character at a time by coroutines that can be skipped. The static wantNewGame
 * flag persists across scene loads, which lets later restarts skip the confirmation dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// 开始界面控制
/// </summary>
public class StartScene : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject AboutInfo;
    public Button ContinueGameButton;
    public Button RunningContinueGameButton;
    public GameObject storyPanel;
    public GameObject storyPanel2;
    public GameObject gameAdvice;
    public GameObject gameIdea;
    public GameObject InputNameArea;
    public GameObject emptyNameDialog;
    public Button Story2Button;
    public Text storyText;
    public Text storyText2;
    bool skipText1 = false;
    bool skipText2 = false;
    public Button SkipButton1;
    public Button SkipButton2;

    public InputField inputName;
    [TextArea(20, 50)]
    public string startStory;
    [TextArea(20, 50)]
    public string startStory2;
    /// <summary>
    /// Static so it survives SceneManager.LoadScene. Once set, NewGame loads scene 2 directly on
    /// every later call.
    /// </summary>
    static bool wantNewGame = false;

    public bool ifNewGame = true;
    public float textSpeed;
    int index;

    void Awake()    //在awake中进行的初始化，可以确保主线程的start可以直接取得所有初始化的值
    {
        // The save directory's presence alone decides whether Continue is enabled and whether
        // NewGame has to ask before overwriting progress.
        if (Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            ContinueGameButton.interactable = true;
            ifNewGame = false;
        }
        else
        {
            ContinueGameButton.interactable = false;
        }

        SkipButton1.onClick.AddListener(delegate
        {
            skipText1 = true;
        });

        SkipButton2.onClick.AddListener(delegate
        {
            skipText2 = true;
        });
    }

    private void Start()
    {
        index = SceneManager.GetActiveScene().buildIndex;
        print("index:" + index);
        // New-game path: person values, puppet rewards, event flags, trade records and
        // secret-realm counters are all reset in place on their shared singletons before the intro
        // text starts.
        if (index == 2)
        {
            mainMenu.SetActive(false);
            StartCoroutine(ShowText());
            wantNewGame = true;
            ifNewGame = false;
            ContinueGameButton.gameObject.SetActive(false);
            RunningContinueGameButton.gameObject.SetActive(true);
            PersonController.instance.NewGameInitValue();//刷新各种系统里的各种保存
            PersonController.instance.InitBeginningItems();//初始化数量在3以上直接拿给玩家的物品
            foreach (var Kuilei in EnemyData.GetInstance().KuiLeiArr)
            {
                Kuilei.rewardTimes = 1;//重置每个傀儡的额外奖励数，一次额外奖励，后续10%概率出十倍。
            }

            for (int i = 0; i < EventData.GetInstance().eventList.Count; i++)
            {//重置所有可触发事件的触发状态为false
                EventData.GetInstance().eventList[i].hasDone = false;
                for (int j = 0; j < EventData.GetInstance().eventList[i].resultBool.Length; j++)
                {
                    EventData.GetInstance().eventList[i].resultBool[j] = false;
                }
            }
            for (int k = 0; k < EventData.GetInstance().LevelUpEvent.Length; k++)
            {//重置升级层面事件
                EventData.GetInstance().LevelUpEvent[k] = false;
            }
            for (int i = 0; i < EventData.GetInstance().BuyMessageList.Count; i++)
            {//重置交易信息列表每条信息的交易次数
                EventData.GetInstance().BuyMessageList[i].hasBought = false;
            }
            for (int i = 0; i < EventData.GetInstance().MiJingTimes.Length; i++)
            {//重置史书上秘境的次数，也就是炼丹教学的次数
                EventData.GetInstance().MiJingTimes[i] = 0;
            }

            // LoadMemoryData runs before BeginNextMemory, so the next memory is started on top of
            // the previously stored life records rather than on empty data.
            GameSaveManager.instance.LoadMemoryData();//得到开始前的生活数据
            MemoryData.GetInstance().BeginNextMemory();
            //初始化突破失败次数
            MemoryData.GetInstance().thisContinueTuPoFailTimes = 0;//当期连续突破失败次数
            MemoryData.GetInstance().thisTuPoFailTimes = 0;//当期突破失败次数
        }
        if (index == 3)
        {
            mainMenu.SetActive(false);
            storyPanel.SetActive(false);
            storyPanel2.SetActive(false);
            ContinueGameButton.gameObject.SetActive(false);
            RunningContinueGameButton.gameObject.SetActive(true);
            // The saved game is loaded first, then the memory records, which the achievement and
            // memory panels read.
            GameSaveManager.instance.LoadGame();
            GameSaveManager.instance.LoadMemoryData();
        }
    }

    /// <summary>
    /// 游戏召唤提示
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowGameAdvice()
    {
        yield return new WaitForSeconds(1.3f);
        gameAdvice.SetActive(false);
        // StopCoroutine is passed a freshly created enumerator here, and the next step starts
        // ShowGameIdea after this one has waited 1.3 s.
        StopCoroutine(ShowGameAdvice());
        StartCoroutine(ShowGameIdea());
    }

    /// <summary>
    /// 游戏想法
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowGameIdea()
    {
        yield return new WaitForSeconds(1f);
        gameIdea.SetActive(false);
        StopCoroutine(ShowGameIdea());
    }

    IEnumerator ShowText()
    {
        string str1 = "";
        // Adds one character per textSpeed seconds. For example, a 100-character story at 0.05
        // takes about 5 s. The skip flag is checked before each wait, so at most one more wait
        // passes after the skip button is pressed.
        for (int i = 0; i < startStory.Length; i++)
        {
            if (skipText1)
            {//检测跳过
                storyText.text = startStory;
                break;
            }
            yield return new WaitForSeconds(textSpeed);
            str1 += startStory[i].ToString();
            storyText.text = str1;
        }
        InputNameArea.SetActive(true);
        // This stops every coroutine on this behaviour, not only this one.
        StopAllCoroutines();
    }

    IEnumerator ShowText2()
    {
        string str2 = "";
        // Inserts the entered name after the first 11 characters of startStory2, which therefore
        // must be at least 11 characters long or Substring throws. For example, with the name
        // "Li", "ABCDEFGHIJKxyz" becomes "ABCDEFGHIJKLixyz".
        string Story2Name = startStory2.Substring(0, 11) + inputName.text + startStory2.Substring(11);
        for (int i = 0; i < Story2Name.Length; i++)
        {
            if (skipText2)
            {//检测跳过
                storyText2.text = Story2Name;
                break;
            }
            yield return new WaitForSeconds(textSpeed);
            str2 += Story2Name[i].ToString();
            storyText2.text = str2;
        }
        Story2Button.gameObject.SetActive(true);
        StopAllCoroutines();
    }

    public void ConfirmRoleName()
    {
        // The name is stored before validation, so an empty name is also written to Person.
        Person.GetInstance().personName = inputName.text;//获得名字
        if (inputName.text == null || inputName.text.Equals(""))
        {
            emptyNameDialog.SetActive(true);
            emptyNameDialog.GetComponentsInChildren<Text>()[0].text = "输入姓名不能为空！";
        }
        else
        {
            PersonController.instance.ShowFieldsOnLoad();
            storyPanel.SetActive(false);
            EnemyData.GetInstance().gameOver = false;
            int rank = MemoryData.GetInstance().rank;
            // Appends a line to the current life's record: the local time shifted by 8 hours,
            // followed by the name and the opening narrative. The game is then saved, so the name
            // is persisted.
            MemoryData.GetInstance().memoryList[rank] += DateTime.Now.AddHours(8) + "\n" + inputName.text + "穿越至真灵世界，与此世界同名炼气期修士神魂融合，并占据灵魂主导地位，骨龄14岁，开启了专属于其的一段修仙故事。\n";
            GameSaveManager.instance.SaveGame();
        }
    }

    public void NewGame()
    {
        // ifNewGame is true only when no save directory existed at Awake. wantNewGame is true
        // after a confirmation or after scene 2 has started once.
        if (ifNewGame || wantNewGame)
        {//这两种状态可以直接开始游戏
            SceneManager.LoadScene(2);
        }
        else
        {//否则进入询问，必须先得到确定选择才能进入要
            GameObject ConfirmDialog = transform.Find("ConfirmDialog").gameObject;
            ConfirmDialog.SetActive(true);
            ConfirmDialog.transform.Find("ConfirmText").GetComponent<Text>().text = "是否放弃之前的游戏进度，开始新游戏？";
        }
    }

    public void ConfirmWantNewGame()
    {
        wantNewGame = true;
        transform.Find("ConfirmDialog").gameObject.SetActive(false);
        // Calling NewGame again now takes the first branch because wantNewGame has just been set.
        NewGame();
    }

    public void ShowStoryText2Content()
    {
        StartCoroutine(ShowText2());
    }

    public void ContinueGame()
    {
        SceneManager.LoadScene(3);//载入游戏
    }

    /// <summary>
    /// 正展示模式下的继续游戏
    /// </summary>
    public void RunningContinueGame()
    {
        mainMenu.SetActive(false);
        storyPanel.SetActive(false);
        storyPanel2.SetActive(false);
    }

    /// <summary>
    /// 玩家输了
    /// </summary>
    public void GameOverAndReturnToMainMenu()
    {
        GameSaveManager.instance.DeleteSaveFile();
        EnemyData.GetInstance().gameOver = true;
        // Restores the time scale so that a paused state does not carry into the main menu scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }

    public void ShowAboutInfoPanel()
    {
        AboutInfo.SetActive(true);
    }

}
