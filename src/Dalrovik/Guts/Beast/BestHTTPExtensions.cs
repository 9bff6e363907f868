/*
 * Sends binary requests to one fixed endpoint as HTTP POSTs through BestHTTP and exposes each
 * outcome as a routine that callers can poll. BestHttpServerConnection.Send builds a
 * BestHttpServerRequest from the environment's endpoint and logger, starts it at once, and returns
 * that same object as the IServerResponse. BestHTTP's completion callback then marks the routine
 * Completed and fills Status, Data and Error. Kill aborts a pending HTTP request and marks the
 * routine Killed, so a later callback is ignored. Stop on the connection only refuses new sends
 * and leaves requests already in flight running.
 */
using System;

using BestHTTP;
using UnityEngine;

using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Logging;
using Dalrovik.Platform.Coroutines;


namespace Dalrovik.Guts.Beast
{
    public sealed class BestHttpServerConnection : IServerConnection
    {
        private ILogger logger;
        private Uri endpoint;

        /// <summary>
        /// Set by Stop and never cleared, so a stopped connection rejects every later Send.
        /// </summary>
        private bool done;

        public BestHttpServerConnection(IEnvironment environ)
        {
            this.logger = environ.Logger;
            this.endpoint = environ.Endpoint;
        }

        public void Stop()
        {
            this.done = true;
        }

        public IServerResponse Send(IServerRequest request)
        {
            if (this.done)
            {
                throw new InvalidOperationException("cannot submit request when connection is killed");
            }

            // The request object doubles as the response, and it is already sent before the caller
            // receives it.
            BestHttpServerRequest response = new BestHttpServerRequest(request, this.endpoint, this.logger);
            response.Send();

            return response;
        }
    }

    internal class BestHttpServerRequest: BasicRoutine, IServerResponse
    {
        private IServerRequest serverRequest;
        private Uri endpoint;
        private HTTPRequest request;
        private ILogger logger;

        /// <summary>
        /// These three fields are written only in onRequestFinished and keep their defaults until
        /// the callback runs; responseData stays null when no HTTP reply arrives.
        /// </summary>
        private byte[] responseData;
        private ServerResponseStatus responseCode;
        private Exception error;

        public BestHttpServerRequest(IServerRequest serverRequest, Uri endpoint, ILogger logger)
        {
            this.serverRequest = serverRequest;
            this.endpoint = endpoint;
            this.logger = logger;
        }
        
        public byte[] Data
        {
            get
            {
                return this.responseData;
            }
        }
        
        public ServerResponseStatus Status
        {
            get
            {
                return this.responseCode;
            }
        }
        
        public Exception Error
        {
            get
            {
                return this.error;
            } 
        }

        /// <summary>
        /// Has no effect once the routine is finished; otherwise it aborts the HTTP request and
        /// drops both request references before switching the state to Killed.
        /// </summary>
        public override void Kill()
        {
            if (this.Done)
            {
                return;
            }
            
            if (this.request != null)
            {
                this.request.Abort();
                this.request = null;
            }

            this.request = null;
            this.serverRequest = null;
            
            this.state = RoutineState.Killed;
        }

        /// <summary>
        /// Stepping does no work, because progress arrives only through the BestHTTP callback.
        /// </summary>
        public override void Step()
        {
        }

        /// <summary>
        /// Must be called once, since a second call while a request is held throws; the payload
        /// must be BINARY and is posted as raw bytes with caching disabled.
        /// </summary>
        internal void Send()
        {
            if (this.request != null)
            {
                throw new InvalidOperationException("already have outstanding request");
            }

            request = new HTTPRequest(this.endpoint, HTTPMethods.Post, onRequestFinished);
            request.DisableCache = true;

            if (serverRequest.PayloadFormat != PayloadFormat.BINARY)
            {
                throw new InvalidOperationException("non binary format not supported currently");
            }

            request.RawData = serverRequest.Data;

            request.Send();

            // The caller's request is released once its bytes have been handed to the HTTP
            // request.
            this.serverRequest = null;
        }

        private void onRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            // A routine that has already been killed or completed ignores a late callback.
            if (this.Done)
            {
                return;
            }
            
            // The state is set before the response is inspected, so failures also finish the
            // routine.
            this.state = RoutineState.Completed;
            
            // A null response means no HTTP reply was received; both branches report NoConnection
            // and differ only in the Error they store.
            if (response == null)
            {
                // There was an error connecting
                if (request.Exception != null)
                {
                    logger.Debug("Beast.BestHTTPServerRequest - error connecting: {0}", request.Exception.Message);

                    // for now because the impl doesn't say
                    this.responseCode = ServerResponseStatus.NoConnection;
                    this.error = request.Exception;
                }
                else
                {
                    logger.Debug("Beast.BestHTTPServerRequest - unknown error connecting");
                    this.responseCode = ServerResponseStatus.NoConnection;
                    this.error = new UnrecoverableError(ErrorCode.Unknown, "unknown error connecting to the server");
                }

                request = null;
                return;
            }
            
            // The body is kept for every status code, so error responses can also be read through
            // Data.
            this.responseData = response.Data;

            // Only 200, 400 and 503 map to their own statuses; any other code, for example 404 or
            // 500, becomes InternalError.
            switch(response.StatusCode)
            {
            case 200:
                this.responseCode = ServerResponseStatus.Success;
                break;
            case 400:
                this.responseCode = ServerResponseStatus.BadRequest;
                break;
            case 503:
                this.responseCode = ServerResponseStatus.Unavailable;
                break;
            default:
                this.responseCode = ServerResponseStatus.InternalError;
                break;
            }
            

            logger.Debug("Beast.BestHTTPServerRequest - {0} response, data length: {1}", response.StatusCode, response.Data.Length);
            request = null;
        }
    }
}
