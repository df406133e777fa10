/*
 * Holds title and story texts and work, confirm and cancel buttons, all assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnderGroundController : MonoBehaviour
{
    public Text Title;
    public Text Story;
    public Button WorkButton;
    public Button ConfirmButton;
    public Button CancelButton;

    void OnEnable()
    {
        
    }

   
}
