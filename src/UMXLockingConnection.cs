/*
 * Holds a JSON-over-HTTP channel to one device and a session lock on it, and records progress in a
 * UMXLockState. Open builds a WebHttpBinding channel factory, adds JsonRequestWebHttpBehavior so
 * non-GET requests go out as JSON, and wraps the channel in ProtocolExceptionProxy so HTTP error
 * replies surface as ProtocolException. TryLock or StealLock use the client that Open created,
 * store the returned LockUID and move the state to Locked, which is the only state CheckConnection
 * accepts. HandleException maps an unreachable device to DeviceNotFoundException and the Broken
 * state; Close keeps Broken, and Open sets Unlocked again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient
{
    /// <summary>
    /// The channel to one terminal and the session lock taken on it. Every operation class shares
    /// one instance and passes Lock with each call.
    /// </summary>
    internal class UMXLockingConnection
    {
        #region members

        private string _ipAddress;
        /// <summary>
        /// Created by Open and released by Close.
        /// </summary>
        private WebChannelFactory<IUMXClient> _channelFactory = null;
        /// <summary>
        /// The proxy returned by ProtocolExceptionProxy, not the raw channel. It is null before
        /// Open and after Close.
        /// </summary>
        private IUMXClient _client = null;
        /// <summary>
        /// Set from a successful TakeLock and cleared by Unlock and Close.
        /// </summary>
        private string _lock = null;
        /// <summary>
        /// TakeLock sets Locking before its request, then Locked or LockHeldByAnother.
        /// HandleException sets Broken.
        /// </summary>
        private UMXLockState _state = UMXLockState.Unlocked;

        #endregion

        #region construction

        /// <summary>
        /// The address may carry a port, as in "10.0.0.5:8080".
        /// </summary>
        public UMXLockingConnection(string ipAddress)
        {
            _ipAddress = ipAddress;
        }

        #endregion

        #region properties

        public IUMXClient Client
        {
            get { return _client; }
        }

        public string Lock
        {
            get { return _lock; }
        }

        public UMXLockState State
        {
            get { return _state; }
        }

        #endregion

        #region connection

        /// <summary>
        /// Creates the channel; a timeout above 0 is in milliseconds, otherwise the binding's
        /// defaults apply.
        /// </summary>
        public void Open(int timeout)
        {
            // Closing first lets Open be called again on a live connection; the old factory is
            // released and the old lock value is dropped.
            Close();

            WebHttpBinding binding = new WebHttpBinding();
            // Raised from the binding defaults (65536 bytes for received messages) so that large
            // replies are not rejected for their size.
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            // For example, Open(5000) gives five-second open, send and receive timeouts, while
            // Open(0) or a negative value keeps the binding's defaults.
            if (timeout > 0)
            {
                binding.OpenTimeout = TimeSpan.FromMilliseconds(timeout);
                binding.SendTimeout = TimeSpan.FromMilliseconds(timeout);
                binding.ReceiveTimeout = TimeSpan.FromMilliseconds(timeout);
            }

            _channelFactory = new WebChannelFactory<IUMXClient>(binding, new Uri("http://" + _ipAddress));
            // Added before CreateChannel, because the factory's endpoint description can no longer
            // change once the factory has opened.
            _channelFactory.Endpoint.Behaviors.Add(new JsonRequestWebHttpBehavior());

            // Every call on Client passes through ProtocolExceptionProxy.Invoke before reaching
            // the channel.
            _client = (IUMXClient)new ProtocolExceptionProxy(_channelFactory.CreateChannel()).GetTransparentProxy();
            _state = UMXLockState.Unlocked;
        }

        public void Close()
        {
            if (_channelFactory != null)
            {
                try
                {
                    // Closing a faulted factory throws, so Abort releases it without raising
                    // further.
                    _channelFactory.Close();
                }
                catch (Exception)
                {
                    _channelFactory.Abort();
                }
                _channelFactory = null;
            }
            _client = null;
            // The lock is only forgotten locally; no unlock request is sent to the device.
            _lock = null;
            // Broken is kept so callers can still see that the device was lost after closing.
            if (_state != UMXLockState.Broken) _state = UMXLockState.Unlocked;
        }

        #endregion

        #region lock

        /// <summary>
        /// Takes the lock only when it is free; a lock held by another client leaves State at
        /// LockHeldByAnother without throwing.
        /// </summary>
        public void TryLock()
        {
            TakeLock(false);
        }

        /// <summary>
        /// Takes the lock even when another client holds it.
        /// </summary>
        public void StealLock()
        {
            TakeLock(true);
        }

        private void TakeLock(bool steal)
        {
            // While the request is in flight, State reads Locking and CheckConnection fails.
            _state = UMXLockState.Locking;
            try
            {
                LockResponse lockResponse = steal ? _client.StealLock() : _client.TryLock();
                // This value is passed with every later operation through the Lock property.
                _lock = lockResponse.LockUID;
                _state = UMXLockState.Locked;
            }
            catch (ProtocolException e)
            {
                // 409 Conflict: the terminal is locked by another session.
                if (e.Message.Contains("409"))
                {
                    // The lock is left as it was and State reports the refusal instead of an
                    // exception. The test relies on the WebException message, such as "(409)
                    // Conflict", that ProtocolExceptionProxy puts into the ProtocolException.
                    _state = UMXLockState.LockHeldByAnother;
                    return;
                }
                // Other HTTP error codes carry a response, so HandleException rethrows them rather
                // than marking the device lost.
                HandleException(e);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void Unlock()
        {
            try
            {
                // If the request fails, _lock and _state stay unchanged and the exception goes to
                // HandleException.
                _client.Unlock(_lock);
                _lock = null;
                _state = UMXLockState.Unlocked;
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// Throws unless the session lock is held.
        /// </summary>
        public void CheckConnection()
        {
            // Locking, LockHeldByAnother, Unlocked and Broken all fail this check.
            if (_state != UMXLockState.Locked)
            {
                throw new InvalidOperationException("Not connected to the device at " + _ipAddress + ".");
            }
        }

        /// <summary>
        /// An unreachable device breaks the connection and becomes DeviceNotFoundException; any
        /// other exception is thrown again.
        /// </summary>
        public void HandleException(Exception ex)
        {
            // A WebException or TimeoutException is examined itself; anything else is examined one
            // level down, for example a wrapper whose InnerException is the WebException.
            Exception inner = ex is WebException || ex is TimeoutException ? ex : ex.InnerException;
            WebException webException = inner as WebException;
            // A null Response means no HTTP reply arrived at all. An error reply such as 500 has a
            // response, so it is rethrown and the state stays as it was.
            if (inner is TimeoutException || (webException != null && webException.Response == null
                && (webException.Status == WebExceptionStatus.ConnectFailure || webException.Status == WebExceptionStatus.Timeout
                    || webException.Status == WebExceptionStatus.NameResolutionFailure)))
            {
                _state = UMXLockState.Broken;
                // Only the address is passed to the new exception.
                throw new DeviceNotFoundException(_ipAddress);
            }
            // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, and it also
            // means this method never returns normally.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
        }

        #endregion

        #region WCF plumbing

        /// <summary>
        /// Rethrows an HTTP error reply other than 404 as ProtocolException with the status in its
        /// message, which is what the operations catch.
        /// </summary>
        private class ProtocolExceptionProxy : RealProxy
        {
            /// <summary>
            /// The real WCF channel that calls are forwarded to by reflection.
            /// </summary>
            private IUMXClient _channel;

            public ProtocolExceptionProxy(IUMXClient channel)
                : base(typeof(IUMXClient))
            {
                _channel = channel;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                try
                {
                    // Reflection wraps any exception from the channel in
                    // TargetInvocationException, which the catch below unwraps.
                    object result = call.MethodBase.Invoke(_channel, call.Args);
                    // No out or ref arguments are copied back, only the return value.
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    Exception error = e.InnerException;
                    WebException webException = error as WebException;
                    // Every ProtocolError, whatever its HTTP status, is converted here. Connection
                    // failures and timeouts pass through unchanged for HandleException to
                    // recognise.
                    if (webException != null && webException.Status == WebExceptionStatus.ProtocolError)
                    {
                        // The WebException is kept as InnerException, so HandleException finds it
                        // there and, since it has a Response, rethrows.
                        error = new ProtocolException(webException.Message, webException);
                    }
                    // A ReturnMessage holding an exception makes the transparent proxy throw that
                    // exception itself to the caller, without TargetInvocationException.
                    return new ReturnMessage(error, call);
                }
            }
        }

        /// <summary>
        /// Sends non-GET operations as JSON: every template variable bound by name, and the one
        /// parameter without a template slot as the JSON body.
        /// </summary>
        private class JsonRequestWebHttpBehavior : WebHttpBehavior
        {
            protected override IClientMessageFormatter GetRequestClientFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
            {
                WebGetAttribute webGet = operationDescription.Behaviors.Find<WebGetAttribute>();
                WebInvokeAttribute webInvoke = operationDescription.Behaviors.Find<WebInvokeAttribute>();
                // Operations marked WebGet, or with no WebInvoke, or with WebInvoke method GET,
                // keep the standard formatter.
                if (webGet != null || webInvoke == null || webInvoke.Method == "GET")
                {
                    return base.GetRequestClientFormatter(operationDescription, endpoint);
                }
                // The endpoint address is the base that the URI template is bound against.
                return new JsonRequestFormatter(operationDescription, endpoint.Address.Uri, webInvoke);
            }
        }

        private class JsonRequestFormatter : IClientMessageFormatter
        {
            private OperationDescription _operation;
            private Uri _baseAddress;
            private UriTemplate _template;
            private string _method;

            public JsonRequestFormatter(OperationDescription operation, Uri baseAddress, WebInvokeAttribute webInvoke)
            {
                _operation = operation;
                _baseAddress = baseAddress;
                _template = new UriTemplate(webInvoke.UriTemplate);
                _method = webInvoke.Method;
            }

            public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
            {
                // Parameter names are matched to template variables without regard to case, for
                // path and query variables alike.
                HashSet<string> variables = new HashSet<string>(_template.PathSegmentVariableNames, StringComparer.OrdinalIgnoreCase);
                variables.UnionWith(_template.QueryValueVariableNames);

                Dictionary<string, string> bound = new Dictionary<string, string>();
                object body = null;
                Type bodyType = null;
                // Parts are visited in parameter order. Each one that is not a template variable
                // becomes the body, so if several are left over, the last one is sent.
                foreach (MessagePartDescription part in _operation.Messages[0].Body.Parts)
                {
                    object value = parameters[part.Index];
                    if (variables.Contains(part.Name))
                    {
                        // Bools are written in lower case because Convert.ToString gives "True".
                        // Other values use the invariant culture, so 1.5 stays "1.5", and a null
                        // value becomes "".
                        bound[part.Name] = value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        body = value;
                        bodyType = part.Type;
                    }
                }

                Message message = Message.CreateMessage(messageVersion, (string)null, new JsonBodyWriter(body, bodyType));
                message.Headers.To = _template.BindByName(_baseAddress, bound);
                // Marks the body as JSON so the web message encoder writes it as JSON rather than
                // XML.
                message.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));

                HttpRequestMessageProperty request = new HttpRequestMessageProperty();
                // The HTTP verb comes from the operation's WebInvoke attribute.
                request.Method = _method;
                message.Properties.Add(HttpRequestMessageProperty.Name, request);
                return message;
            }

            public object DeserializeReply(Message message, object[] parameters)
            {
                // Only the request formatter is replaced, so replies are read by the standard
                // WebHttpBehavior formatter and this method is not called.
                throw new NotSupportedException("Replies are read by the reply formatter.");
            }
        }

        private class JsonBodyWriter : BodyWriter
        {
            private object _body;
            private Type _bodyType;

            public JsonBodyWriter(object body, Type bodyType)
                : base(true)
            {
                _body = body;
                _bodyType = bodyType;
            }

            /// <summary>
            /// The body's declared parameter type drives DataContractJsonSerializer, so DataMember
            /// names set the JSON keys.
            /// </summary>
            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                // An operation without a body parameter sends an empty body, which still carries
                // the Content-Length that POST and PUT need.
                if (_bodyType != null) new DataContractJsonSerializer(_bodyType).WriteObject(writer, _body);
            }
        }

        #endregion
    }
}
