/*
 * Exposes profile operations as coroutines that run their calls through a shared request worker.
 * Each public method wraps a private iterator in a MethodRoutine. The iterator yields NewRequest,
 * tags the request, writes the call through a client over the request's protocols, and yields
 * Submit. It then reads the reply with End_ and yields it in a Return. ScanProfiles builds its
 * request object from its parameters and uses a different client class from the other operations.
 */
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Platform;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Internal
{
    /// <summary>
    /// The worker is the only stored state. A new request and client are created for every
    /// operation, so concurrent calls share nothing but the worker.
    /// </summary>
    class ProfilesServiceImpl
        : ProfilesService
    {
        IRequestWorker worker;

        private ProfilesServiceImpl(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
        {
            this.worker = worker;
        }

        /// <summary>
        /// The constructor is private, so outside this class an instance is obtained only through
        /// this factory, typed as the Service base.
        /// </summary>
        internal static Service Create(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
        {
            return new ProfilesServiceImpl(worker, environ, accountProviders);
        }

        /// <summary>
        /// The routine's value is the SessionResponse read from the reply. The auth list, profile
        /// and authToken are passed through as given.
        /// </summary>
        public override IReturnRoutine<SessionResponse> Authenticate(List<AccountRefLoggedIn> auth, ProfileRef profile, string authToken)
        {
            return new MethodRoutine<SessionResponse>(doAuthenticate(auth, profile, authToken));
        }

        IEnumerator doAuthenticate(List<AccountRefLoggedIn> auth, ProfileRef profile, string authToken)
        {
            var requestReq = worker.NewRequest(ProfilesService.Id());
            // The iterator pauses here until the worker supplies a request. The request is read
            // from Return.Value only after the yield resumes.
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "Authenticate";
            // The client writes into and reads from this request's own protocols, so it must be
            // built after the request is obtained.
            var client = new ProfileServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_Authenticate(null, null, auth, profile, authToken);

            // Submit must follow Begin_ so the written call is sent. End_ waits for this yield, so
            // it reads the reply only after Submit completes.
            yield return worker.Submit(request);
            var response = client.End_Authenticate(null);
            yield return new Return<SessionResponse>(response);

        }

        /// <summary>
        /// This call takes plain account references rather than logged-in ones. Its value is the
        /// list of profiles from the reply.
        /// </summary>
        public override IReturnRoutine<List<Profile>> GetLinkedProfiles(List<AccountRef> accountRefs)
        {
            return new MethodRoutine<List<Profile>>(doGetLinkedProfiles(accountRefs));
        }

        IEnumerator doGetLinkedProfiles(List<AccountRef> accountRefs)
        {
            var requestReq = worker.NewRequest(ProfilesService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "GetLinkedProfiles";
            var client = new ProfileServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_GetLinkedProfiles(null, null, accountRefs);

            yield return worker.Submit(request);
            var response = client.End_GetLinkedProfiles(null);
            yield return new Return<List<Profile>>(response);

        }

        public override IReturnRoutine<SessionResponse> NewProfile(List<AccountRefLoggedIn> auth, NewProfileRequest request)
        {
            return new MethodRoutine<SessionResponse>(doNewProfile(auth, request));
        }

        /// <summary>
        /// The parameter is named prequest because request is used for the worker request. It goes
        /// unchanged into Begin_NewProfile.
        /// </summary>
        IEnumerator doNewProfile(List<AccountRefLoggedIn> auth, NewProfileRequest prequest)
        {
            var requestReq = worker.NewRequest(ProfilesService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "NewProfile";
            var client = new ProfileServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_NewProfile(null, null, auth, prequest);

            yield return worker.Submit(request);
            var response = client.End_NewProfile(null);
            yield return new Return<SessionResponse>(response);

        }

        public override IReturnRoutine<SessionResponse> StartProfile(List<AccountRefLoggedIn> auth, StartProfileRequest request)
        {
            return new MethodRoutine<SessionResponse>(doStartProfile(auth, request));
        }

        /// <summary>
        /// This has the same shape as doNewProfile: prequest is sent as given with auth, and the
        /// reply's SessionResponse becomes the routine's value.
        /// </summary>
        IEnumerator doStartProfile(List<AccountRefLoggedIn> auth, StartProfileRequest prequest)
        {
            var requestReq = worker.NewRequest(ProfilesService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "StartProfile";
            var client = new ProfileServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
            client.Begin_StartProfile(null, null, auth, prequest);

            yield return worker.Submit(request);
            var response = client.End_StartProfile(null);
            yield return new Return<SessionResponse>(response);

        }

        public override IReturnRoutine<ListProfilesResponse> ScanProfiles(int limit, byte[] pageCursor, ServiceObjectRef refTemplate)
        {
            return new MethodRoutine<ListProfilesResponse>(doScanProfiles(limit, pageCursor, refTemplate));
        }

        /// <summary>
        /// Unlike the other operations, this one builds its payload here from three separate
        /// arguments instead of receiving a ready request object.
        /// </summary>
        IEnumerator doScanProfiles(int limit, byte[] pageCursor, ServiceObjectRef refTemplate)
        {
            var requestReq = worker.NewRequest(ProfilesService.Id());
            yield return requestReq;
            var request = requestReq.Return.Value;

            request.Tag = "ScanProfiles";
            // This uses the Profiles.ProfileService client, not ProfileServicePublic like the
            // other methods, so its Begin_ and End_ calls come from that class.
            var client = new Profiles.ProfileService.Client(request.ReadProtocol, request.WriteProtocol);
            // The limit goes into the ListProfilesRequest constructor. The type template and page
            // cursor are set afterwards, exactly as given.
            var scanReq = new ListProfilesRequest(limit);
            scanReq.RequireRefOfType = refTemplate;
            scanReq.PageCursor = pageCursor;
            client.Begin_ScanProfiles(null, null, scanReq);

            yield return worker.Submit(request);
            var response = client.End_ScanProfiles(null);
            // The routine's value is the ListProfilesResponse read from the reply.
            yield return new Return<ListProfilesResponse>(response);
        }
    }
}
