/*
 * Each time the panel is enabled, refills the toggles under WaiMenDiZis from EnemyData's outer
 * lists, elite entries first and regular ones after. Choosing a toggle fills the detail panel with
 * that enemy and rebinds its button to start a fight against it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelWaiMenDiZi : MonoBehaviour
{
    GameObject WaiMenDiZis;
    Toggle[] DiZiToggles;

    public GameObject DiZiDetailPanel;
    public Text DiZiname;
    public Image DiZiimage;
    public Text Likability;
    public Button QieCuoButton;
    private void OnEnable()
    {
        WaiMenDiZis = transform.Find("bg/Content/ShowPart/WaiMenDiZis").gameObject;
        DiZiToggles = WaiMenDiZis.GetComponentsInChildren<Toggle>();
        // Entry i of this list is shown on toggle i, so there must be at least as many enemies as
        // toggles.
        List<Enemy> eList = new List<Enemy>();
        Enemy[] diZiArr = EnemyData.GetInstance().WaiMenDiZiArr;
        Enemy[] jingYingArr = EnemyData.GetInstance().WaiMenDiZiJingYingArr;
        foreach (Enemy e in jingYingArr)
        {
            eList.Add(e);
        }
        foreach (Enemy e in diZiArr)
        {
            eList.Add(e);
        }
        for (int i = 0; i < DiZiToggles.Length; i++)
        {
            int temp = i;
            DiZiToggles[i].GetComponentInChildren<Text>().text = eList[i].enemyName;
            // Listeners are cleared on every enable so they do not accumulate; the handler acts
            // only when the toggle becomes on.
            DiZiToggles[i].onValueChanged.RemoveAllListeners();
            DiZiToggles[i].onValueChanged.AddListener(delegate (bool b) { if (b) ShowDetailPanel(eList[temp]); });
        }
    }
    void ShowDetailPanel(Enemy ene)
    {
        DiZiDetailPanel.SetActive(true);
        DiZiname.text = ene.enemyName;
        DiZiimage.sprite = Resources.Load<Sprite>(ene.enemySprite);
        // Replacing the listener keeps the button tied to the most recently shown enemy.
        QieCuoButton.onClick.RemoveAllListeners();
        QieCuoButton.onClick.AddListener(delegate () { PersonController.instance.ShowFightPanel();FightController.instance.BeginFight(ene,false); });
    }
}
