using System.Reflection;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;
using brinenix;
using Sfs2X.Logging;

namespace brinenix
{
	/// <summary>
	/// Serializable container for the seat list sent with the table state.
	/// </summary>
	public class SeatInfo : SerializableSFSType
	{
		public List<Seat> seats;




		public SeatInfo ()
		{}

		/// <summary>
		/// Points the SmartFox serializer at this assembly so GetClass can create the
		/// SerializableSFSType classes defined here.
		/// </summary>
		private void Test ()
		{
			
			
			// This is all you need to do
			DefaultSFSDataSerializer mySerializer = DefaultSFSDataSerializer.Instance;
			
			// And then... just tell SmartFoxDataSerialier that this assembly
			// contains SerializableSFSType instances
			DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();
			
		}



		
	
		/// <summary>
		/// This is the names returned by the GetJavaPackageName() which we are expected to implement 
		/// to allow interoperability with the Java library.
		/// This name should point to the name of the Java bean this class is aliasing to.
		/// </summary>
		public string GetJavaPackageName() 
		{
			return string.Empty;
		}
}
}
