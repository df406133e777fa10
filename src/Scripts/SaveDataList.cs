/*
 * Declares a static instance that its empty Awake never sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveDataList : MonoBehaviour
{
    public static SaveDataList instance;

    private void Awake()
    {
    }
}
