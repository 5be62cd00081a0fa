/*
 * Each time the object is enabled, downloads the image at imageUrl with WWW and shows it as the
 * raw image's texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ActivityDetail : MonoBehaviour {

	public string imageUrl;
	public RawImage rawImg;

	void OnEnable(){
		StartCoroutine("LoadimageData");
	}

	IEnumerator LoadimageData(){
		WWW www = new WWW(imageUrl);
		yield return www;
		rawImg.texture = www.texture;
		www.Dispose();
	}
	

}
