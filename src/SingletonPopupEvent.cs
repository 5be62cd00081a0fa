/*
 * Holds six popup event-name constants, each string equal to its constant's name, so senders and
 * listeners share one spelling.
 */
using UnityEngine;

public class SingletonPopupEvent
{
    public const string SPOPUP_ASK = "SPOPUP_ASK";
    public const string SPOPUP_ASK_OK = "SPOPUP_ASK_OK";
    public const string OPEN_SPOPUP_OK = "OPEN_SPOPUP_OK";
    public const string OPEN_SPOPUP_ACCEPT = "OPEN_SPOPUP_ACCEPT";
    public const string OPEN_SPOPUP_MUSTACCEPT = "OPEN_SPOPUP_MUSTACCEPT";
    public const string OPEN_INTERNET_ERROR = "OPEN_INTERNET_ERROR";
}
