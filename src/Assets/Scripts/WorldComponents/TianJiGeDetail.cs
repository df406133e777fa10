/*
 * Each public method activates one of four assigned panels and does nothing else; no method here
 * hides them again.
 */
using UnityEngine;

public class TianJiGeDetail : MonoBehaviour
{
    public GameObject NotOpenYetPanel;
    public GameObject ToBuyPanel;
    public GameObject ToSalePanel;
    public GameObject ToGetMessagePanel;
    public void NotOpenYet()
    {
        NotOpenYetPanel.SetActive(true);
    }
    public void ShowToBuyPanel()
    {
        ToBuyPanel.SetActive(true);
    }
    public void ShowToSalePanel()
    {
        ToSalePanel.SetActive(true);
    }
    public void ShowToGetMessagePanel()
    {
        ToGetMessagePanel.SetActive(true);
    }
}
