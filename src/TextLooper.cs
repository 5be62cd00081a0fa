/*
 * Counts a Text from one amount to another with a tween and shows each frame's value in K
 * notation. When the count finishes, it optionally broadcasts a message, punches the text and
 * destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using CurrencyData;

public class TextLooper : MonoBehaviour {

	Text counterText;

	public float start;
	public float end;
	private int amount;
	float time;
	string messageBroadcast;
	CustomRange customRange;
	CustomRangePlugin customRangePlugin;

	/// <summary>
	/// Must be called before the first Update, because counterText stays null until this method
	/// sets it.
	/// </summary>
	public void Add(Text _text,int _start,int _end,float _time=1000000,string _messageBroadcast=null)
	{
		counterText = _text;
		start = _start;
		end = _end;
		time = _time;
		messageBroadcast = _messageBroadcast;
		customRange = new CustomRange (start,start);
		customRangePlugin = new CustomRangePlugin ();
		// The tween always lasts 0.5 s and moves both ends of the range together; Update displays
		// only min.
		DOTween.To (customRangePlugin,()=>customRange,x=>customRange=x,new CustomRange(end,end),0.5f).OnComplete(OnKillObj);
	}

	void Update()
	{
		counterText.text = UIHelper.SetCurrencyToK ( customRange.min );
	}

	void OnKillObj()
	{
		counterText.text = UIHelper.SetCurrencyToK (end);
		StartCoroutine ("PunchText");
	}

	IEnumerator PunchText()
	{
		// With a message set, the broadcast comes 0.5 s after the count stops and before the
		// punch; without one, the punch starts at once.
		if (messageBroadcast != null) {
			yield return new WaitForSeconds (0.5f);
			Messenger.Broadcast (messageBroadcast);
		}
		
		counterText.gameObject.transform.DOPunchScale (new Vector3 (0.2f, 0.2f, 0.2f), 1.0f, 0, 1).SetAutoKill (true);
		yield return new WaitForSeconds (1);
		Destroy (this.gameObject);
	}


	IEnumerator LerpValues(float duration)
	{
		float t = 0.0f;
		// Counting down gives -1 and counting up gives +1; equal start and end values count as up.
		int intIncrease = start-end > 0 ? -1 : 1;
		while(t <1)
		{
			t += Time.fixedDeltaTime / duration;
			start = Mathf.Lerp (start,end,t);
			counterText.text =UIHelper.SetCurrencyToK( start+intIncrease );
			// The finish branch runs one step short of the end: counting from 0 to 100, it runs
			// once (int)start reaches 99, then shows 100 and destroys the object.
			if ((int)start == (int)(end-intIncrease)) {
				counterText.text =UIHelper.SetCurrencyToK( end );
				if (messageBroadcast != null) {
					yield return new WaitForSeconds(0.5f);
					Messenger.Broadcast (messageBroadcast);
				}
				counterText.gameObject.transform.DOPunchScale (new Vector3 (0.2f, 0.2f, 0.2f), 1.0f, 0, 1).SetAutoKill (true);
				yield return new WaitForSeconds ( 1 );
				Destroy(this.gameObject);
				yield return null;
			}
			yield return null;
		}
		yield return null;
	}
}
