/*
 * Flies a chip or gold sprite to a target with DOTween. On arrival it either broadcasts a
 * completion message through Messenger or destroys itself. Assigning target starts the flight, and
 * isCallback, messageBroadCast, seatIndex and numChip are read only when the flight ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Chip : MonoBehaviour
{
    public Sprite imgChip, imgGold;
    public Text chip_txt;
    public int numChip;
    public float delay;
    public bool isCallback;
    public string messageBroadCast = "SEND_CHIP_COMPLETE";
	public int seatIndex = -1;

	public const string SEND_CHIP_TO_PLAYER_COMPLETE = "SEND_CHIP_TO_PLAYER_COMPLETE";

	void Awake () {
		// Any currency other than "CHIP" shows the gold sprite.
		this.GetComponent<Image>().sprite = GameManager.instance.currency == "CHIP" ? imgChip : imgGold;
	}
    void Start()
    {
        
    }

    public Transform target
    {
        set
        {
            // Heads for the target's position at the moment of assignment and takes 2 + delay
            // seconds, so a delay of 0.5 gives 2.5 s.
            transform.DOMove(value.position, 2 + delay).SetAutoKill(true).SetEase(Ease.InOutBack, 0.5f).OnComplete(CompleteCallBack);
        }
    }

    void CompleteCallBack()
    {
        if (isCallback)
        {
			if (messageBroadCast == SEND_CHIP_TO_PLAYER_COMPLETE)
			{
				Messenger.Broadcast (messageBroadCast, seatIndex, numChip);
				DestroyChip ();
			}
			else {
				Messenger.Broadcast (messageBroadCast);
				// For other messages, such as the default SEND_CHIP_COMPLETE, the chip stays alive
				// after the broadcast.
				if (messageBroadCast == ChipEvent.SEND_CHIP_USER_COMPLETE || messageBroadCast == ChipEvent.SEND_CHIP_JACKPOT_COMPLETE) {
					DestroyChip ();
				}
			}
        }
        else
        {
            DestroyChip();
        }
    }

    void DestroyChip()
    {
        Messenger.RemoveListener(ChipEvent.SEND_CHIP_JACKPOT_COMPLETE, DestroyChip);
        Destroy(this.gameObject);
    }
    void DestroyObject(int arg0, int arg1)
    {
        Messenger.RemoveListener("SEND_CHIP_JACKPOT_COMPLETE", DestroyChip);
        Destroy(this.gameObject);
    }
    public void RemoveClass()
    {
        Destroy(this);
    }
}
