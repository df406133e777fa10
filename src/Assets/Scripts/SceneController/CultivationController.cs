/*
 * Drives the cultivation screen from the Person singleton. It shows the chance of the next
 * breakthrough and the root bone bar, turns the qi still needed into a game-time estimate, and
 * enables the breakthrough button only when fieldCurrent equals fieldMax. The button starts
 * disabled in Start and changes only when EnabledLevelUpButton runs.
 */
using UnityEngine;
using UnityEngine.UI;


public class CultivationController : MonoBehaviour {

	public static CultivationController instance;

    public Slider GenJiBar;
	public GameObject LingQiXiuLianPanel;
    public Text EstimateTimeText;
    public Button FieldLevelUpButton;
	//突破界面
	public GameObject TuPoPanel;
	public GameObject WaitingLevelUp;
    public Text LevelUpProbability;

    public Text WaysToAddProbability;

    void Awake () {
        //唯一实例化
        if (instance != null) {
            Destroy(this);
            return;
        }
        instance = this;
    }
	
	// Use this for initialization
	void Start () {
        FieldLevelUpButton.interactable = false;
    }

    //修炼界面打开时，显示根骨数值和升级概率
    public void ShowGenJiAndLevelUpProbability () {
        Person person = Person.GetInstance();
        // Reads the entry one past fieldIndex, the chance for the next level, so probabilityArr
        // needs at least fieldIndex + 2 entries.
        LevelUpProbability.text = person.probabilityArr[person.fieldIndex + 1]+"%";

        // The bar never shows less than 40: genJi 25 shows 40, and genJi 55 shows 55.
        GenJiBar.value = person.genJi > 40 ? person.genJi : 40;
    }
	
    //显示灵气修炼面板
	public void ShowLingQiXiuLianPanel () {
		LingQiXiuLianPanel.SetActive (!LingQiXiuLianPanel.activeSelf);
	}

    //计算此次修炼大概到达突破状态需要的时间
    public void CalculateTimeToFullField() {
        // Remaining qi divided by speed, times 8, gives a count of units; for example, a gap of
        // 1000 qi at speed 10 gives 800.
        int timeLeft = (int)((Person.GetInstance().fieldMax - Person.GetInstance().fieldCurrent) / Person.GetInstance().cultivationSpeed * 8);
        // One shichen is 8 units, a day 96 (12 shichen), a month 2880 (30 days) and a year 34560
        // (12 months). Tracing 800: 0 years, 0 months, 8 days (768), and the remaining 32 is 4
        // shichen.
        int displayYear = timeLeft / 34560;  //34560个8秒循环 为一年
        int displayMonth = (timeLeft - displayYear * 34560) / 2880;
        int displayDay = (timeLeft - displayYear * 34560 - displayMonth * 2880) / 96;
        int displaySHICHEN = (timeLeft - displayYear * 34560 - displayMonth * 2880 - displayDay * 96) / 8;

        string timeString = displayYear + "年" + displayMonth + "月" + displayDay + "日" + displaySHICHEN + "时辰";
        EstimateTimeText.text = "以当前修炼速度，预计还需\n" + timeString + "\n到达待突破状态";

    }

    // 升级按钮可交互
    public void EnabledLevelUpButton() {
        Person person = Person.GetInstance();
        LevelUpProbability.text = person.probabilityArr[person.fieldIndex + 1] + "%";

        // Only at fieldIndex 11, 15, 19, 23, 27, 31 and 35 does it show the hint with the
        // materials the next level requires.
        switch(person.fieldIndex) {
            case 11:
            case 15:
            case 19:
            case 23:
            case 27:
            case 31:
            case 35:
                WaysToAddProbability.gameObject.SetActive(true);
                // Finds the child named CaiLiaoStr by name, so renaming that object in the scene
                // breaks this lookup.
                WaysToAddProbability.transform.Find("CaiLiaoStr").GetComponent<Text>().text = person.tupoNeedCaiLiaoArr[person.fieldIndex + 1 ];

                break;
        }

        // Exact equality is needed, so qi that overshoots fieldMax leaves the button disabled.
        if (Person.GetInstance().fieldCurrent == Person.GetInstance().fieldMax) {
            FieldLevelUpButton.interactable = true;
        } else {
            FieldLevelUpButton.interactable = false;
        }
    }

    public void ShowTuPoPanel() {
        TuPoPanel.SetActive(true);
        WaitingLevelUp.SetActive(true);
    }
}
