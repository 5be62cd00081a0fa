/*
 * Animates two UI elements trading places by swapping their anchored positions over one second,
 * then re-enables the target's button and turns the component off until it is enabled again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
public class SwapSeat : MonoBehaviour {


	public GameObject target;
	public GameObject myObj;
	[SerializeField] private Vector2 targetPos;
	[SerializeField] private Vector2 myObjPos;
	public RectTransform t;
	public RectTransform m;

	private float lerpTime=3;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if (target == myObj) {
			enabled = false;
			return;
		}
		t = target.gameObject.GetComponent<RectTransform>();
		m = myObj.gameObject.GetComponent<RectTransform>();
		// Both elements are moved to z 5 before they move; only the Swap coroutine sets z back to
		// 0.
		t.transform.position = new Vector3(t.transform.position.x,t.transform.position.y,5);
		m.transform.position = new Vector3 (m.transform.position.x, m.transform.position.y, 5);
		// Both start positions are captured before either tween begins, so each element heads for
		// the other's start: with target at (100, 0) and myObj at (-100, 0), the two end at (-100,
		// 0) and (100, 0).
		targetPos = t.anchoredPosition;
		myObjPos = m.anchoredPosition;
		t.DOAnchorPos(myObjPos,1.0f,false).SetAutoKill(true).OnComplete(()=>{target.GetComponent<Button>().enabled = true;});
		m.DOAnchorPos(targetPos,1.0f,false).SetAutoKill(true).OnComplete(OnSwapComplete);
	}

	void OnSwapComplete()
	{
		target.GetComponent<Button>().enabled = true;
		// target now equals myObj, so a later OnEnable stops at the first check unless target is
		// reassigned first.
		target = myObj;
		enabled = false;
	}

	IEnumerator Swap()
	{
		// Waits lerpTime (3 s), restores both buttons and z 0, then waits one more second before
		// turning the component off.
		yield return new WaitForSeconds (lerpTime);
		target.GetComponent<Button>().enabled = true;
		myObj.GetComponent<Button>().enabled = true;
		target = myObj;
		t.transform.position = new Vector3(t.transform.position.x,t.transform.position.y,0);
		m.transform.position = new Vector3 (m.transform.position.x, m.transform.position.y, 0);
		yield return new WaitForSeconds (1.0f);
		this.enabled = false;
	}
}
