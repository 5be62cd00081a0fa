using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextSubmit : InputField, ISubmitHandler
{
	public TextSubmit():base()
	{
	}

	/// <summary>
	/// Sends the entered text, then notifies parents through OnMessageSubmit.
	/// </summary>
	public void OnSubmit (BaseEventData e)
	{
		Messenger.Broadcast <string>("SEND_MESSAGE",text);
		
		SendMessageUpwards("OnMessageSubmit");
	}
}
