/*
 * Batches service requests into one binary Thrift call and routes each reply back to its request.
 * A caller gets a Request from NewRequest, writes to its WriteProtocol, then Submits it and waits
 * on it. Flush marks the queue ready. RunLoop, run through DoRun as this routine's body,
 * serializes the queue, sends it, retries with backoff on connection trouble, and on success fills
 * each read buffer and finishes each request. While flushWait is set, a batch is being flushed or
 * sent: new requests wait and Submit refuses. A backoff limit or an unrecoverable error fails
 * every queued request.
 */
namespace Dalrovik.Guts.Beast.Internal
{
    using Dalrovik.Guts.Beast;
    using Dalrovik.Guts.Beast.Core;
    using Dalrovik.Platform.Coroutines;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Thrift;
    using Thrift.Protocol;
    using Thrift.Transport;

    internal class RequestWorker : MethodRoutine, IRequestWorker
    {
        private IEnvironment environ;
        private FlushWait flushWait;
        /// <summary>
        /// Holds the last retryable error code, which BackoffLimitReached reports; it is reset to
        /// Unknown after each success.
        /// </summary>
        private ErrorCode lastSendError;
        /// <summary>
        /// Holds the current batch's bytes, built once and reused for every retry until the batch
        /// succeeds or is cleared.
        /// </summary>
        private byte[] serializedRequests;
        private IServerConnection server;
        private List<Request> serviceRequests;
        /// <summary>
        /// Increments on each NewRequest. The queue is sorted by it before serialization, so a
        /// batch follows creation order rather than Submit order.
        /// </summary>
        private int requestSequence;

        internal RequestWorker(IEnvironment environ, IServerConnection server)
        {
            this.environ = environ;
            this.server = server;
            this.lastSendError = ErrorCode.Unknown;
            this.requestSequence = 0;
            this.serviceRequests = new List<Request>();
            base.enumerator = this.DoRun();
        }

        /// <summary>
        /// First waits out any flush already in progress. With nothing queued, it yields an already
        /// finished FlushWait so the caller resumes at once. Otherwise it sets flushWait, which
        /// DefaultPoll's predicate notices to wake RunLoop before the 0.25 s timer, and the caller
        /// resumes when the batch is answered or cancelled.
        /// </summary>
        private IEnumerator DoFlush()
        {
            while (this.flushWait != null)
            {
                yield return this.flushWait;
            }
            if (this.serviceRequests.Count == 0)
            {
                FlushWait flush = new FlushWait();
                flush.Finish();
                yield return flush;
            }
            else
            {
                this.flushWait = new FlushWait();
                yield return this.flushWait;
            }
        }

        /// <summary>
        /// Waits while a batch is in flight, so the new request lands in the next batch, then
        /// throws CancelledException if the worker ended in the meantime.
        /// </summary>
        public IEnumerator doNewRequest(string serviceName)
        {
            while (this.flushWait != null)
            {
                yield return this.flushWait;
            }
            if (base.Done)
            {
                throw new CancelledException();
            }
            ServiceRequest serviceRequest = new ServiceRequest();
            serviceRequest.ServiceName = serviceName;
            serviceRequest.Id = Guid.NewGuid().ToString();
            Request request = new Request();
            request.sequence = this.requestSequence++;
            request.serviceRequest = serviceRequest;
            // The write side buffers in memory until SerializeQueuedRequests takes its bytes. The
            // read side has no transport until FinishInflightRequest gives it the response
            // payload.
            request.writeBuffer = new DiscardableTransport();
            request.writeBuffer.Transport = new AsyncMemoryBufferTransport();
            request.WriteProtocol = new TBinaryProtocol(request.writeBuffer);
            request.readBuffer = new DiscardableTransport();
            request.ReadProtocol = new TBinaryProtocol(request.readBuffer);
            yield return new Return<IRequest>(request);
        }

        /// <summary>
        /// Only BackoffLimitReached and UnrecoverableError are handled here. CancelAllRequests
        /// picks each request's error from base.Exception, so the handler stores the caught error
        /// in exception around that call and clears it afterward.
        /// </summary>
        private IEnumerator DoRun()
        {
            ExceptionRoutine routine = new ExceptionRoutine(this.RunLoop());
            routine.Catch<BackoffLimitReached>(delegate (BackoffLimitReached e) {
                this.exception = e;
                this.CancelAllRequests();
                this.exception = null;
            });
            routine.Catch<UnrecoverableError>(delegate (UnrecoverableError e) {
                this.exception = e;
                this.CancelAllRequests();
                this.exception = null;
            });
            yield return routine;
        }

        /// <summary>
        /// Each pass either idles on DefaultPoll while the queue is empty, or sends the queued
        /// batch and waits for the response. waitGen goes back to DefaultPoll after a success and
        /// switches to ExponentialBackoff on the first failure, so between attempts the loop waits
        /// one step of whichever generator is current.
        /// </summary>
        internal IEnumerator RunLoop()
        {
            IEnumerator waitGen = this.DefaultPoll();
            int retryCount = 0;
            DateTime lastTime = DateTime.UtcNow;
            while (!base.Done)
            {
                if (this.serviceRequests.Count == 0)
                {
                    // flushWait is only set while requests are queued, so an empty queue with a
                    // pending flush breaks that rule.
                    if (this.flushWait != null)
                    {
                        throw new InvalidOperationException("should not happen");
                    }
                    waitGen.MoveNext();
                    yield return waitGen.Current;
                }
                else
                {
                    if (this.serializedRequests == null)
                    {
                        this.serializedRequests = this.SerializeQueuedRequests();
                    }
                    ServerRequest serverRequest = new ServerRequest();
                    serverRequest.Id = Guid.NewGuid().ToString();
                    serverRequest.PayloadFormat = PayloadFormat.BINARY;
                    serverRequest.Data = this.serializedRequests;
                    // Setting flushWait here also covers sends that start on the 0.25 s timer
                    // without a Flush call, and it blocks new requests until this batch resolves.
                    if (this.flushWait == null)
                    {
                        this.flushWait = new FlushWait();
                    }
                    DateTime now = DateTime.UtcNow;
                    this.environ.Logger.Debug(string.Format("Beast.RequestWorker - elapsed {0}s, sending service requests: {1}", now.Subtract(lastTime).TotalSeconds, new LazyStringGen(() => this.CreateRequestString())), new object[0]);
                    lastTime = now;
                    IServerResponse response = this.server.Send(serverRequest);
                    serverRequest = null;
                    yield return response;
                    // On success the requests are finished and the queue is emptied. One null
                    // yield passes before flushWait finishes, so DoFlush and doNewRequest waiters
                    // resume only after that step.
                    if (response.Status == ServerResponseStatus.Success)
                    {
                        this.FinishInflightRequest(response);
                        waitGen = this.DefaultPoll();
                        retryCount = 0;
                        this.lastSendError = ErrorCode.Unknown;
                        yield return null;
                        this.flushWait.Finish();
                        this.flushWait = null;
                    }
                    else
                    {
                        // retryCount is reset only by a success, so consecutive failures keep
                        // advancing the same backoff generator: waits of 200, 490, about 1200,
                        // about 2941 and about 7206 ms. On the sixth failure in a row, MoveNext
                        // throws BackoffLimitReached. flushWait stays set throughout, so new
                        // requests keep waiting.
                        if (retryCount == 0)
                        {
                            waitGen = this.ExponentialBackoff();
                            retryCount++;
                        }
                        // This can throw UnrecoverableError, or the response's own error, which
                        // ends the loop before another wait.
                        this.HandleFailedRequest(response);
                    }
                    waitGen.MoveNext();
                    yield return waitGen.Current;
                }
            }
        }

        /// <summary>
        /// The delay is 200 ms times 2.45 raised to the attempt index. Attempt 0 gives 200 ms, and
        /// attempt 2 gives 6.0025 × 200 = 1200.5 ms. Each wait is timed from environ.CurrentDt, and
        /// after five waits the throw reports lastSendError.
        /// </summary>
        private IEnumerator ExponentialBackoff()
        {
            for (int attempt = 0; attempt < 5; attempt++)
            {
                double ms = Math.Pow(2.45, attempt) * 200.0;
                this.environ.Logger.Debug("Beast.RequestWorker - connection backoff attempt {0} for {1}ms", new object[] { attempt + 1, ms });
                yield return new CustomTimeRoutine((float)(ms / 1000.0), () => this.environ.CurrentDt);
            }
            throw new BackoffLimitReached(this.lastSendError);
        }

        /// <summary>
        /// This loop never ends. Each step finishes when 0.25 s have passed or flushWait becomes
        /// set, whichever comes first.
        /// </summary>
        private IEnumerator DefaultPoll()
        {
            while (true)
            {
                yield return new AnyRoutine(new object[] {
                    new CustomTimeRoutine(0.25, () => this.environ.CurrentDt),
                    new PredicateRoutine(() => this.flushWait != null)
                });
            }
        }

        public IRoutine Flush()
        {
            return new MethodRoutine(this.DoFlush());
        }

        /// <summary>
        /// Throws at once on a killed worker; doNewRequest checks again after waiting on a flush.
        /// </summary>
        public IReturnRoutine<IRequest> NewRequest(string serviceName)
        {
            if (base.Done)
            {
                throw new InvalidOperationException("cannot make new request with a killed worker");
            }
            return new MethodRoutine<IRequest>(this.doNewRequest(serviceName));
        }

        /// <summary>
        /// Decodes the response as the result of DispatchToServices. A ServiceError from the server
        /// fails every unfinished request. Otherwise reply i goes to serviceRequests[i], which
        /// lines up because SerializeQueuedRequests sorted this list in place in the order it wrote
        /// the batch.
        /// </summary>
        private void FinishInflightRequest(IServerResponse response)
        {
            ServiceResponses responses = null;
            ServiceError err = null;
            try
            {
                TMemoryBuffer buf = new TMemoryBuffer(response.Data);
                TBinaryProtocol protocol = new TBinaryProtocol(buf);
                CoreServicePublic.Client client = new CoreServicePublic.Client(protocol, new TBinaryProtocol(new AsyncMemoryBufferTransport()));
                responses = client.End_DispatchToServices(null);
            }
            catch (ServiceError serviceError)
            {
                err = serviceError;
            }
            try
            {
                if ((err == null) && (responses.ServiceResponses_.Count != this.serviceRequests.Count))
                {
                    throw new InvalidOperationException("should not happen, mismatch in request and response lengths!");
                }
                for (int i = 0; i < this.serviceRequests.Count; i++)
                {
                    Request request = this.serviceRequests[i];
                    // Requests that are already done are skipped, and their replies are dropped.
                    if (!request.Done)
                    {
                        if (err != null)
                        {
                            request.DoThrow(err);
                        }
                        else
                        {
                            ServiceResponse serviceResponse = responses.ServiceResponses_[i];
                            if (serviceResponse.Err != null)
                            {
                                request.DoThrow(serviceResponse.Err);
                            }
                            else
                            {
                                // The payload becomes the request's read transport before
                                // Finalizer runs. An exception from Finalizer fails only that
                                // request instead of finishing it.
                                request.readBuffer.Transport = new TMemoryBuffer(serviceResponse.Payload);
                                if (request.Finalizer != null)
                                {
                                    try
                                    {
                                        request.Finalizer();
                                        request.Finish();
                                    }
                                    catch (Exception ex)
                                    {
                                        request.DoThrow(ex);
                                    }
                                }
                                else
                                {
                                    request.Finish();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // This runs even when the length check throws, so the next batch starts from an
                // empty queue and a fresh serialization.
                this.serviceRequests.Clear();
                this.serializedRequests = null;
            }
        }

        /// <summary>
        /// Derives an ErrorCode from the status and lets a ServiceError encoded in the body
        /// override the code and message. The first group of codes ends the loop through
        /// UnrecoverableError. NoConnection and Unavailable are recorded for the backoff report,
        /// and the loop retries.
        /// </summary>
        private void HandleFailedRequest(IServerResponse response)
        {
            ErrorCode code = this.ServerResponseStatusToErrorCode(response.Status);
            string message = string.Empty;
            if (response.Error != null)
            {
                // Only a NoConnection status keeps its transport error as a message; with any
                // other status, a non-null Error is rethrown unchanged.
                if (code == ErrorCode.NoConnection)
                {
                    message = response.Error.Message;
                }
                else
                {
                    throw response.Error;
                }
            }
            if ((response.Data != null) && (response.Data.Length > 0))
            {
                try
                {
                    // A body that does not decode as a ServiceError is ignored, which keeps the
                    // code and message derived from the status.
                    ServiceError error = TMemoryBuffer.DeSerialize<ServiceError>(response.Data);
                    code = this.ServiceErrorCodeToErrorCode(error.Code);
                    message = error.Message;
                }
                catch (TProtocolException)
                {
                }
            }
            switch (code)
            {
                case ErrorCode.Unknown:
                case ErrorCode.Cancelled:
                case ErrorCode.InternalError:
                case ErrorCode.InvalidOperation:
                case ErrorCode.BadRequest:
                case ErrorCode.ClientVersionBad:
                case ErrorCode.ClientNotAuthorized:
                case ErrorCode.ClientOutOfSync:
                case ErrorCode.ClientMissingTrustedAccount:
                case ErrorCode.ResourceDoesNotExist:
                    throw new UnrecoverableError(code, message);

                case ErrorCode.NoConnection:
                case ErrorCode.Unavailable:
                    this.lastSendError = code;
                    break;
            }
        }

        /// <summary>
        /// The cast means this method accepts only Request objects from this worker's NewRequest.
        /// The returned routine is the request itself, which finishes or fails when its batch is
        /// answered or cancelled.
        /// </summary>
        public IRoutine Submit(IRequest _request)
        {
            if (this.flushWait != null)
            {
                throw new InvalidOperationException("Submit with a flush pending shouldn't happen!");
            }
            Request item = (Request) _request;
            this.serviceRequests.Add(item);
            return item;
        }

        private string CreateRequestString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < this.serviceRequests.Count; i++)
            {
                builder.Append(this.serviceRequests[i].serviceRequest.ServiceName);
                if (this.serviceRequests[i].Tag != null)
                {
                    builder.Append(".");
                    builder.Append(this.serviceRequests[i].Tag);
                }
                if ((i + 1) != this.serviceRequests.Count)
                {
                    builder.Append(", ");
                }
            }
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Checks only the most recently queued request, and only while no flush is pending. A
        /// match on service name and tag is returned both as the request and as the routine to wait
        /// on; otherwise both are null.
        /// </summary>
        public IRequest Peek(string serviceName, string tag, out IRoutine wait)
        {
            if ((this.flushWait != null) || (this.serviceRequests.Count == 0))
            {
                wait = null;
                return null;
            }
            Request item = this.serviceRequests.Last<Request>();
            if ((item.ServiceName != serviceName) || (item.Tag != tag))
            {
                wait = null;
                return null;
            }
            wait = item;
            return item;
        }

        public override void Kill()
        {
            if (!base.Done)
            {
                base.Kill();
                this.CancelAllRequests();
            }
        }

        /// <summary>
        /// Chooses one error for all queued requests: CancelledException when base.Exception is
        /// null, an UnrecoverableError carrying the Reason when it is a BackoffLimitReached, and
        /// that exception itself otherwise. Afterwards the list is set to null, and any pending
        /// FlushWait is finished so the waiters in DoFlush and doNewRequest resume.
        /// </summary>
        private void CancelAllRequests()
        {
            Exception exception = base.Exception;
            if (exception == null)
            {
                exception = new CancelledException();
            }
            else if (exception is BackoffLimitReached)
            {
                exception = new UnrecoverableError((((BackoffLimitReached) (exception)).Reason));
            }
            if (this.serviceRequests != null)
            {
                foreach (Request request in this.serviceRequests)
                {
                    request.DoThrow(exception);
                }
            }
            this.serviceRequests = null;
            if (this.flushWait != null)
            {
                this.flushWait.Finish();
                this.flushWait = null;
            }
        }

        /// <summary>
        /// Each request's PreSubmit hook runs before its write buffer is read, so anything the hook
        /// writes is included. The buffered bytes become that ServiceRequest's payload, and the
        /// write transport is swapped for a NullTransport. The whole list is then written as an
        /// outgoing DispatchToServices call into a memory buffer, and those bytes are the batch.
        /// </summary>
        private byte[] SerializeQueuedRequests()
        {
            this.serviceRequests.Sort((req1, req2) => req1.sequence.CompareTo(req2.sequence));
            ServiceRequests args = new ServiceRequests {
                ClientVersion = this.environ.CurrentCoreClientVersion,
                ServiceRequests_ = new List<ServiceRequest>()
            };
            foreach (Request request in this.serviceRequests)
            {
                if (request.PreSubmit != null)
                {
                    request.PreSubmit(request);
                }
                request.serviceRequest.PayloadFormat = PayloadFormat.BINARY;
                // The cast requires the write transport set in doNewRequest to be a TMemoryBuffer.
                request.serviceRequest.Payload = ((TMemoryBuffer)request.writeBuffer.Transport).GetBuffer();
                request.writeBuffer.Transport = new NullTransport();
                args.ServiceRequests_.Add(request.serviceRequest);
            }
            AsyncMemoryBufferTransport trans = new AsyncMemoryBufferTransport();
            TBinaryProtocol protocol = new TBinaryProtocol(trans);
            CoreServicePublic.Client client = new CoreServicePublic.Client(null, protocol);
            client.Begin_DispatchToServices(null, null, args);
            return trans.GetBuffer();
        }

        /// <summary>
        /// Maps transport-level statuses. BadRequest becomes InvalidOperation, and any status not
        /// listed throws InvalidOperationException.
        /// </summary>
        private ErrorCode ServerResponseStatusToErrorCode(ServerResponseStatus code)
        {
            switch (code)
            {
                case ServerResponseStatus.Unknown:
                    return ErrorCode.Unknown;

                case ServerResponseStatus.NoConnection:
                    return ErrorCode.NoConnection;

                case ServerResponseStatus.Unavailable:
                    return ErrorCode.Unavailable;

                case ServerResponseStatus.InternalError:
                    return ErrorCode.InternalError;

                case ServerResponseStatus.BadRequest:
                    return ErrorCode.InvalidOperation;
            }
            throw new InvalidOperationException("shouldn't happen");
        }

        /// <summary>
        /// Every code this returns is in HandleFailedRequest's unrecoverable group, and unlisted
        /// codes throw here. So a ServiceError body that decodes always stops the send loop rather
        /// than leading to a retry.
        /// </summary>
        private ErrorCode ServiceErrorCodeToErrorCode(ServiceErrorCode code)
        {
            switch (code)
            {
                case ServiceErrorCode.UnknownError:
                    return ErrorCode.Unknown;

                case ServiceErrorCode.ClientOutOfDateError:
                    return ErrorCode.ClientVersionBad;

                case ServiceErrorCode.ClientOutOfSyncError:
                    return ErrorCode.ClientOutOfSync;

                case ServiceErrorCode.BadClientInputError:
                    return ErrorCode.BadRequest;

                case ServiceErrorCode.TrustedAccountError:
                    return ErrorCode.ClientMissingTrustedAccount;

                case ServiceErrorCode.NotAuthorizedError:
                    return ErrorCode.ClientNotAuthorized;

                case ServiceErrorCode.InvalidOperationError:
                    return ErrorCode.InvalidOperation;

                case ServiceErrorCode.InternalServerError:
                    return ErrorCode.InternalError;

                case ServiceErrorCode.NoSuchServiceError:
                    return ErrorCode.InvalidOperation;

                case ServiceErrorCode.ServiceRequestError:
                    return ErrorCode.InvalidOperation;

                case ServiceErrorCode.ResourceDoesNotExistError:
                    return ErrorCode.ResourceDoesNotExist;
            }
            throw new InvalidOperationException("shouldn't happen");
        }

        /// <summary>
        /// Builds the request list string when it is formatted, as string.Format does at once.
        /// </summary>
        private class LazyStringGen
        {
            private Func<string> getter;

            public LazyStringGen(Func<string> getter)
            {
                this.getter = getter;
            }

            public override string ToString()
            {
                return this.getter();
            }
        }
    }
}
