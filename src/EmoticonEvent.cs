/*
 * Holds the send and receive emotion event names as string constants.
 */
using UnityEngine;

public class EmoticonEvent
{
    public const string SEND_EMOTION = "SEND_EMOTION";
    public const string RECEIVE_EMOTION = "RECEIVE_EMOTION";
}
