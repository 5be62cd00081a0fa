using UnityEngine;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	#region Native Feature Enumerators

		/// <summary>
		/// Values are pinned explicitly, so native callbacks can pass the raw integer; renumbering
		/// breaks that mapping.
		/// </summary>
		public enum eWebviewControlType {
			NO_CONTROLS   = 0,
			CLOSE_BUTTON  = 1,
			TOOLBAR  	  = 2
		}

		public enum eShareResult{
			CLOSED = 0	// The user canceled the composer.
										// For debug reasons, also use this code to signify an unknown result.
		}

		public enum eTwitterComposerResult{
			CANCELLED = 0,	// The user canceled the composer.
			/// <summary>
			/// Takes the value one, following CANCELLED; callers comparing integers depend on this
			/// order.
			/// </summary>
			DONE			// For debug reasons, also use this code to sinify an unknown result.
		}


		public enum eSocialActionType{
			UPDATE_STATUS = 0,	// Posting status update
			UPDATE_STORY,		// Not supported facebook 03.09 but in the plan. Title is missing. iOS 6 not supported also.
			UPLOAD_IMAGE,		// Upload image to photostream
			GET_CONTACTS,		// To know who to share with
			GET_FEED			// To get the twitter feed from within the game.
		}

		/// <summary>
		/// UNDEFINED is zero, so an uninitialised field or failed parse lands on it rather than a
		/// real target.
		/// </summary>
		public enum eShareOptions{
			UNDEFINED  = 0,
			MESSAGE,
			MAIL,
			FB,
			TWITTER,
			WHATSAPP
		}

		public enum eToastMessageLength{
			//! Short alert message length.
			SHORT,
			
			//! Long alert message length.
			LONG,
		}

		#endregion
}


namespace VoxelBusters.NativePlugins.Internal
{
    using VoxelBusters.Utility;
	
	#region Native Feature Enumerators

		/// <summary>
		/// ALL comes after the single services; inserting entries before it shifts its value.
		/// </summary>
		public enum eSocialServiceType{
			TWITTER   = 0,		// Use Twitter
			FB,					// Use Facebook
			ALL,				// Use all
		}
		#endregion
}
