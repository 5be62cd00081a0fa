namespace VoxelBusters.Utility
{
	#region Namespaces

	using System;

	#endregion Namespaces

	/// <summary>
	/// Tokentypes for the simple JSON lexer.
	/// </summary>
	public enum eJSONToken {
		/// <summary>
		/// Opening curly bracket
		/// </summary>
		CURLY_OPEN,
		/// <summary>
		/// Closing curly bracket
		/// </summary>
		CURLY_CLOSE,
		/// <summary>
		/// Open squared bracket
		/// </summary>
		SQUARED_OPEN,
		/// <summary>
		/// Closing squared bracket
		/// </summary>
		SQUARED_CLOSE,
		/// <summary>
		/// Seperating colon
		/// </summary>
		COLON,
		/// <summary>
		/// Seperating comma
		/// </summary>
		COMMA,
		/// <summary>
		/// String
		/// </summary>
		STRING,
		/// <summary>
		/// Number
		/// </summary>
		NUMBER,
		/// <summary>
		/// No Token
		/// </summary>
		WHITE_SPACE,
		/// <summary>
		/// Boolean "true"
		/// </summary>
		TRUE,
		/// <summary>
		/// Boolean "false"
		/// </summary>
		FALSE,
		/// <summary>
		/// Null reference
		/// </summary>
		NULL,
		
		/// <summary>
		/// Input has ended
		/// </summary>
		NONE,
		
	}

}
