/*
 * Holds one event-name constant for sending chips to a player.
 */
using UnityEngine;

public class SendChipEvent
{
	public const string SEND_CHIP_TO_PLAYER = "SEND_CHIP_TO_PLAYER";
}
