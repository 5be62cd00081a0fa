using UnityEngine;

/// <summary>
/// Background music of the table: track 0 while the diamonds are chosen, track 1 while the wheel
/// spins. Created on first use in the scene that needs it. The volume is kept in PlayerPrefs.
/// </summary>
public class MusicManager : MonoBehaviour
{
	const string VOLUME_KEY = "music_volume";

	public string[] tracks = { "music_choose_diamond", "music_roulette" };

	static MusicManager mInstance;
	AudioSource source;
	int playing = -1;

	public static MusicManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameObject ("MusicManager").AddComponent<MusicManager> ();
			}
			return mInstance;
		}
	}

	AudioSource Source {
		get {
			if (source == null) {
				source = gameObject.AddComponent<AudioSource> ();
			}
			return source;
		}
	}

	/// <summary>
	/// A track that is already playing goes on (the timer asks for track 0 every second).
	/// </summary>
	public void PlayTrack (int index, bool loop)
	{
		if (playing == index && Source.isPlaying) {
			return;
		}
		playing = index;
		Source.volume = PlayerPrefs.GetFloat (VOLUME_KEY, 1f);
		Source.clip = Resources.Load<AudioClip> ("Sounds/" + tracks [index]);
		Source.loop = loop;
		Source.Play ();
	}

	public void Stop ()
	{
		playing = -1;
		Source.Stop ();
	}

	public void SaveVolumePreference (float volume)
	{
		Source.volume = volume;
		PlayerPrefs.SetFloat (VOLUME_KEY, volume);
		PlayerPrefs.Save ();
	}
}
