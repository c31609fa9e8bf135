/*
 * Contract for XML root objects that record the path of their schema file.
 */
namespace Utilities.DorveTo.Declarations
{
    public interface IUtilitiesXMLRootElement
    {
        string SchemaFilePath { get; set; }
    }
}
