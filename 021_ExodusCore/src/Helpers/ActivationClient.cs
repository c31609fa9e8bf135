using System;
using System.IO;
using System.Net;
using System.Xml;
using Zalvetor.Exodus.Activation;
using Exodus.Core.Properties;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Abstention exception of the activation server indicating an error on the server side.
    /// </summary>
    public class ActivationServerResponseException : Exception
    {
        /// <summary>
        /// Gets one of the possible error codes, as reported by the remote activation server.
        /// </summary>
        public ActivationServerResponseErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// Constructs the exception to be thrown.
        /// </summary>
        /// <param name="errorCode">The error code that the activation server reported.
        /// The value of this parameter is available later-on via the ErrorCode property.
        /// It may not be equal to None, which means that the server didn't report any errors.</param>
        public ActivationServerResponseException(ActivationServerResponseErrorCode errorCode)
        {
            if (errorCode == ActivationServerResponseErrorCode.None)
            {
                throw new ArgumentOutOfRangeException("errorCode", errorCode, "The exception can " +
                    "only be constructed with an error code indicating an error.");
            }
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            get { return ErrorCode.ToString(); }
        }
    }

    internal static class ActivationClient
    {
        private class RequestDocument
        {
            private readonly XmlDocument doc = new XmlDocument();

            public RequestDocument()
            {
                var request = doc.CreateElement("request");
                doc.AppendChild(request);
            }

            public void SetParameter(string key, string value)
            {
                var param = doc.CreateElement(key);
                param.InnerText = value;
                doc.DocumentElement.AppendChild(param);
            }

            public string XmlData
            {
                get { return doc.InnerXml; }
            }
        }

        private sealed class ResponseDocument
        {
            private readonly XmlDocument doc = new XmlDocument { XmlResolver = null };

            public ResponseDocument(string responseXmlData)
            {
                doc.InnerXml = responseXmlData;
                if (doc.DocumentElement == null)
                {
                    throw new XmlException("Invalid activation response data: No document root.");
                }
            }

            private string GetParameter(string key)
            {
                var root = doc.DocumentElement;
                if (root == null) return null;

                var node = root.SelectSingleNode(key);
                if (node == null) return null;
                return node.InnerText;
            }

            public ActivationServerResponseErrorCode ErrorCode
            {
                get
                {
                    var errorCodeStr = GetParameter("error");
                    if (string.IsNullOrEmpty(errorCodeStr)) return ActivationServerResponseErrorCode.None;
                    switch (errorCodeStr)
                    {
                        case "QUOTA_EXHAUSTED": return ActivationServerResponseErrorCode.QuotaExhausted;
                        case "INVALID_LOGIN": return ActivationServerResponseErrorCode.InvalidLogin;
                        case "INVALID_COMPUTER_ID": return ActivationServerResponseErrorCode.InvalidComputerId;
                        case "INVALID_XML": return ActivationServerResponseErrorCode.InvalidXml;
                    }
                    return ActivationServerResponseErrorCode.Unknown;
                }
            }

            public ActivationCode ActivationCode
            {
                get
                {
                    var activationCodeStr = GetParameter("activation_code");
                    if (activationCodeStr == null) return null;
                    try
                    {
                        return new ActivationCode(activationCodeStr);
                    }
                    catch (ActivationCodeErrorDetectionException)
                    {
                        return null; // The activation code has invalid check digits.
                    }
                    catch (ArgumentException)
                    {
                        return null; // The activation code has been received malformed. Calling code should
                                     // see this as indication that the login or the Challenge Code are
                                     // invalid, and therefore some server-side error has happened.
                    }
                }
            }
        }

        public static ActivationCode GetActivationCode(
            ChallengeCode challengeCode, string username, string password, string comment)
        {
            var req = new RequestDocument();
            req.SetParameter("username", username);
            req.SetParameter("password", password);
            req.SetParameter("computer_id", challengeCode.ToString());
            req.SetParameter("comment", comment);

            var webReq = WebRequest.Create(Settings.Default.ActivationServerUri);
            webReq.ContentType = "application/x-www-form-urlencoded";
            webReq.Method = "POST";
            using (var reqStream = webReq.GetRequestStream())
            {
                using (TextWriter tw = new StreamWriter(reqStream))
                {
                    tw.Write("xml=");
                    tw.Write(Uri.EscapeUriString(req.XmlData));
                }
            }
            var webResp = webReq.GetResponse();
            using (var respStream = webResp.GetResponseStream())
            {
                string respXml;
                using (var tr = new StreamReader(respStream))
                {
                    respXml = tr.ReadToEnd();
                }
                try
                {
                    var respDoc = new ResponseDocument(respXml);
                    var errorCode = respDoc.ErrorCode;
                    if (errorCode != ActivationServerResponseErrorCode.None)
                    {
                        throw new ActivationServerResponseException(errorCode);
                    }
                    return respDoc.ActivationCode;
                }
                catch (XmlException)
                {
                    return null;
                }
            }
        }
    }
}
