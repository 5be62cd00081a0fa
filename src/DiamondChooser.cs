/*
 * Broadcasts its id as CARD_ID whenever another 2D collider enters its trigger.
 */
using UnityEngine;

public class DiamondChooser : MonoBehaviour
{
	public int id = -1;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Messenger.Broadcast<int>("CARD_ID", id);
	}
}
