/*
 * Shows the player's rank badge and glow, picking sprites by player level; it refreshes on start,
 * on enable and on each UPDATE_RANKING event, and hides itself when logout completes.
 */
using DG.Tweening;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Footer : MonoBehaviour
{
	public Sprite[] spriteRank;
	public Sprite[] spriteLight;
	public Image imgRank ;
	public Image imgLight ;
	private int level;

	// Use this for initialization
	private void Start()
	{
		UpdateRanking ();
		Messenger.AddListener (PlayerEvent.UPDATE_RANKING, UpdateRanking);
		Messenger.AddListener (ServerEvent.LOGOUT_COMPLETE,OnLogout);
	}

	private void OnLogout()
	{
		gameObject.SetActive (false);
	}
	private void OnEnable()
	{
		UpdateRanking ();
	
	}

	private void UpdateRanking()
	{
		// Maps level to an index from 0 to 9: zero or less gives 0, above 10 gives 9, otherwise
		// level minus one, so level 1 gives 0 and level 10 gives 9.
		if (Player.Instance.level <= 0) {
			level = 0;

		} else if (Player.Instance.level > 10) {

			level = 9;
		}
		else
		{
			level = Player.Instance.level - 1;
		}
	
		
			imgRank.sprite = spriteRank [level];
			imgLight.sprite = spriteLight [level];

	
	
	}



}
