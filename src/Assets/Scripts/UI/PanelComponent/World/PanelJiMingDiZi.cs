using UnityEngine;
using UnityEngine.UI;

public class PanelJiMingDiZi : MonoBehaviour
{
    private void OnEnable()
    {
        Button[] _button = transform.Find("bg/Content").GetComponentsInChildren<Button>();
        _button[0].onClick.RemoveAllListeners();
        _button[1].onClick.RemoveAllListeners();
        _button[0].onClick.AddListener(delegate () { WorldController.instance.OpenEventPanel(4,false); });
        _button[1].onClick.AddListener(delegate () { WorldController.instance.OpenEventPanel(5,false); });
    }
}
