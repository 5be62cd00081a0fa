using System.Reflection;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.online
{
    /// <summary>
    /// Spell server module demo.
    /// This is an example of class that represent a custom RPG Spell serialized from/to java server.
    /// </summary>
    /// <example>
    /// // This is all you need to do
    /// DefaultSFSDataSerializer mySerializer = DefaultSFSDataSerializer.Instance;
    ///			
    /// // And then... just tell SmartFoxDataSerialier that this assembly
    /// // contains SerializableSFSType instances
    ///	DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();
    /// </example>
    public class TestSpell : SerializableSFSType
    {
        public int id;

        public TestSpell()
        { }
    }
}
