using UnityEngine;

/// <summary>
/// Base class to accept popup
/// </summary>
public class PopupAccept : MonoBehaviour , IAccept
{

		//message detail.
		public string detailMessage;
		//confrim or accept show button
		public string popupMode;

		/// <summary>
		/// Accept this instance.
		/// </summary>
		public virtual void Accept ()
		{
				// The base version only logs; subclasses override Accept to do the actual
				// accepting.
				Debug.Log ("Legasy accept");
		}
}
