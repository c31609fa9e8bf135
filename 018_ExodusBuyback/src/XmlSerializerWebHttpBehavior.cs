using System;
using System.ServiceModel.Web;
using System.Xml;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml.Serialization;

namespace Exodus.Buyback
{
    /// <summary>
    /// WebHttpBehavior that reads each reply, and writes a POST body, with XmlSerializer, as the
    /// contracts' [XmlSerializerFormat] asks; Mono's web formatter ignores that attribute and would
    /// use data contracts.
    /// </summary>
    internal class XmlSerializerWebHttpBehavior : WebHttpBehavior
    {
        protected override IClientMessageFormatter GetRequestClientFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            var inner = base.GetRequestClientFormatter(operationDescription, endpoint);
            var invoke = operationDescription.Behaviors.Find<WebInvokeAttribute>();
            var parts = operationDescription.Messages[0].Body.Parts;
            if (invoke == null || parts.Count != 1 || invoke.UriTemplate.Contains("{"))
            {
                return inner;
            }

            return new XmlRequestFormatter(inner, parts[0].Type);
        }

        protected override IClientMessageFormatter GetReplyClientFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            return new XmlReplyFormatter(operationDescription.Messages[1].Body.ReturnValue.Type);
        }

        private class XmlRequestFormatter : IClientMessageFormatter
        {
            private readonly IClientMessageFormatter _inner;
            private readonly XmlSerializer _serializer;

            public XmlRequestFormatter(IClientMessageFormatter inner, Type bodyType)
            {
                _inner = inner;
                _serializer = new XmlSerializer(bodyType);
            }

            public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
            {
                // The inner formatter sets the address, method and format; only its body is replaced.
                var message = _inner.SerializeRequest(messageVersion, parameters);
                var document = new XmlDocument();
                using (var writer = document.CreateNavigator().AppendChild())
                {
                    _serializer.Serialize(writer, parameters[0]);
                }

                var replaced = Message.CreateMessage(message.Version, message.Headers.Action, new XmlNodeReader(document.DocumentElement));
                replaced.Headers.CopyHeadersFrom(message);
                replaced.Properties.CopyProperties(message.Properties);
                return replaced;
            }

            public object DeserializeReply(Message message, object[] parameters)
            {
                return _inner.DeserializeReply(message, parameters);
            }
        }

        private class XmlReplyFormatter : IClientMessageFormatter
        {
            private readonly XmlSerializer _serializer;

            public XmlReplyFormatter(Type replyType)
            {
                _serializer = new XmlSerializer(replyType);
            }

            public object DeserializeReply(Message message, object[] parameters)
            {
                if (message.IsEmpty)
                {
                    return null;
                }

                using (var reader = message.GetReaderAtBodyContents())
                {
                    return _serializer.Deserialize(reader);
                }
            }

            public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
            {
                throw new NotSupportedException();
            }
        }
    }
}
