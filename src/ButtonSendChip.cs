/*
 * On click, logs and sends OnSendChip with the serialized amount up the hierarchy to any ancestor
 * that handles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSendChip : MonoBehaviour
{

    [SerializeField]
    private int amount;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(SendChip);
    }

    private void SendChip()
    {
        Debug.Log(amount);
        SendMessageUpwards("OnSendChip", amount);
    }

}
