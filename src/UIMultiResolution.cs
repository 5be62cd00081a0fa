/*
 * Keeps an inspector-set array of UI objects; Start performs no work.
 */
using UnityEngine;

public class UIMultiResolution : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private GameObject[] uiObjects;

    #endregion

    // Use this for initialization
    void Start()
    {

    }
}
