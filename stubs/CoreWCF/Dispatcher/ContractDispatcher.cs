// Small working replacement of CoreWCF, which is not served here: the operations of a contract
// and of its callback contract, as the System.ServiceModel client packages describe them (same
// actions, wrapper elements and parameter names as the client uses), and their bodies.

using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using SMC = System.ServiceModel.Channels;
using SMD = System.ServiceModel.Description;

namespace CoreWCF.Dispatcher
{
    /// <summary>
    /// Builds a lookup of one contract's operations from the System.ServiceModel description, once
    /// for each contract type, and caches it under a lock: incoming operations by their Action, and
    /// callback operations by their method. OperationDispatcher reads a request's arguments from
    /// the body parts, using the default value for any part that is absent. It writes replies and
    /// callback messages with one DataContractSerializer for each part, inside the operation's
    /// wrapper element when the operation has one.
    /// </summary>
    internal sealed class ContractDispatcher
    {
        private static readonly Dictionary<Type, ContractDispatcher> _Cache = new Dictionary<Type, ContractDispatcher>();

        private readonly Dictionary<string, OperationDispatcher> _ByAction = new Dictionary<string, OperationDispatcher>(StringComparer.Ordinal);
        private readonly Dictionary<MethodInfo, OperationDispatcher> _CallbackByMethod = new Dictionary<MethodInfo, OperationDispatcher>();

        private ContractDispatcher(Type contractType)
        {
            ContractType = contractType;
            var contract = SMD.ContractDescription.GetContract(contractType);
            CallbackContractType = contract.CallbackContractType;
            foreach (var operation in contract.Operations)
            {
                var dispatcher = new OperationDispatcher(operation);
                if (operation.Messages[0].Direction == SMD.MessageDirection.Input)
                {
                    _ByAction[dispatcher.Action] = dispatcher;
                }
                else if (dispatcher.Method != null)
                {
                    _CallbackByMethod[dispatcher.Method] = dispatcher;
                }
            }
        }

        internal Type ContractType { get; }

        internal Type CallbackContractType { get; }

        internal static ContractDispatcher Get(Type contractType)
        {
            lock (_Cache)
            {
                if (!_Cache.TryGetValue(contractType, out var dispatcher))
                {
                    dispatcher = new ContractDispatcher(contractType);
                    _Cache.Add(contractType, dispatcher);
                }
                return dispatcher;
            }
        }

        internal OperationDispatcher FindOperation(string action)
        {
            return action != null && _ByAction.TryGetValue(action, out var operation) ? operation : null;
        }

        internal OperationDispatcher FindCallbackOperation(MethodInfo method)
        {
            return _CallbackByMethod.TryGetValue(method, out var operation) ? operation : null;
        }
    }

    internal sealed class OperationDispatcher
    {
        private readonly SMD.MessageDescription _Request;
        private readonly SMD.MessageDescription _Reply;

        internal OperationDispatcher(SMD.OperationDescription operation)
        {
            Method = operation.SyncMethod;
            IsOneWay = operation.IsOneWay;
            _Request = operation.Messages[0];
            _Reply = operation.Messages.Count > 1 ? operation.Messages[1] : null;
            Action = _Request.Action;
            ReplyAction = _Reply?.Action;
        }

        internal MethodInfo Method { get; }

        internal bool IsOneWay { get; }

        internal string Action { get; }

        internal string ReplyAction { get; }

        /// <summary>Reads the method's arguments from the wrapped body of a request.</summary>
        internal object[] ReadArguments(SMC.Message message)
        {
            var parameters = Method.GetParameters();
            var arguments = new object[parameters.Length];
            var parts = _Request.Body.Parts;
            for (int i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                arguments[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (message.IsEmpty)
            {
                return arguments;
            }
            using (var reader = message.GetReaderAtBodyContents())
            {
                bool wrapped = !string.IsNullOrEmpty(_Request.Body.WrapperName);
                if (wrapped)
                {
                    if (!reader.IsStartElement(_Request.Body.WrapperName, _Request.Body.WrapperNamespace ?? string.Empty))
                    {
                        throw new XmlException("Expected body element " + _Request.Body.WrapperName + ".");
                    }
                    if (reader.IsEmptyElement)
                    {
                        return arguments;
                    }
                    reader.ReadStartElement();
                }
                foreach (var part in parts)
                {
                    reader.MoveToContent();
                    if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement(part.Name, part.Namespace ?? string.Empty))
                    {
                        // Parts are always read with DataContractSerializer, unlike CoreWCF, which
                        // uses XmlSerializer for contracts marked XmlSerializerFormat.
                        var serializer = new DataContractSerializer(part.Type, part.Name, part.Namespace ?? string.Empty);
                        arguments[part.Index] = serializer.ReadObject(reader, false);
                    }
                }
            }
            return arguments;
        }

        /// <summary>The reply to a request: the empty wrapper of a void operation, related to the request.</summary>
        internal SMC.Message CreateReply(SMC.MessageVersion version, SMC.Message request)
        {
            // The reply never carries a return value or out parameters, unlike CoreWCF, which
            // serializes an operation's results into its reply.
            var values = new List<(SMD.MessagePartDescription, object)>();
            var reply = SMC.Message.CreateMessage(version, ReplyAction, new WrappedBodyWriter(_Reply.Body.WrapperName, _Reply.Body.WrapperNamespace, values));
            reply.Headers.RelatesTo = request.Headers.MessageId;
            return reply;
        }

        /// <summary>The message of a call to a callback operation, with the call's arguments.</summary>
        internal SMC.Message CreateCallback(SMC.MessageVersion version, object[] arguments)
        {
            var values = _Request.Body.Parts.Select(part => (part, arguments[part.Index])).ToList();
            return SMC.Message.CreateMessage(version, Action, new WrappedBodyWriter(_Request.Body.WrapperName, _Request.Body.WrapperNamespace, values));
        }

        private sealed class WrappedBodyWriter : SMC.BodyWriter
        {
            private readonly string _WrapperName;
            private readonly string _WrapperNamespace;
            private readonly List<(SMD.MessagePartDescription Part, object Value)> _Values;

            internal WrappedBodyWriter(string wrapperName, string wrapperNamespace, List<(SMD.MessagePartDescription, object)> values)
                : base(true)
            {
                _WrapperName = wrapperName;
                _WrapperNamespace = wrapperNamespace ?? string.Empty;
                _Values = values;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                bool wrapped = !string.IsNullOrEmpty(_WrapperName);
                if (wrapped)
                {
                    writer.WriteStartElement(_WrapperName, _WrapperNamespace);
                }
                foreach (var (part, value) in _Values)
                {
                    var serializer = new DataContractSerializer(part.Type, part.Name, part.Namespace ?? string.Empty);
                    serializer.WriteObject(writer, value);
                }
                if (wrapped)
                {
                    writer.WriteEndElement();
                }
            }
        }
    }
}
