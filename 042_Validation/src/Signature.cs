/*
 * Binds a Base64 signature string to an algorithm chosen by name and checks files against it.
 * IsValid always tries RSA first, whatever algorithm was chosen. It runs the chosen algorithm only
 * when RSA does not confirm the file. An exception from either attempt, such as bad Base64 or an
 * unreadable key, becomes false, so callers never see it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using log4net;

namespace Validation
{
    internal class Signature : ISignature
    {
        private ILog log = LogManager.GetLogger(typeof (Factory));
        private string mSingature;
        private ISignAlgorithm mAlgo;
        internal Signature(string signature, string algoType)
        {
            mSingature = signature;
            mAlgo = Factory.CreateSignAlgorithm(algoType);
            log.InfoFormat("signature: {0}, algoType: {1}", mSingature, mAlgo);
         }

        #region ISignature Members
        /// <summary>
        /// With "ECE" chosen, a file that fails or throws in the RSA check is then checked with
        /// ECDSA. With "RSA" chosen, the same RSA check can run twice.
        /// </summary>
        public bool IsValid(FileInfo file)
        {
            bool ret = false;
            ret = TryRsa(file);
            if (!ret)
                ret = UseTheAlgorithmSelectedByUserCode(file);
            return ret;
        }

        private bool UseTheAlgorithmSelectedByUserCode(FileInfo file)
        {
            bool ret = false;
            try
            {
                // A bad Base64 string or a file read error throws inside Validate, and the catch
                // below turns it into false.
                ret = mAlgo.Validate(file, mSingature);
                log.InfoFormat("ECE signature is valid");
                return ret;
            }
            catch (Exception)
            {
                log.InfoFormat("ECE signature is invalid");

                return false;
            }
        }

        private bool TryRsa(FileInfo file)
        {
            bool ret = false;
            try
            {
                // A new RSA instance is created on each call, separate from mAlgo.
                ISignAlgorithm tmp = Factory.CreateSignAlgorithm("RSA"); 
                ret = tmp.Validate(file, mSingature);
                log.InfoFormat("RSA signature is valid");
                return ret;
            }
            catch (Exception)
            {
                log.InfoFormat("RSA signature is invalid");
                return false;
            }
        }
        /// <summary>
        /// This is an explicit interface implementation, so the signature string is returned only
        /// when ToString is called through ISignature, and a Signature-typed reference gets
        /// object's default.
        /// </summary>
        string ISignature.ToString()
        {
            return mSingature;
        }

        #endregion
    }
}
