/*
 * Runs a real-time battle between the player and one enemy, and keeps every live combat number in
 * UI texts and sliders rather than in separate fields. BeginFight activates the object, which
 * triggers OnEnable's reset of skill slots, spirit and weapon multipliers when the object was
 * inactive. It then loads both sides' stats and sets the static FightBegin flag. FixedUpdate then
 * calls Fight every physics step: it charges skills, sums damage with weapon multipliers, trades
 * one exchange of blows per second of scaled time, and ends the fight through the victory, defeat
 * or game-over paths. Button handlers spend or refund spirit and start or stop skill charging; the
 * weapon-buff methods rescale the damage multipliers between exchanges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FightController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; Awake keeps the first instance and destroys only the component of any
    /// later one.
    /// </summary>
    public static FightController instance;

    public Text FightOrQieCuoText;
    /// <summary>
    /// True for a sparring match: only shields take damage, and an empty shield ends the fight
    /// instead of killing anyone.
    /// </summary>
    bool isQieCuo;

    public Image PersonImage;
    public Text PersonName;
    public Slider HuDunBarValue;
    public Text HuDunLeft;
    public Text HuDunWhole;

    public Slider TiPoBarValue;
    public Text TiPoLeft;
    public Text TiPoWhole;

    public Slider ShenHunBarValue;
    public Text ShenHunLeft;
    public Text ShenHunWhole;

    public Image EnemyImage;
    public GameObject NoImageUseText;
    public Text EnemyName;
    public Slider EnemyHuDunBarValue;
    public Text EnemyHuDunLeft;
    public Text EnemyHuDunWhole;
    /// <summary>
    /// Enemy shield maximum, kept as the divisor for the enemy shield bar percentage.
    /// </summary>
    int EneHuDunWhole;
    /// <summary>
    /// Enemy body maximum (five times enemyTiPo), the divisor for the enemy body bar percentage.
    /// </summary>
    int EneTiPoWhole;

    public Slider EnemyTiPoBarValue;
    public Text EnemyTiPoLeft;
    public Text EnemyTiPoWhole;

    public Slider EnemyShenHunBarValue;
    public Text EnemyShenHunLeft;
    public Text EnemyShenHunWhole;

    /// <summary>
    /// Player normal-attack damage per exchange, set in BeginFight to 0.5% of fieldCurrent.
    /// </summary>
    long personDamage;
    /// <summary>
    /// Enemy damage per exchange, copied from the enemy's firstAttack and never changed during the
    /// fight.
    /// </summary>
    long enemyDamage;
    /// <summary>
    /// Damage of the six skill slots. Zero means the slot is not yet charged or was stopped, and
    /// Fight adds a slot's power only while its entry is still zero.
    /// </summary>
    long[] personDamageArr = new long[6];

    /// <summary>
    /// Damage multipliers: index 0 scales the normal attack and index i+1 scales skill slot i, so
    /// all seven entries are read.
    /// </summary>
    float[] wuqiDamageArr = new float[7];

    /// <summary>
    /// Explanation lines joined by RefreshDamageExplainText: 0 is the normal attack, 1 to 6 are the
    /// skill slots, and 7 describes the attack weapon.
    /// </summary>
    public string[] personDamageExplainArr = new string[8];
    /// <summary>
    /// Only index 0 is filled here; the other entries add nothing when joined, because
    /// concatenating a null string yields an empty string.
    /// </summary>
    string[] enemyDamageExplainArr = new string[8];

    GameObject personObject;


    /// <summary>
    /// Floating damage texts. Index 0 is the normal attack and index i+1 is skill slot i, matching
    /// the layout of personDamageArr and wuqiDamageArr.
    /// </summary>
    Text[] personDamageTextArr;
    Text[] personRegenerationTextArr;
    Text[] enemyDamageTextArr;

    GameObject personLingQiDan;
    Animator damageAnimator;

    GameObject enemyObject;

    GameObject FightAnimation;

    public Text personDamageExplain;
    public Text enemyDamageExplain;
    public ConsumeSlot consumeSlot;
    public GameObject YaoPinGrid;
    public GameObject QiJuGrid;

    public GameObject Skills;
    /// <summary>
    /// Filled by GetComponentsInChildren, so the order follows the hierarchy and must line up with
    /// the Image1 to Image6 slots that are looked up by name.
    /// </summary>
    Animator[] skillAnimators;
    Slider[] skillSliderArr;
    Image[] skillImages = new Image[6];
    Text[] skillNames = new Text[6];

    Button[] BeginButtonArr = new Button[6];
    Button[] StopButtonArr = new Button[6];
    /// <summary>
    /// Seconds each slot needs to charge; Fight divides by this value to get the slider percentage.
    /// </summary>
    int[] prepareTimeArr = new int[6];
    /// <summary>
    /// Charge time accumulated as deltaTime times speed.
    /// </summary>
    float[] chargedTimeArr = new float[6];
    Text[] needSpiritTextArr = new Text[6];
    /// <summary>
    /// True while a slot is charging; set by ClickBeginButton and cleared by ClickStopButton.
    /// </summary>
    bool[] wujiCharging = new bool[6];

    /// <summary>
    /// Spirit pool copied from person.shenshiLeft on enable. Starting a skill spends it up front
    /// and stopping the skill refunds it.
    /// </summary>
    public int spiritLeft;
    public Text SpiritLeft;

    public GameObject AlertPanel;
    public GameObject EquipmentAlertPanel;

    public Item AttackWuQi;
    public Item DefenseWuQi;
    public Text FightSpeedNumText;
    /// <summary>
    /// Last speed chosen with the speed buttons; OnEnable restores it when the lock toggle is on.
    /// </summary>
    float lockedTimeScale = 1f;

    public bool FightResult;
    public GameObject FightVictory;
    public Text GetWuXueGanWu;
    public Text FightHours;
    public Text FightMinutes;
    public GameObject RewardItems;
    /// <summary>
    /// Reward icon slots; slot i shows the enemy's reward i after a victory.
    /// </summary>
    Image[] imgArr;
    

    public GameObject FightDefeat;
    public GameObject GameOver;
    Enemy theEnemy;

    public Toggle TimeLockToggle;
    private bool ifLockedTime = false;
    /// <summary>
    /// Static, so the running state is shared across all instances. Set in BeginFight and cleared
    /// when any ending branch of Fight runs.
    /// </summary>
    static bool FightBegin = false;
    /// <summary>
    /// Total scaled fight time; the victory and defeat screens turn it into elapsed game time.
    /// </summary>
    float globaltime = 0f;
    /// <summary>
    /// Scaled time since the last exchange; an exchange happens once it reaches 1.
    /// </summary>
    float time = 0f;
    /// <summary>
    /// Extra multiplier on the charge and exchange timers, applied on top of Time.timeScale.
    /// </summary>
    public float speed;
    Sprite empty_slot;

    /// <summary>
    /// Caches UI children by fixed hierarchy paths, so renaming any of those objects breaks these
    /// lookups. Also wires each slot's Begin and Stop buttons to its own index.
    /// </summary>
    void Awake()
    {
        Person person = Person.GetInstance();
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        PersonName.text = person.personName;
        personObject = transform.Find("Bg/FightArea/person").gameObject;
        enemyObject = transform.Find("Bg/FightArea/enemy").gameObject;

        FightAnimation = transform.Find("Bg/FightArea/FightAnimation").gameObject;

        personDamageTextArr = FightAnimation.transform.Find("personDamageText").GetComponentsInChildren<Text>();
        personRegenerationTextArr = FightAnimation.transform.Find("personRegenerationText").GetComponentsInChildren<Text>();
        enemyDamageTextArr = FightAnimation.transform.Find("enemyDamageText").GetComponentsInChildren<Text>();
        empty_slot = Resources.Load<Sprite>("general/Slot");

        skillAnimators = Skills.GetComponentsInChildren<Animator>();
        skillSliderArr = Skills.GetComponentsInChildren<Slider>();

        for (int i = 0; i < 6; i++)
        {
            // A per-iteration copy is needed because a for-loop variable is shared by all the
            // lambdas; capturing i directly would hand every button the final value, 6.
            int temp = i;
            skillImages[i] = Skills.transform.Find("Image" + (i+1)).GetComponent<Image>();
            skillNames[i] = skillImages[i].transform.Find("Name").GetComponent<Text>();
            needSpiritTextArr[i] = skillImages[i].transform.Find("NeedSpiritText/NeedSpirit").GetComponent<Text>();
            BeginButtonArr[i] = skillImages[i].transform.Find("BeginButton").GetComponent<Button>();
            BeginButtonArr[i].onClick.AddListener( ()=>ClickBeginButton(temp));
            StopButtonArr[i] = skillImages[i].transform.Find("StopButton").GetComponent<Button>();
            StopButtonArr[i].onClick.AddListener(()=>ClickStopButton(temp));
        }

        // Regeneration texts stay hidden until ShowDanYaoRegenerationText shows the first one.
        foreach (Text text in personRegenerationTextArr)
        {
            text.gameObject.SetActive(false);
        }

        imgArr = RewardItems.GetComponentsInChildren<Image>();
    }

    /// <summary>
    /// Runs on each activation and rebuilds the per-fight state: time scale, weapon text,
    /// consumable grids, spirit, multipliers and all six skill slots.
    /// </summary>
    void OnEnable()
    {
        if (TimeLockToggle.isOn)
        {
            ifLockedTime = true;
        }
        else
        {
            ifLockedTime = false;
        }

        // With the lock on, the speed chosen in the previous fight is reused; otherwise the fight
        // starts at normal speed.
        if (ifLockedTime)
        {
            Time.timeScale = lockedTimeScale;
            print("lock:" + lockedTimeScale);
            FightSpeedNumText.text = lockedTimeScale.ToString();
        }
        else
        {
            Time.timeScale = 1;
            FightSpeedNumText.text = "1";
        }

        //准备数据
        Person person = Person.GetInstance();
        AttackWuQi = person.WuQiFirst;
        CreateWuQiDamageExplainText();

        PrepareConsumeItemData();

        personDamageExplain.text = "";
        enemyDamageExplain.text = "";

        spiritLeft = person.shenshiLeft;
        SpiritLeft.text = spiritLeft.ToString();


        //wuqiDamageArr 0为攻击武器对普通攻击的buff 1-6为对武技的buff
        wuqiDamageArr[6] = 1;
        // Clears every slot first, then fills the ones that have a skill. With three skills in the
        // list, for example, slots 3 to 5 are shown empty.
        for (int i = 0; i < 6; i++)
        {
            chargedTimeArr[i] = 0;
            prepareTimeArr[i] = 0;
            wujiCharging[i] = false;
            personDamageArr[i] = 0;
            personDamageExplainArr[i + 1] = "";
            personDamageTextArr[i + 1].text = "";
            enemyDamageTextArr[i + 1].text = "";
            wuqiDamageArr[i] = 1;
            skillAnimators[i].speed = 0;
            skillSliderArr[i].gameObject.SetActive(false);
            skillSliderArr[i].value = 0;
            // A slot is empty when the list has no entry at that index or when that skill is not
            // selected for fighting; checking Count first keeps the index in range.
            if (person.wujiInfoList.Count < i + 1 || !person.wujiInfoList[i].isToFight)
            {
                skillImages[i].sprite = empty_slot;
                skillNames[i].text = "";
                needSpiritTextArr[i].transform.parent.gameObject.SetActive(false);
                BeginButtonArr[i].gameObject.SetActive(false);
                StopButtonArr[i].gameObject.SetActive(false);
            }
            else
            {
                skillSliderArr[i].gameObject.SetActive(true);
                skillSliderArr[i].GetComponentInChildren<Text>().text = person.wujiInfoList[i].wuji.prepareTime + "s ";
                skillSliderArr[i].value = 0;
                prepareTimeArr[i] = person.wujiInfoList[i].wuji.prepareTime;

                needSpiritTextArr[i].transform.parent.gameObject.SetActive(true);
                needSpiritTextArr[i].text = person.wujiInfoList[i].wuji.needSpirit.ToString();

                // Skills flagged isFirst start fully charged: slider at 100, animation running,
                // and damage already set. No spirit is taken for them here.
                if (person.wujiInfoList[i].isFirst)
                {
                    BeginButtonArr[i].gameObject.SetActive(false);
                    StopButtonArr[i].gameObject.SetActive(true);
                    skillAnimators[i].speed = 1;
                    skillSliderArr[i].value = 100;
                    // Power is chosen from powerArr by the skill's current level.
                    personDamageArr[i] = person.wujiInfoList[i].wuji.powerArr[person.wujiInfoList[i].currentLevel];
                    personDamageExplainArr[i + 1] = person.wujiInfoList[i].wuji.wujiName + "      " + personDamageArr[i] + "\n";
                }
                else
                {
                    BeginButtonArr[i].gameObject.SetActive(true);
                    StopButtonArr[i].gameObject.SetActive(false);
                }
                skillImages[i].sprite = Resources.Load<Sprite>(person.wujiInfoList[i].wuji.wujiImage);
                skillNames[i].text = person.wujiInfoList[i].wuji.wujiName;
            }
        }
        // Without a first weapon no buff is calculated and all multipliers stay at 1. AttackWuQi
        // was set from WuQiFirst above, so the two agree here.
        if (person.WuQiFirst != null)
            CalculateWuQiDamageBuff();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Time.deltaTime here is the fixed step. A higher Time.timeScale speeds the fight up by
    /// running more fixed steps per real second.
    /// </summary>
    private void FixedUpdate()
    {
        if (FightBegin)
            Fight();
    }

    /// <summary>
    /// Kind 1 fills the medicine grid and kind 2 fills the equipment grid, both from current
    /// storage.
    /// </summary>
    public void PrepareConsumeItemData()
    {
        RefreshAllConsumeSlots(YaoPinGrid, 1);
        RefreshAllConsumeSlots(QiJuGrid, 2);
    }

    /// <summary>
    /// Sets up the player's bars from the person's stats, loads the enemy, and starts the per-step
    /// loop.
    /// </summary>
    public void BeginFight(Enemy ene, bool forceShengSiDou)
    {

        //准备数据
        gameObject.SetActive(true);
        theEnemy = ene;

        // The fight is sparring only when it is not forced to the death and the enemy allows
        // sparring.
        isQieCuo = !forceShengSiDou && ene.isQieCuo;
        if(isQieCuo)
        {
            FightOrQieCuoText.text = "切磋";
        }
        else
        {
            FightOrQieCuoText.text = "生死斗";
        }
        // The shield maximum is 5% of fieldCurrent and the normal attack is 0.5%, each truncated
        // to long. For example, fieldCurrent 10000 gives a 500 shield and 50 damage.
        HuDunBarValue.value = 100;
        HuDunLeft.text = ((long)(Person.GetInstance().fieldCurrent * 0.05)).ToString();
        HuDunWhole.text = "/" + ((long)(Person.GetInstance().fieldCurrent * 0.05)).ToString();
        personDamage = (long)(Person.GetInstance().fieldCurrent * 0.005);

        TiPoBarValue.value = 100;
        // The body pool shown is five times tipo, the same factor Fight uses for the bar
        // percentage.
        TiPoLeft.text = (5 * Person.GetInstance().tipo).ToString();
        TiPoWhole.text = "/" + (5 * Person.GetInstance().tipo).ToString();

        ShenHunBarValue.value = 100;
        ShenHunLeft.text = Person.GetInstance().shenhun.ToString();
        ShenHunWhole.text = "/" + Person.GetInstance().shenhun.ToString();

        LoadEnemy(ene);

        //开始战斗
        FightBegin = true;
        // Hides the idle figures and shows the animation layer that holds the floating damage
        // texts.
        personObject.SetActive(false);
        enemyObject.SetActive(false);
        FightAnimation.SetActive(true);

        personDamageExplainArr[0] = "普通攻击   " + personDamage + "\n";
        enemyDamageExplainArr[0] = "每息总伤害：" + enemyDamage + "\n";
        RefreshDamageExplainText();
    }

    /// <summary>
    /// With no sprite name, a text placeholder is shown and EnemyImage keeps its old sprite.
    /// </summary>
    void LoadEnemy(Enemy ene)
    {
        if (ene.enemySprite == null)
        {
            NoImageUseText.SetActive(true);
        }
        else
        {
            NoImageUseText.SetActive(false);
            EnemyImage.sprite = Resources.Load<Sprite>(ene.enemySprite);
        }
        EnemyName.text = ene.enemyName;
        EnemyHuDunBarValue.value = 100;
        EnemyHuDunLeft.text = ene.enemyHuDun.ToString();
        EnemyHuDunWhole.text = "/" + ene.enemyHuDun.ToString();
        // Totals are stored so the bar percentages in Fight can be computed later.
        EneHuDunWhole = ene.enemyHuDun;

        EnemyTiPoBarValue.value = 100;
        EnemyTiPoLeft.text = (5 * ene.enemyTiPo).ToString();
        EnemyTiPoWhole.text = "/" + (5 * ene.enemyTiPo).ToString();
        EneTiPoWhole = ene.enemyTiPo * 5;

        EnemyShenHunBarValue.value = 100;
        EnemyShenHunLeft.text = ene.enemyShenHun.ToString();
        EnemyShenHunWhole.text = "/" + ene.enemyShenHun.ToString();

        enemyDamage = ene.firstAttack;
    }

    /// <summary>
    /// One fixed step: advance skill charging, sum the damage, possibly run one exchange, update
    /// the floating texts, advance the timers, then check the end conditions.
    /// </summary>
    public void Fight()
    {
        Person person = Person.GetInstance();
        //武技拖着等准备
        for (int i = 0; i < 6; i++)
        {
            // Slider = charge * 100 / prepareTime. For example, prepareTime 4 at speed 1 reaches
            // 50 after two seconds of charging.
            if (wujiCharging[i])
            {
                chargedTimeArr[i] += Time.deltaTime * speed;
                skillSliderArr[i].value = (int)(chargedTimeArr[i] * 100 / prepareTimeArr[i]);
            }
            // The zero check makes this fire once per charge, so power and the explanation line
            // are not reassigned on every later step.
            if (skillSliderArr[i].value >= 100 && personDamageArr[i] == 0)
            {
                skillAnimators[i].speed = 1;
                personDamageArr[i] = person.wujiInfoList[i].wuji.powerArr[person.wujiInfoList[i].currentLevel];
                personDamageExplainArr[i + 1] = person.wujiInfoList[i].wuji.wujiName + "      " + personDamageArr[i] + "\n";
                RefreshDamageExplainText();
            }
        }
        // Each term is truncated on its own. For example, skill 100 × 1.2 = 120 plus normal 50 ×
        // 1.1 = 55 gives 175 per exchange.
        long personTotalDamage = 0;
        for (int i = 0; i < personDamageArr.Length; i++)
        {
            personTotalDamage += (long)(personDamageArr[i] * wuqiDamageArr[i + 1]);
        }
        personTotalDamage += (long)(personDamage * wuqiDamageArr[0]);


        // Acts as an if: time is reset to 0 inside, so at most one exchange runs per step, and
        // only when time lands in [1, 1.03).
        while (time >= 1 && time < 1.03f)
        {
            //一息
            if (Convert.ToInt64(HuDunLeft.text) > 0)
            {
                // 减 enemyDamage
                long left = Convert.ToInt64(HuDunLeft.text) - enemyDamage; 
                HuDunLeft.text = left.ToString();
                // Percentage of the 5% shield maximum; a negative remainder gives a negative
                // value.
                HuDunBarValue.value = (int)(left * 100 / (Person.GetInstance().fieldCurrent*0.05));
            }
            // In a death fight, once the shield is at or below zero it is clamped to 0 and the
            // full enemy damage hits the body. Excess shield damage is not carried over: shield 30
            // and damage 50 leaves shield 0, and the body loses 50 on that same exchange.
            if (!isQieCuo && Convert.ToInt64(HuDunLeft.text) <= 0)
            {
                HuDunLeft.text = "0";
                //减 enemy damage to Tipo 
                long left = Convert.ToInt64(TiPoLeft.text) - enemyDamage;
                TiPoLeft.text = left.ToString();
                TiPoBarValue.value = (int)(left * 100 / (Person.GetInstance().tipo * 5));
            }
            // The enemy side mirrors the player's, using the summed player damage.
            if (Convert.ToInt64(EnemyHuDunLeft.text) > 0)
            {
                //personDamage 
                long left = Convert.ToInt64(EnemyHuDunLeft.text) - personTotalDamage; 
                EnemyHuDunLeft.text = left.ToString();
                // Multiplying by 100f makes this a float division; the body bar below uses integer
                // division.
                EnemyHuDunBarValue.value = (int)(left * 100f / EneHuDunWhole);
            }
            if (!isQieCuo && Convert.ToInt64(EnemyHuDunLeft.text) <= 0)
            {
                EnemyHuDunLeft.text = "0";
                //减 personDamage to EnemyTipo
                long left = Convert.ToInt64(EnemyTiPoLeft.text) - personTotalDamage;
                EnemyTiPoLeft.text = left.ToString();
                EnemyTiPoBarValue.value = (int)(left * 100 / EneTiPoWhole);
            }
            time = 0;
        }

        // From 0.6 s into each exchange the floating texts are refreshed. Skill texts are written
        // only for slots with nonzero damage.
        if (time >= 0.6f)
        {
            for(int i=0;i<personDamageArr.Length;i++)
            {
                if(personDamageArr[i] != 0)
                    personDamageTextArr[i+1].text = "-" + (long)(personDamageArr[i] * wuqiDamageArr[i+1]);
            }
            personDamageTextArr[0].text = "-" + (long)(personDamage * wuqiDamageArr[0]);
            enemyDamageTextArr[0].text = "-" + enemyDamage;
        }
        globaltime += Time.deltaTime * speed;
        time += Time.deltaTime * speed;
        // A sparring fight ends on an empty shield. The player's shield is checked first, so if
        // both shields empty on the same exchange, it counts as a defeat.
        if (isQieCuo)
        {
            if (Convert.ToInt32(HuDunLeft.text) <= 0)
            {
                ShowFightDefeatInfo();

                // The game is saved, then the fight stops and the game pauses with timeScale 0
                // until RecoverTimeScale is called.
                GameSaveManager.instance.SaveGame();

                FightBegin = false;
                globaltime = 0;
                time = 0;
                Time.timeScale = 0;
                return;
            }
            if (Convert.ToInt32(EnemyHuDunLeft.text) <= 0)
            {
                ShowFightVictoryInfo();

                GameSaveManager.instance.SaveGame();

                FightBegin = false;
                FightResult = true;
                globaltime = 0;
                time = 0;
                Time.timeScale = 0;
                return;
            }
        }
        else
        {
            // A death fight ends on an empty body, again checking the player first. On death, a
            // memory line is appended and the game saved, gameOver is set, the save file is
            // deleted, and the game-over panel is shown.
            if (Convert.ToInt32(TiPoLeft.text) <= 0)
            {
                List<string> memoryList = MemoryData.GetInstance().memoryList;
                int rank = MemoryData.GetInstance().rank;
                memoryList[rank] += TimeController.instance.TranslateNumToTimeText( person.currentTime) + "，与" + theEnemy.enemyName + "战斗，不敌，身陨魂灭。\n\r";
                GameSaveManager.instance.SaveGame();
                EnemyData.GetInstance().gameOver = true;

                GameSaveManager.instance.DeleteSaveFile();

                GameOver.SetActive(true);
                FightBegin = false;
                globaltime = 0;
                time = 0;
                Time.timeScale = 0;
                return;
            }
            // No return is needed here because this is the last statement of Fight.
            if (Convert.ToInt32(EnemyTiPoLeft.text) <= 0)
            {
                ShowFightVictoryInfo();

                GameSaveManager.instance.SaveGame();

                FightBegin = false;
                FightResult = true;
                globaltime = 0;
                time = 0;
                Time.timeScale = 0;
            }
        }
    }

    /// <summary>
    /// Rebuilds both explanation texts by joining the arrays in index order; the loop length comes
    /// from the player array, and the enemy array has the same length of 8.
    /// </summary>
    public void RefreshDamageExplainText()
    {
        personDamageExplain.text = "";
        enemyDamageExplain.text ="";
        for (int i=0;i< personDamageExplainArr.Length;i++)
        {
            personDamageExplain.text += personDamageExplainArr[i];
            enemyDamageExplain.text += enemyDamageExplainArr[i];
        }
    }

    public void CreateWuQiDamageExplainText()
    {
        if(AttackWuQi == null)
        {
            personDamageExplainArr[7] = "";
            return;
        }
        personDamageExplainArr[7] = "\n" + AttackWuQi.itemName + "    伤害加成：" + AttackWuQi.generalBuff * 100
            + "%\n             类型契合加成：" + ItemController.WuQiVariety[(int)AttackWuQi.wuQivariety] + "类武技  " + AttackWuQi.wuqiVarietyBuff * 100 + "%";
    }

    /// <summary>
    /// Slot i gets 1 + wuqiVarietyBuff when skill i-1's type matches the weapon's type, and 1 +
    /// generalBuff otherwise, including slots beyond the list. For example, with general 0.1 and
    /// type 0.3, a matching skill deals ×1.3 and the others ×1.1.
    /// </summary>
    public void CalculateWuQiDamageBuff()
    {
        Person person = Person.GetInstance();
        wuqiDamageArr[0] = 1+AttackWuQi.generalBuff;
        for (int i = 1;i<wuqiDamageArr.Length;i++)
        {
            if(person.wujiInfoList.Count >= i && person.wujiInfoList[i-1].wuji.wuQivariety == AttackWuQi.wuQivariety)
            {
                wuqiDamageArr[i] = 1 + AttackWuQi.wuqiVarietyBuff;
            }
            else
            {
                wuqiDamageArr[i] = 1 + AttackWuQi.generalBuff;
            }
        }
        RefreshDamageExplainText();
        SpiritLeft.text = spiritLeft.ToString();
    }

    /// <summary>
    /// Resets all seven multipliers to 1, so the damage sums in Fight become unbuffed.
    /// </summary>
    public void CancelWuQiDamageBuff()
    {
        for (int i = 0;i< wuqiDamageArr.Length;i++)
        {
            wuqiDamageArr[i] = 1;
        }
        RefreshDamageExplainText();
        SpiritLeft.text = spiritLeft.ToString();
    }

    /// <summary>
    /// A potion heals the shield only while it is above zero, capped at 5% of fieldCurrent. For
    /// example, max 500, remaining 480 and amount 50 gives 500; a broken shield is not restored.
    /// </summary>
    public void ShowDanYaoRegenerationText(int amount)
    {
        personRegenerationTextArr[0].gameObject.SetActive(true);
        personRegenerationTextArr[0].text = "+" + amount;
        personRegenerationTextArr[0].gameObject.GetComponent<Animator>().Play("personRegeneration");
        if (Convert.ToInt32(HuDunLeft.text) > 0)
        {
            int huDun = Convert.ToInt32(HuDunLeft.text) + amount;
            if (huDun > Person.GetInstance().fieldCurrent * 0.05)
            {
                HuDunLeft.text = ((long)(Person.GetInstance().fieldCurrent * 0.05)).ToString();
            }
            else
            {
                HuDunLeft.text = huDun.ToString();
            }
            HuDunBarValue.value = (int)((Convert.ToInt32(HuDunLeft.text) * 100 / (Person.GetInstance().fieldCurrent * 0.05)));
        }
    }

    /// <summary>
    /// Undoes the pause that the fight endings set.
    /// </summary>
    public void RecoverTimeScale()
    {
        Time.timeScale = 1;
    }

    //战斗时加速
    public void AddFightSpeed()
    {
        int fightSpeed = Convert.ToInt32(FightSpeedNumText.text);
        if (fightSpeed <= 3)
        {
            fightSpeed++;
        }
        FightSpeedNumText.text = fightSpeed.ToString();
        Time.timeScale = fightSpeed;
        lockedTimeScale = fightSpeed;
    }

    public void SubstractFightSpeed()
    {
        int fightSpeed = Convert.ToInt32(FightSpeedNumText.text);
        // Only decrements from 2 or above, so the speed never drops below 1.
        if (fightSpeed >= 2)
        {
            fightSpeed--;
        }
        FightSpeedNumText.text = fightSpeed.ToString();
        Time.timeScale = fightSpeed;
        lockedTimeScale = fightSpeed;
    }

    /// <summary>
    /// Shows rewards, grants items and insight when rewards remain, and counts down limited
    /// rewards.
    /// </summary>
    void ShowFightVictoryInfo()
    {
        FightVictory.SetActive(true);
        GetWuXueGanWu.text = "0";

        // Elapsed units = floor(sqrt(globaltime)) + 2, shown as value / 8 and value % 8. For
        // example, globaltime 50 gives 7 + 2 = 9, shown as 1 and 1.
        int fightTime = ((int)Mathf.Pow(globaltime, 0.5f) )+2;        //計算用了多少時辰，小於一時辰的都會進位到一時辰
        TimeController.instance.UpdateTopTime(fightTime);
        FightHours.text = (fightTime / 8).ToString();
        FightMinutes.text = (fightTime % 8).ToString();

        Person person = Person.GetInstance();

        //显示获取的物品与武学感悟
        for (int i = 0;i< imgArr.Length;i++)
        {
            // Rewards are given while rewardTimes is positive or is -1 and below, the latter never
            // running out.
            if (theEnemy.rewardList.Count > i && (theEnemy.rewardTimes > 0 || theEnemy.rewardTimes <= -1))
            {
                // The item matched by name here is shown and granted only when the roll is below
                // 15, a 15-in-100 chance; otherwise its icon is hidden.
                if(Random.Range(0,100) >= 15 && theEnemy.rewardList[i].item.itemName.Equals("四级妖兽内丹") )
                {
                    imgArr[i].gameObject.SetActive(false);
                    continue;
                }
                imgArr[i].gameObject.SetActive(true);
                imgArr[i].sprite = Resources.Load<Sprite>(theEnemy.rewardList[i].item.itemImage);
                imgArr[i].transform.Find("Name").GetComponent<Text>().text = theEnemy.rewardList[i].item.itemName;
                imgArr[i].transform.Find("Num").GetComponent<Text>().text = theEnemy.rewardList[i].num.ToString();
                ItemController.AddItemToStorage(theEnemy.rewardList[i].item, theEnemy.rewardList[i].num, person.storageList);
            }
            else
            {
                imgArr[i].gameObject.SetActive(false);
            }
        }

        // The insight display stays at 0 when no rewards remain. Only a positive count is
        // decremented, so negative counts stay unlimited.
        if (theEnemy.rewardTimes > 0 || theEnemy.rewardTimes <= -1)
        {
            GetWuXueGanWu.text = theEnemy.wuxueGanWu.ToString();
            person.wuxueGanWu += theEnemy.wuxueGanWu;
            if (theEnemy.rewardTimes > 0)
                theEnemy.rewardTimes--;
        }
        // Reference comparison: the award check runs only when this exact enemy object is in
        // KuiLeiArr.
        foreach (Enemy enemy in EnemyData.GetInstance().KuiLeiArr)
        {
            if(enemy == theEnemy)
            {
               PanelKuiLeiGe.CheckIfHasGottenKuiLeiAward();
            }
        }
    }

    /// <summary>
    /// Uses the same elapsed-time formula as victory, but finds its texts by path inside the defeat
    /// panel.
    /// </summary>
    void ShowFightDefeatInfo()
    {
        FightDefeat.SetActive(true);

        int fightTime = ((int)Mathf.Pow(globaltime, 0.5f)) + 2;        //計算用了多少時辰，小於一時辰的都會進位到一時辰
        TimeController.instance.UpdateTopTime(fightTime);
        FightDefeat.transform.Find("Panel/FightTimeText/FightHours").GetComponent<Text>().text = (fightTime / 8).ToString();
        FightDefeat.transform.Find("Panel/FightTimeText/FightMinutes").GetComponent<Text>().text = (fightTime % 8).ToString();
    }

    public void CreateConsumeSlot(Item item, int num, GameObject slotGrid)
    {
        ConsumeSlot slot = Instantiate(consumeSlot, slotGrid.transform.position, Quaternion.identity);
        // SetParent keeps the world scale by default, hence the scale reset to 1 below.
        slot.gameObject.transform.SetParent(slotGrid.transform);
        slot.slotItem = item;
        slot.itemImage.sprite = Resources.Load<Sprite>(item.itemImage);
        slot.itemNum.text = num.ToString();
        slot.itemName.text = item.itemName;
        slot.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    //戰鬥時準備的物品
    public void RefreshAllConsumeSlots(GameObject slotGrid, int kind)
    {
        for (int i = 0; i < slotGrid.transform.childCount; i++)
        {
            if (slotGrid.transform.childCount == 0)
            {
                return;
            }
            Destroy(slotGrid.transform.GetChild(i).gameObject);
        }
        if (Person.GetInstance().storageList == null) return;
        for (int i = 0; i < Person.GetInstance().storageList.Count; i++)
        {

            if (Person.GetInstance().storageList[i] != null)
            {
                if (kind == 1 )  //药品
                {
                    // Only DanYao items whose secondVariety is 2, 3 or 4 go into the medicine
                    // grid.
                    int secondVariety = (int)Person.GetInstance().storageList[i].item.secondVariety;
                    if (Person.GetInstance().storageList[i].item.variety == Variety.DanYao && (secondVariety == 2 || secondVariety == 3 || secondVariety == 4))
                    {
                        CreateConsumeSlot(Person.GetInstance().storageList[i].item, Person.GetInstance().storageList[i].num, slotGrid);
                    }
                }
                else if(kind == 2) //器具
                {
                    Variety variety = Person.GetInstance().storageList[i].item.variety;
                    if (variety == Variety.WuQi || variety == Variety.ZhenFaFuLu || variety == Variety.KuiLei)
                    {
                        CreateConsumeSlot(Person.GetInstance().storageList[i].item, Person.GetInstance().storageList[i].num, slotGrid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Too little spirit shows the alert and changes nothing. Otherwise the cost is taken now and
    /// charging starts, so stopping later can refund it.
    /// </summary>
    void ClickBeginButton(int k)
    {
        Person person = Person.GetInstance();
        if(spiritLeft < person.wujiInfoList[k].wuji.needSpirit)
        {
            AlertPanel.SetActive(true);
            return;
        }
        wujiCharging[k] = true;
        BeginButtonArr[k].gameObject.SetActive(false);
        StopButtonArr[k].gameObject.SetActive(true);
        spiritLeft -= person.wujiInfoList[k].wuji.needSpirit;
        SpiritLeft.text = spiritLeft.ToString();
    }

    /// <summary>
    /// Clears the slot's charge, damage, texts and explanation so Fight stops counting it, and
    /// refunds the skill's spirit cost.
    /// </summary>
    void ClickStopButton(int k)
    {
        Person person = Person.GetInstance();
        wujiCharging[k] = false;
        skillAnimators[k].speed = 0;
        StopButtonArr[k].gameObject.SetActive(false);
        BeginButtonArr[k].gameObject.SetActive(true);
        skillSliderArr[k].value = 0;
        chargedTimeArr[k] = 0;

        spiritLeft += person.wujiInfoList[k].wuji.needSpirit;
        SpiritLeft.text = spiritLeft.ToString();
        personDamageArr[k] = 0;
        personDamageTextArr[k + 1].text = "";
        enemyDamageTextArr[k + 1].text = "";
        personDamageExplainArr[k + 1] = "";
        RefreshDamageExplainText();
    }

    /// <summary>
    /// k is 1-based: only text child k-1 stays visible. For example, k = 2 shows textArr[1].
    /// </summary>
    public void ShowEquipmentAlertPanel(int k)
    {
        EquipmentAlertPanel.SetActive(true);
        Text[] textArr = EquipmentAlertPanel.GetComponentsInChildren<Text>();
        for (int i = 0; i < textArr.Length; i++)
        {
            if (i + 1 != k)
            {
                textArr[i].gameObject.SetActive(false);
            }
            else
            {
                textArr[i].gameObject.SetActive(true);
            }
        }
    }
}
