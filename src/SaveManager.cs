/*
 * Persists the highest level reached in PlayerPrefs; Instance creates its own GameObject on first
 * use.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour {
	private static SaveManager _instance;
	public int level{
		get;
		private set;
	}

	public static SaveManager Instance{
		get{
			return _instance??(_instance = new GameObject ("SaveManager").AddComponent<SaveManager> ());
		}
	}
	

	public void LoadData(){
		Debug.Log (PlayerPrefs.GetInt ("level"));

		// A missing key reads as 0, which becomes level 1.
		level = PlayerPrefs.GetInt ("level")==0?1:PlayerPrefs.GetInt ("level");
		LevelManager.instance.level = level;
		
		Messenger.Broadcast(DataEvent.DATA_UPDATE);
	}

	public void SaveData(int _level){
		// Only raises the stored level: from 3, SaveData(2) keeps 3 and SaveData(5) stores 5.
		level = level<_level ? _level : level;
		PlayerPrefs.SetInt ("level",level );	
	}
}
