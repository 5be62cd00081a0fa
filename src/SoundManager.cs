/*
 * Plays named sound effects as one-shots on one AudioSource that is added on first need, at the
 * volume saved under its own PlayerPrefs key. The singleton is created on first access and is kept
 * across scene loads.
 */
using UnityEngine;

/// <summary>
/// Sound effects by name, loaded from Resources/Sounds. The volume is kept in PlayerPrefs.
/// Created on first use.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public const string FX_PRESS = "fx_press";
	public const string FX_BELL = "fx_bell";
	public const string FX_LOSE = "fx_lose";
	public const string FX_WIN = "fx_win";
	public const string FX_COINDROP = "fx_coin_drop";
	public const string FX_FIREWORK = "fx_firework";
	public const string FX_CHOOSEDIAMOND = "fx_choose_diamond";

	const string VOLUME_KEY = "sound_volume";

	static SoundManager mInstance;
	AudioSource source;

	public static SoundManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameObject ("SoundManager").AddComponent<SoundManager> ();
				// Kept across scene loads, so every scene shares this one source and its stop.
				DontDestroyOnLoad (mInstance);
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

	public void Play (string soundName)
	{
		// The volume is read again on each call, so a saved change applies from the next effect
		// on.
		Source.PlayOneShot (Resources.Load<AudioClip> ("Sounds/" + soundName), GetVolumePreference ());
	}

	public void StopAllSound ()
	{
		Source.Stop ();
	}

	public float GetVolumePreference ()
	{
		return PlayerPrefs.GetFloat (VOLUME_KEY, 1f);
	}

	public void SaveVolumePreference (float volume)
	{
		PlayerPrefs.SetFloat (VOLUME_KEY, volume);
		PlayerPrefs.Save ();
	}
}
