/*
 * Provides a singleton that is created on first access, survives scene loads and carries a level
 * number that starts at 39 unless it is changed.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	private static LevelManager _instance;
	public int level=39;

	public static LevelManager instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new GameObject( "LevelManager" ).AddComponent<LevelManager>();
				DontDestroyOnLoad(instance);
			}
			return _instance;
		}
	}

	
	
}
