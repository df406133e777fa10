/*
 * Each time the panel is shown, rebinds the first two buttons under bg/Content to open event
 * panels 4 and 5, clearing old listeners so repeated showings do not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelJiMingDiZi : MonoBehaviour
{
    private void OnEnable()
    {
        Button[] buttons = transform.Find("bg/Content").GetComponentsInChildren<Button>();
        buttons[0].onClick.RemoveAllListeners();
        buttons[1].onClick.RemoveAllListeners();
        buttons[0].onClick.AddListener(delegate () { WorldController.instance.OpenEventPanel(4,false); });
        buttons[1].onClick.AddListener(delegate () { WorldController.instance.OpenEventPanel(5,false); });
    }
}
