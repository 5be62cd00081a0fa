/*
 * Runs the in-game chat panel. The player opens it with the info button or by tapping the text
 * field, types up to 20 characters, and sends with the send button or by ending the edit. Sending
 * broadcasts SEND_MESSAGE with "name : text", and lines arriving as RECEIVE_MESSAGE are appended
 * to the log. OpenChatInfo sets chatOpen and enables input, and CloseChatInfo clears it and
 * disables input again.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;


public class ChatRoom : MonoBehaviour {


		
		
		public RectTransform menuSliderRect;
		
		
		
		public GameObject chatInfo;
		public GameObject chatMessage;
		public GameObject shop;

		public InputField textInput;
		
		
		public Button b_info;
		public Button b_sendMessage;
		public Button b_overlay;
		
		public Text chatText;
		
		public ScrollRect scrollPanel;
		
		/// <summary>
		/// True while the chat info and message panels are shown; OpenChatInfo sets it, and
		/// CloseChatInfo and an incoming message clear it.
		/// </summary>
		private bool chatOpen = false;



		private TouchScreenKeyboard keyboard;
		
		/// <summary>
		/// Set only when the text field is tapped while chat is already open; CloseChatInfo resets
		/// it.
		/// </summary>
		private bool isKeyboardOpen=false;


		
		void Start () 
		{
			UIHelper.AddTriggerButton(b_info, OpenChatInfo);
			UIHelper.AddTriggerButton(b_sendMessage, SendChatMessage);
			UIHelper.AddTriggerButton(b_overlay, CloseChatInfo);
			
			
		
			Messenger.AddListener<string> ("RECEIVE_MESSAGE", AddText);
			Messenger.AddListener<string> ("SEND_MESSAGE", OnSendMessage);


			UIHelper.AddTriggerGameObject(textInput.gameObject, TextInputClick);
			//no allow user to input message without pressing chataIcon
			textInput.enabled=false;
			

			
			textInput.characterLimit=20;
			
		
		
			// Ending an edit sends at once, so the field stays disabled until OpenChatInfo enables
			// it.
			textInput.onEndEdit.AddListener ((string value) => {
				SendChatMessage();
			});
			
		}
	
		void OnClickTextInput ()
		{
		}

		void AddText (string message)
		{
			chatText.text += message + "\n";

			// Zero is the bottom of a ScrollRect, so the newest line stays in view.
			scrollPanel.verticalNormalizedPosition = 0;
			
			if (chatOpen)
			{
				chatOpen = !chatOpen;
				chatInfo.SetActive(chatOpen);
				chatMessage.SetActive(chatOpen);
			}
		}

		private void SubmitMessage (string str)
		{
			if(!isKeyboardOpen)
			{
				return;
			}
			
			if ((keyboard != null) && keyboard.done == true)
			{
				if (textInput.text.Length <= 0)
				{
					return;
				}
				
				Messenger.Broadcast<string> ("SEND_MESSAGE", string.Empty + Player.Instance.display_name + " : " + textInput.text);
				textInput.text = string.Empty;
				CloseChatInfo ();
			}
		}
		
		void SendChatMessage()
		{
			if (textInput.text.Length <= 0)
			{
				return;
			}
			
			// With display_name "P1" and text "hi" the broadcast is "P1 : hi"; this class's own
			// SEND_MESSAGE listener then closes the panel a second time.
			Messenger.Broadcast<string> ("SEND_MESSAGE", string.Empty + Player.Instance.display_name + " : " + textInput.text);
			textInput.text = string.Empty;
			CloseChatInfo ();
		}

		void TextInputClick(){
			if(chatOpen)
			{
				isKeyboardOpen=true;
			}else
			{
				OpenChatInfo();
			}
		}
		
		void OpenChatInfo()
		{
			chatOpen = true;
			chatInfo.SetActive (chatOpen);
			chatMessage.SetActive (chatOpen);

			menuSliderRect.GetComponent<UIMenuSlider>().CloseSlider();
			shop.SetActive(false);

			scrollPanel.verticalNormalizedPosition = 0;
			textInput.enabled=true;
		}
		void CloseChatInfo()
		{
			isKeyboardOpen = false;
			
			chatInfo.SetActive(false);
			chatMessage.SetActive(false);
			chatOpen = false;
			textInput.enabled=false;
		}
		
		void OnSendMessage (string msg)
		{
			CloseChatInfo();
			
			Debug.Log ("OnSendMessage");
		}
}
