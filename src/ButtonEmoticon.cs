/*
 * On click, sends OnEmoticonChoose with this button's serialized id up the hierarchy to any
 * ancestor that handles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEmoticon : MonoBehaviour
{

    [SerializeField]
    private int id;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnChoose);
    }

    private void OnChoose()
    {
        SendMessageUpwards("OnEmoticonChoose", id);
    }

}
