/*
 * Plays one emotion effect. SetTarget tweens this object to the target's position over one second,
 * then triggers the play animation, plays the sound chosen by id and destroys the object five
 * seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class EmotionPlayer : MonoBehaviour
{
    /// <summary>
    /// Selects the sound from 0 to 9; any other value still animates but plays no sound.
    /// </summary>
    [SerializeField]
    private int id = 0;

    public void SetTarget (GameObject obj)
    {
	transform.DOMove (obj.transform.position,1f).OnComplete (OnPlayEmotion).SetAutoKill ();
    }

    void OnPlayEmotion ()
    {
	GetComponent<Animator> ().SetTrigger ("play");
	switch (id) {
	case 0:
	    SoundManager.Instance.Play ("fx_beer");
	    break;
	case 1:
	    SoundManager.Instance.Play ("fx_rose");
	    break;
	case 2:
	    SoundManager.Instance.Play ("fx_kiss");
	    break;
	case 3:
	    SoundManager.Instance.Play ("fx_bucket");
	    break;
	case 4:
	    SoundManager.Instance.Play ("fx_clap");
	    break;
	case 5:
	    SoundManager.Instance.Play ("fx_dog");
	    break;
	case 6:
	    SoundManager.Instance.Play ("fx_bomb");
	    break;
	case 7:
	    SoundManager.Instance.Play ("fx_hammer");
	    break;
	case 8:
	    SoundManager.Instance.Play ("fx_tissue");
	    break;
	case 9:
	    SoundManager.Instance.Play ("fx_tomato");
	    break;
	}
	Destroy (gameObject, 5);
    }
}
