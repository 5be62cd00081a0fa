/*
 * Keeps the table's gems in a list whose positions serve as gem ids. It pairs a gem with a seat on
 * selection, and frees gems on reset or when a RETURN_DIAMOND id is broadcast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DiaMondmanager : MonoBehaviour {


	public List<Diamond> diamonds = new List<Diamond>();
	// Use this for initialization

	void Awake () {

		Messenger.AddListener<int> ("RETURN_DIAMOND", OnReturnDiamond);
	}
	
	void OnDestroy ()
	{
		Messenger.Cleanup ();
	}

	public void RequestCards (GameObject[] cardPack)
	{
		int i;
		for (i = 0; i < cardPack.Length; i++) {
			// Appends to the existing list. GetDiamondById and both ClearData overloads index this
			// list by id, so each gem's id must equal its position.
			diamonds.Add(cardPack[i].GetComponent<Diamond>());
		}
	}

	/// <summary>
	/// Returns false when the seat already holds a gem or the gem is taken; on success the gem and
	/// the seat record each other.
	/// </summary>
	public bool DiamondSelect (Diamond diamond, brinenix.Seat s)
	{
		if (s.chooseDiamondId >= 0) {
			return false;
		}
		if (diamond.isSelect) {
			return false;
		}

		diamond.ButtonEnable (false);
		diamond.isSelect = true;
		diamond.selecterPlayerId = s.playerId;
		s.chooseDiamondId = diamond.id;
		return true;
	}

	public Diamond GetDiamondById (int id)
	{
		return diamonds [id];
	}

	public void ClearData ()
	{
		int i;
		for (i = 0; i < diamonds.Count; i++) {

			diamonds[i].ClearData();
		}
	}

	public void ClearData(brinenix.Seat s){
		// Needs a seat that holds a gem, because a chooseDiamondId of -1 is not a valid index
		// here.
		diamonds[s.chooseDiamondId].ClearData ();
		s.chooseDiamondId = -1;
	}

	void OnReturnDiamond (int diamondId)
	{
		diamonds[diamondId].ClearData();
	}

    public void AnimationDiamondRemove()
    {
        foreach (Diamond go in diamonds)
        {
            go.AnimationRemoveGem();
        }
        // The bell sounds 1.5 seconds after the gem fades begin.
        StartCoroutine("AlertBell");
    }

    IEnumerator AlertBell()
    {
        yield return new WaitForSeconds(1.5f);
        SoundManager.Instance.Play(SoundManager.FX_BELL);
    }



}
