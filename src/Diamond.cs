/*
 * A selectable gem button: a click is broadcast as CARD_CHOOSE unless the gem is already taken.
 * SendDiamondToPlayer flies a temporary copy of the gem image to a seat, then marks that seat with
 * this gem's id. The follow particle rides on the copy and is put back under the gem when the
 * flight ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class Diamond : MonoBehaviour {
	Button button;
	public bool  isSelect;
	public int selecterPlayerId;
	public int id;
    public ParticleSystem ptc_choose;
    public ParticleSystem ptc_follow;
	Image imgGem;
	float timeToshowGem = 0.3f;
	// Use this for initialization
	void Start () {
		// ButtonEnable and the fade routine use these cached components, so they need Start to
		// have run first.
		button = GetComponent<Button> ();
		imgGem = GetComponent<Image> ();

	}

	public void OnDiamondClick ()
	{

		if (isSelect) {
			return;
		}
		Messenger.Broadcast("CARD_CHOOSE",this);

	}

	public void ButtonEnable (bool isEnable)
	{
		button.interactable = isEnable;
	}

    public void SendDiamondToPlayer(GameObject seatPlayer,bool isShowParticle)
    {
        if (isShowParticle)
        {
            ptc_choose.Play();
            ptc_follow.gameObject.SetActive(true);
            SoundManager.Instance.Play(SoundManager.FX_CHOOSEDIAMOND);
        }

        GameObject go = new GameObject("Diamond"+id);
        go.AddComponent<Image>();
        go.GetComponent<Image>().sprite = imgGem.sprite;
		go.GetComponent<Image> ().SetNativeSize ();
        go.transform.SetParent(seatPlayer.transform.parent);
        // The copy starts at this gem's grandparent position and tweens to the seat's position
        // over one second.
        go.transform.position = this.gameObject.transform.parent.parent.position;
		go.transform.rotation = this.gameObject.transform.parent.parent.localRotation;
        go.transform.localScale = Vector3.one;
			go.transform.DOMove(seatPlayer.transform.position,1.0f,false)
            .OnComplete(() =>
                {
                    DestroyGemSender(go, seatPlayer);
                });
		go.transform.DOLocalRotate (Vector3.one, 1.0f, RotateMode.Fast);
        ptc_follow.transform.SetParent(go.transform);

    }

   

    void DestroyGemSender(GameObject go,GameObject seatPlayer)
    {
        seatPlayer.GetComponent<SeatButton>().SetDiamondOccupied(id);
        Destroy(go);
        ptc_follow.gameObject.SetActive(false);
        // It is taken off the copy in the same frame as the Destroy call, so it is not destroyed
        // along with the copy; the offset returns it to its resting spot.
        ptc_follow.transform.SetParent(this.gameObject.transform);
        ptc_follow.transform.localPosition = new Vector3(0, 0, -62f);
        ptc_follow.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

	public void ClearData ()
	{
		isSelect = false;
		selecterPlayerId = -1;
		ButtonEnable (true);
	}

	public void AnimationRemoveGem()
	{
		StartCoroutine ("waitToShowGem");
	}

	IEnumerator  waitToShowGem ()
	{
		// The start is staggered by id: gem 3 begins its 0.3 s fade-out at 0.3 s, starts fading
		// back in at 1.3 s, and is clickable again at 1.6 s.
		yield return new WaitForSeconds (id*0.1f);
		imgGem.CrossFadeAlpha (0f, timeToshowGem, false);
		yield return new WaitForSeconds (1.0f);
		imgGem.CrossFadeAlpha (1f, timeToshowGem, false);
		yield return new WaitForSeconds (timeToshowGem);
		button.interactable = true;
	}
}
