/*
 * Wires a button whose object name contains "Place" to open the event numbered by the digits after
 * the name's fifth character, once the world controller's precondition check passes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Element : MonoBehaviour {
    void OnEnable() {
        string s = gameObject.name;
        if (s.IndexOf("Place") > -1) {
            int k = Convert.ToInt32(s.Substring(5));
            // Clearing first keeps repeated enables from stacking duplicate handlers.
            gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            gameObject.GetComponent<Button>().onClick.AddListener(() => {
                if (WorldController.instance.CheckEventPreReason(EventData.GetInstance().eventList[k])) {
                    WorldController.instance.OpenEventPanel(k, true);
                }
            });
        }
    }
}
