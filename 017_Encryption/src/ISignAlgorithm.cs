/*
 * Adds file signing to the validation algorithm contract.
 */
using System.IO;
using Validation;

namespace Encryption
{
    public interface ISignAlgorithm : Validation.ISignAlgorithm
    {
        ISignature Sign(FileInfo file);
    }

}
