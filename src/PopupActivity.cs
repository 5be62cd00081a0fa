using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Logging;
using Sfs2X.Entities.Data;
using Sfs2X.Core;

public class PopupActivity : MonoBehaviour {

	public Button b_close;
	public GameObject acitvityObj;
	public GameObject content;
	public GameObject activityList;
	public GameObject activityDetail;

	// Use this for initialization
	void Start () {
		b_close.onClick.AddListener(ClosePopup);
		Messenger.AddListener<ISFSObject> (UserEvents.REQUEST_ACTIVITY, OnReceiveDataActivity);
		Messenger.AddListener<string>(PopupEvent.ACTIVITY_DETAIL, OpenActivityDetail);
	}

	void ClosePopup(){
		if(activityDetail.activeSelf){
			activityDetail.SetActive(false);
		}else{
			this.gameObject.SetActive (false);
			Messenger.Broadcast<bool> (UIManagerEvent.POPUP_OPEN, true);
		}
	}

	void OnEnable(){
		#if UNITY_ANDROID
		DBConnecter.instance.CallActivity ();
		#else
		DBConnecter.instance.CallActivity ();
		#endif
	}
	
	void OnDisable(){
		ClearList ();
	}

	void OnReceiveDataActivity(ISFSObject objIn){
		ClearList ();
		ISFSArray arrObj = objIn.GetSFSArray ("data");

		for (int i = 0; i < arrObj.Size (); i++) {
			ISFSObject data = arrObj.GetSFSObject(i);
			
			GameObject genObj = Instantiate (acitvityObj);
			genObj.transform.SetParent (content.transform);
			genObj.transform.localScale = Vector3.one;

			Debug.Log(data.GetUtfString("activity_name"));
			genObj.GetComponent<ButtonActivity>().detail_txt.text = data.GetUtfString("activity_name");
			genObj.GetComponent<ButtonActivity>().imgURL = data.GetUtfString("activity_img");
		}
	}	

	void ClearList(){
		for (int i = content.GetComponent<RectTransform> ().childCount - 1; i >= 0; i--) {
			Debug.Log ("in child " + i);
			Debug.Log (content.GetComponent<RectTransform> ().GetChild (i).gameObject);
			Destroy (content.GetComponent<RectTransform> ().GetChild (i).gameObject);
		}
		content.GetComponent<RectTransform>().DetachChildren();
	}

	void OpenActivityDetail(string url){
		activityDetail.GetComponent<ActivityDetail> ().imageUrl = url;
		activityDetail.SetActive (true);
	}

}
