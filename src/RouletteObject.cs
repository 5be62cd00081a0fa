/*
 * Spins a ten-sector roulette with a Rigidbody2D. Spin resets the wheel and sets a starting speed.
 * FixedUpdate turns the wheel while raising speed by one each step and shows the gem under the
 * current angle. When speed reaches 0, it disables itself and broadcasts ROULETTE_STOP with the
 * gem index.
 */
using UnityEngine;

public class RouletteObject : MonoBehaviour
{


	Rigidbody2D rigid;
	public BoxCollider2D pointer;
	int diamondId;
	private float _inRotate;
	float newAngle;
	public int torqueA;
	bool isSpin;
	public float speed;
	public SpriteRenderer gemSelecter;
	float radian;
	int gemIndex;




	void Awake ()
	{

	}
	// Use this for initialization

	void Start ()
	{
		rigid = GetComponent<Rigidbody2D> ();

		Messenger.AddListener<int> ("CARD_ID", OnGetId);
		Messenger.AddListener<bool> ("GAME_START", OnGameStarted);
	}

	void OnDestroy ()
	{
		Messenger.Cleanup ();
	}
    void FixedUpdate()
    {
		// With a negative speed from Spin, such as -100, the wheel turns for 100 steps, slowing as
		// speed climbs to 0.
		rigid.MoveRotation (rigid.rotation+(speed*Time.fixedDeltaTime));
		speed++;

		if (isSpin) {
			// Sectors are 36 degrees with an 18-degree offset: a rotation of -100 gives
			// ceil((260-18)/36) = 7, and a result of 10 wraps to 0.
			gemIndex =(int) Mathf.Ceil (((360f - Mathf.Abs (inRotate)%360f)-(36/2f))/36f);
			gemIndex = gemIndex>9?0:gemIndex;
			gemSelecter.sprite = AssetManager.gamePlaySprite.GetSprite ("d"+gemIndex+".png");
		}
		if (speed >= 0) {
			this.enabled = false;
			MusicManager.Instance.Stop ();
			SoundManager.Instance.StopAllSound ();
			if (isSpin) Messenger.Broadcast<int> ("ROULETTE_STOP", gemIndex);
			isSpin = false;
		}
		if (rigid.IsSleeping () && isSpin) {
			Debug.Log (Time.time);
		}
    }

	void OnEnable(){
		isSpin = false;
	}
	void OnGameStarted (bool isStart)
	{
		if (!isStart) {
			// Ending the game snaps the wheel to the angle passed to Spin and sets speed to 0, so
			// the next physics step stops it.
			inRotate = radian;
			speed = 0;
		} else {
			gemSelecter.sprite = null;
		}
	}

	public float inRotate {
		get {
			return rigid.rotation;
		}
		set {
			rigid.isKinematic = true;
			rigid.velocity = Vector2.zero;
			rigid.isKinematic = false;
			rigid.rotation = value;
			
		}
	}
	
	public void Spin (int speedTorque,float rad)
	{
		 rigid.MoveRotation (0);
		rigid.rotation = 0;
		speed = speedTorque;
		radian = rad;
		isSpin = true;
		pointer.enabled = true;



		MusicManager.Instance.PlayTrack (1, false);
	}

	void OnGetId (int id)
	{
		diamondId = id;

	}
}
