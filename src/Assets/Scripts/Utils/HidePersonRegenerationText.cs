/*
 * Deactivates the GameObject this component sits on when HideText runs.
 */
using UnityEngine;

public class HidePersonRegenerationText : MonoBehaviour
{
    void HideText()
    {
        gameObject.SetActive(false);
    }
}
