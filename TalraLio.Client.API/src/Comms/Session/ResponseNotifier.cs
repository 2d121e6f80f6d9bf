namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Lets a caller block until the response to a registered message id arrives, is aborted, or
    /// times out.
    /// </summary>
    internal class ResponseNotifier : IResponseNotifier
    {
        private class Response
        {
            public AutoResetEvent Handle { get; set; }

            public string Message { get; set; }

            public Response()
            {
                Handle = new AutoResetEvent(false);
            }
        }

        /// <summary>
        /// Wait limit in milliseconds, 50 seconds.
        /// </summary>
        private const int DefaultTimeout = 50000;

        public int Timeout { get; set; }

        private readonly ConcurrentDictionary<long, Response> _responseMap = new();

        public ResponseNotifier()
        { 
            Timeout = DefaultTimeout;
        }

        /// <summary>
        /// Registers a message id to wait for a response to.
        /// </summary>
        /// <param name="id">The message id.</param>
        public void RegisterMessageId(long id)
        {            
            // Each id may be registered only once until ClearMessageId removes it.
            if (!_responseMap.TryAdd(id, new Response()))
            {
                throw new ArgumentException("Id could not be added", nameof(id));
            }
        }

        /// <summary>
        /// Notifies the manager that a message has been recieved.
        /// </summary>
        /// <param name="id">The message Id.</param>
        /// <param name="xml">The Xml payload.</param>
        /// <returns>True if the message was recognised within the appllication session otherwise false</returns>
        public bool NotifyMessageReceieved(long id, string xml)
        {
            var result = false;
            // A response for an unregistered id is dropped and reported as false. Another thread
            // clearing the id between the check and the lookup makes the indexer throw.
            if (_responseMap.ContainsKey(id))
            {
                _responseMap[id].Message = xml;
                _responseMap[id].Handle.Set();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// waits for the response for a given message id.
        /// </summary>
        /// <param name="id">The message id.</param>
        public ResponseResult WaitForMessage(long id, WaitHandle abort)
        {
            if (!_responseMap.ContainsKey(id))
            {
                throw new KeyNotFoundException();
            }

            // Index 0 is the response handle and 1 the abort handle; a response that was set
            // before the wait began is still seen because the event is auto-reset.
            var result = WaitHandle.WaitAny(new[] { _responseMap[id].Handle, abort }, Timeout);
            switch (result)
            {
                //Success
                case 0:
                    return new ResponseResult(WaitResult.Success, _responseMap[id].Message);

                //Aborted
                case 1:
                    return new ResponseResult(WaitResult.Aborted, string.Empty);

                //Timeout
                default:
                    return new ResponseResult(WaitResult.Timeout, string.Empty);
            }
        }

        /// <summary>
        /// Clears the wait for a response from a message Id.
        /// </summary>
        /// <param name="id">The message id.</param>
        public void ClearMessageId(long id)
        {
            Response response;
            // Callers should clear each id after waiting, or the entry and its event stay in the
            // map.
            _responseMap.TryRemove(id, out response);
        }
    }

    class ResponseResult
    {
        public WaitResult WaitResult { get; private set; }

        public string Message { get; private set; }

        public ResponseResult(WaitResult waitResult, string message)
        {
            WaitResult = waitResult;
            // A null message is stored as empty.
            Message = message ?? string.Empty;
        }
    }
}
