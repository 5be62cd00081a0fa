/*
 * Holds one event-name constant, whose value equals its name.
 */
using UnityEngine;

public class BuddyEvent
{
	public const string BUDDY_AVATAR = "BUDDY_AVATAR";
}
