using System.Reflection;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.online
{
    /// <summary>
    /// RPG game spell server module demo class.
    /// This is an example of class that represent a custom RPG Spell serialized from/to java server.
    /// </summary>
    /// <example>
    /// // This is all you need to do
    /// DefaultSFSDataSerializer mySerializer = DefaultSFSDataSerializer.Instance;
    ///			
    /// // And then... just tell SmartFoxDataSerialier that this assembly
    /// // contains SerializableSFSType instances
    /// DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();
    /// </example>
    public class WaterFloodSpell : SerializableSFSType
    {
        public string id;
        public string name;
        public int hitPoints;
        public int count;

        public void cast()
        {
            UnityEngine.Debug.Log("Casting " + id);
        }

        //================================================
        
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
