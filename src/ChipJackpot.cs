/*
 * Flies a chip or gold icon to a given transform, then broadcasts that it arrived and destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ChipJackpot : MonoBehaviour
{
	public Sprite imgChip;
	public Sprite imgGold;
	public Text chip_txt;
	public int numChip;
	// Use this for initialization
	void Start () {
		GetComponent<Image>().sprite = GameManager.instance.currency == "CHIP" ? imgChip : imgGold;
	}
	
	public Transform target {
		// Assigning a target starts a 2 s move to the target's position as read at that moment;
		// the icon does not follow the target if it moves later.
		set {
			transform.DOMove( value.position, 2.0f ).SetAutoKill(true).SetEase(Ease.InOutBack,0.5f).OnComplete(OnComplete);
		}
	}

	void OnComplete()
	{
		Messenger.Broadcast ("SEND_CHIP_JACKPOT_COMPLETE");
		Destroy (this.gameObject);
	}
}
