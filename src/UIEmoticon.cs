/*
 * Serialized emoticon panel settings: position objects, button, content, emoticon list, an index
 * starting at 0 and a limit of 5. It has no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using brinenix;

public class UIEmoticon : MonoBehaviour {

	[SerializeField]
	private GameObject[] pos;
	[SerializeField]
	private int index = 0;
	[SerializeField]
	private GameObject b_emo;
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private List<GameObject> emos;

	[SerializeField]
	private int limit = 5;

 }
