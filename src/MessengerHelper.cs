using UnityEngine;

/// <summary>
/// This is needed because there is a very annoying Unity bug that clears C# static events when a scene unloads or reloads for any reason.
/// This causes a myriad of super frustrating problems wherein static events will be magically cleared out even though static objects survive.
/// 
/// I understand the reasons why this happens. I still dislike it. A lot. Something this mechanism isn't used and you have hard-to-find bugs
/// that related to states not being where you want them.
/// 
/// As long as you're solely using this Messenger class and these kinds of helper MonoBehaviours in order to process static events you
/// should be safe.
/// </summary>
public sealed class MessengerHelper : MonoBehaviour
{
	private void Awake()
	{
		// Kept across scene loads so OnLevelWasLoaded runs after every load.
		DontDestroyOnLoad(gameObject);
	}

	public void OnLevelWasLoaded(int unused)
	{
		// Drops all Messenger listeners after each level load. Listeners from objects of the
		// previous scene then no longer receive events.
		Messenger.Cleanup();
	}
}
