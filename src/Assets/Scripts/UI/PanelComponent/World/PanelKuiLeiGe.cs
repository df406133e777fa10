/*
 * Lists challenge rows backed by EnemyData's KuiLeiArr, index for index. Toggling a row opens the
 * fight panel and starts a fight against that enemy.
 */
using UnityEngine .UI;
using UnityEngine;

public class PanelKuiLeiGe : MonoBehaviour
{
    public GameObject Rows;
    /// <summary>
    /// Static so the static award check can run without an instance; it is set only once Awake has
    /// run, and a later Awake overwrites it.
    /// </summary>
    static Toggle[] toggleArr;
    private void Awake()
    {
        toggleArr = Rows.GetComponentsInChildren<Toggle>();
    }

    private void OnEnable()
    {
        CheckIfHasGottenKuiLeiAward();
    }
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < toggleArr.Length; i++)
        {
            int temp = i;
            toggleArr[i].onValueChanged.AddListener(delegate(bool b) { ChallengeKuiLei(temp);});
        }
    }

    void ChallengeKuiLei(int k)
    {
        PersonController.instance.ShowFightPanel();
        FightController.instance.BeginFight(EnemyData.GetInstance().KuiLeiArr[k], false);
    }

    public static void CheckIfHasGottenKuiLeiAward()
    {
        Enemy[] kuileiArr = EnemyData.GetInstance().KuiLeiArr;
        for (int i = 0; i < toggleArr.Length; i++)
        {
            // A rewardTimes of 0 shows the row's IfGoten marker; any other value hides it.
            if (kuileiArr[i].rewardTimes == 0)
            {
                toggleArr[i].transform.parent.Find("firstAward/IfGoten").gameObject.SetActive(true);
            }
            else
            {
                toggleArr[i].transform.parent.Find("firstAward/IfGoten").gameObject.SetActive(false);
            }
        }
    }
}
