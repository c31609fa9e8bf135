/*
 * Holds a guid string and a name as two public fields set by the constructor.
 */
namespace Exodus.Types
{
    public class GuidData
    { 
        public string Guid;
        public string Name;
        public GuidData(string guid, string name)
        {
            Guid = guid;
            Name = name;
        }
    }
}
