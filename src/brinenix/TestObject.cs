using System;
using System.Reflection;
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using UnityEngine;
using Sfs2X.Logging;

namespace brinenix
{
	/// <summary>
	/// This is an example of very simple SerializableSFSType. 
	/// It really just defines a number of plain public fields which will be serialized
	/// and that's it. No specific methods are required, but it will be observed that this 
	/// class mirror exactly the definition for the TestObject.java definition of the Java equivalent
	/// library
	/// </summary>	
	public class TestObject : SerializableSFSType
	{
		/// <summary>
		/// Fields mirror the server-side class field by field; names and types must match for
		/// serialization.
		/// </summary>
		public int intField;	
		public string strField;	
		public bool boolField;
		public double doubleField;
		public ArrayList arrayField;
		public Hashtable dictField;
		

		public TestObject ()
		{}
		
		
		/// <summary>
		/// Just a plain boring method to compare this object against another one.
		/// </summary>
		public bool IsEqual (TestObject anotherObject)
		{
			if (intField != anotherObject.intField)
				return false;
			
			if (strField != anotherObject.strField)
				return false;
			
			if (boolField != anotherObject.boolField)
				return false;
			
			if (doubleField != anotherObject.doubleField)
				return false;
			

			return true;
		}
		
		/// <summary>
		/// With this method we are not showing anymore how to serialize a TestObject, but we
		/// will instead play with a nested class. Here we are showing how you can mix C# natives with
		/// classes that implement SerializableSFSType
		/// </summary>
		public void TestObjectNestedClass ()
		{
			
			
			// This is all you need to do
			DefaultSFSDataSerializer mySerializer = DefaultSFSDataSerializer.Instance;
			
			// And then... just tell SmartFoxDataSerialier that this assembly
			// contains SerializableSFSType instances
			DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();
			
			// You can still pass non serializable classes, such as String
			// they will be serialized as they would be by the Java Serializer (yay)
			ISFSObject data = new SFSObject();
			
			TestObject testObj = new TestObject();
			testObj.intField = 60;
			
			TestObject testObj2 = new TestObject();
			testObj2.intField = 70;
			
			data.PutClass ("obj1", testObj);
			data.PutClass ("obj2", testObj2);
			
			// === SERIALIZATION AREA ======================	
			// Now serialize the buffer and put it into a byte[]
			ByteArray byteArray = mySerializer.Object2Binary (data);
			// ============================================
			
			// === DESERIALIZATION AREA =======================
			
			// Deserializa the buffer to an object and get his nested object
			ISFSObject newDataObj = mySerializer.Binary2Object (byteArray);
			TestObject deserialTestObj  = newDataObj.GetClass ("obj1") as TestObject;
			TestObject deserialTestObj2 = newDataObj.GetClass ("obj2") as TestObject;
		   

		}
		
	
	}
}
