/*
 * Hides the panel's own GameObject when its close handler is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughToBuy : MonoBehaviour
{
    public void CloseNotEnoughToBuyPanel()
    {
        gameObject.SetActive(false);
    }
}
