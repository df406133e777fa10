/*
 * Turns on the assigned detail object when a UI event calls ShowTianJiGeDetail.
 */
using UnityEngine;
using UnityEngine.UI;


public class DingAnChengController : MonoBehaviour
{

    public GameObject TianJiGeDetail;

    public void ShowTianJiGeDetail()
    {
        TianJiGeDetail.SetActive(true);
   
    }
}
