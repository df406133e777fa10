/*
 * Each time the panel is enabled, fills the toggles under NeiMenDiZis with enemies from EnemyData,
 * elite entries first and regular ones after. Selecting a toggle shows that enemy's name and
 * sprite in the detail panel and points its button at a fight against that enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelNeiMenDizi : MonoBehaviour
{
    GameObject NeiMenDiZis;
    Toggle[] DiZiToggles;

    public GameObject DiZiDetailPanel;
    public Text DiZiname;
    public Image DiZiimage;
    public Text Likability;
    public Button QieCuoButton;
    private void OnEnable()
    {
        NeiMenDiZis = transform.Find("bg/Content/ShowPart/NeiMenDiZis").gameObject;
        DiZiToggles = NeiMenDiZis.GetComponentsInChildren<Toggle>();
        // Toggle i shows eList[i], so the combined list must hold at least as many entries as
        // there are toggles.
        List<Enemy> eList = new List<Enemy>();
        Enemy[] diZiArr = EnemyData.GetInstance().NeiMenDiZiArr;
        Enemy[] jingYingArr = EnemyData.GetInstance().NeiMenDiZiJingYingArr;
        foreach (Enemy e in jingYingArr)
        {
            eList.Add(e);
        }
        foreach (Enemy e in diZiArr)
        {
            eList.Add(e);
        }
        for(int i = 0; i < DiZiToggles.Length; i++)
        {
            int temp = i;
            DiZiToggles[i].GetComponentInChildren<Text>().text = eList[i].enemyName;
            // Cleared first because OnEnable runs on every showing; the new handler reacts only
            // when the toggle turns on.
            DiZiToggles[i].onValueChanged.RemoveAllListeners();
            DiZiToggles[i].onValueChanged.AddListener(delegate (bool b) { if (b) ShowDetailPanel(eList[temp]); });
        }
    }
    void ShowDetailPanel(Enemy ene)
    {
        DiZiDetailPanel.SetActive(true);
        DiZiname.text = ene.enemyName;
        DiZiimage.sprite = Resources.Load<Sprite>(ene.enemySprite);
        QieCuoButton.onClick.RemoveAllListeners();
        // The previous target is removed so that each click fights only the enemy shown last.
        QieCuoButton.onClick.AddListener(delegate () { PersonController.instance.ShowFightPanel();FightController.instance.BeginFight(ene,false); });
    }
}
