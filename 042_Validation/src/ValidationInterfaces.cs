/*
 * Contracts for a named signature algorithm that checks a file against a signature string, and for
 * a signature tied to one algorithm.
 */
using System.IO;

namespace Validation
{
    public interface ISignAlgorithm
    {
        bool Validate(FileInfo file, string singature);
        string Version { get; }
        string FormatInfo { get; }
        string Name { get; }
    }
    public interface ISignature
    {
        bool IsValid(FileInfo file);
        string ToString();
    }
}
