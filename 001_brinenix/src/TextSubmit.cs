using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextSubmit : InputField, ISubmitHandler
{
	public TextSubmit():base()
	{
	}

	/// <summary>
	/// Sends the text from the input's text component, then notifies parents through
	/// OnMessageSubmit.
	/// </summary>
	public void OnSubmit (BaseEventData e)
	{
		Messenger.Broadcast <string>("SEND_MESSAGE",textComponent.text);
		
		SendMessageUpwards("OnMessageSubmit");
	}
}
