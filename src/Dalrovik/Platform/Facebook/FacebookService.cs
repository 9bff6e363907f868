/*
 * Exposes Facebook login, feed posting, app requests, Open Graph actions, friends and scores by
 * calling the native "game" library through P/Invoke. Most calls create a ServiceResponseHandle
 * and pass its GCHandle, as an IntPtr, to native code along with a static callback. They then
 * return the handle's ServiceResponse at once. When native code calls back with that IntPtr, the
 * callback looks up the handle and fulfills it with the response code and any decoded payload.
 * GetMe and GetAccessToken instead pin a Core.Tuple, let the callback write into it, free it and
 * read the result before returning. Constructing the service registers the Facebook Person type
 * with SerializedTypeBinder under the name "fb".
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using Dalrovik.Platform.Social;
using AOT;
using Newtonsoft.Json;

namespace Dalrovik.Platform.Facebook
{
    /// <summary>
    /// Wraps the native "game" library; each async call holds a response handle, passes it as an
    /// IntPtr, and a static callback turns it back and fulfills it.
    /// </summary>
    public class FacebookService : IFacebookService
    {
        /// <summary>
        /// Native flags and results cross as int rather than bool: IsLoggedIn converts its result
        /// with ToBool, and the bool arguments further down are sent through ToInt32.
        /// </summary>
        [DllImport ("game")]
        private static extern int BFFacebookIsLoggedIn();

        [DllImport ("game")]
        private static extern void BFFacebookLogin(OnResponseDelegate callback, IntPtr handle, int allowUI);

        [DllImport ("game")]
        private static extern void BFFacebookLogout();

        [DllImport ("game")]
        private static extern void BFFacebookGetAccessToken(OnGetAccessTokenDelegate  callback, IntPtr handle);

        /// <summary>
        /// name, caption and description are marshalled as UTF-16 (LPWStr) strings, each followed
        /// by a separate length argument. facebookId, link and pictureUrl use default string
        /// marshalling and get no length.
        /// </summary>
        [DllImport ("game")]
        private static extern void BFFacebookPublishToFeedWithFacebookId(OnResponseDelegate callback, IntPtr handle,
            string facebookId, [MarshalAs (UnmanagedType.LPWStr)] string name, int nameLength,
            [MarshalAs (UnmanagedType.LPWStr)] string caption, int captionLength,
            [MarshalAs (UnmanagedType.LPWStr)] string description, int descriptionLength,
            string link, string pictureUrl);
            
        /// <summary>
        /// Takes the same story fields as the overload above but no target id, plus int flags that
        /// allow UI and permission prompts.
        /// </summary>
        [DllImport ("game")]
        private static extern void BFFacebookPublishToFeed(OnResponseDelegate callback, IntPtr handle,
            [MarshalAs (UnmanagedType.LPWStr)] string name, int nameLength,
            [MarshalAs (UnmanagedType.LPWStr)] string caption, int captionLength,
            [MarshalAs (UnmanagedType.LPWStr)] string description, int descriptionLength,
            string link, string pictureUrl, int allowUi, int allowPermissionsRequest);

        [DllImport ("game")]
        private static extern void BFFacebookGetMe(OnGetMeDelegate callback, IntPtr handle);

        [DllImport ("game")]
        private static extern void BFFacebookGetFriends(OnGetFriendsDelegate callback, IntPtr handle);

        [DllImport ("game")]
        private static extern void BFFacebookShowFriendPicker(OnGetFriendsDelegate callback, IntPtr handle,
            [MarshalAs (UnmanagedType.LPWStr)] string title, int titleLength, int allowMultipleSelection);
            
        [DllImport ("game")]
        private static extern void BFFacebookSendAppRequestFiltered(OnResponseDelegate callback, IntPtr handle,
            AppRequestFilter filter, [MarshalAs (UnmanagedType.LPWStr)] string message, int messageLength,
            [MarshalAs (UnmanagedType.LPWStr)] string data, int dataLength);
        
        [DllImport ("game")]
        private static extern void BFFacebookSendAppRequestToID(OnResponseDelegate callback, IntPtr handle,
            string facebookId, [MarshalAs (UnmanagedType.LPWStr)] string message, int messageLength,
            [MarshalAs (UnmanagedType.LPWStr)] string data, int dataLength);
            
        /// <summary>
        /// A marshalled array carries no length of its own, so the id count travels as a separate
        /// argument.
        /// </summary>
        [DllImport ("game")]
        private static extern void BFFacebookSendAppRequestToListOfIDs(OnResponseDelegate callback, IntPtr handle,
            string[] facebookIds, int facebookIdsLength,
            [MarshalAs (UnmanagedType.LPWStr)] string message, int messageLength,
            [MarshalAs (UnmanagedType.LPWStr)] string data, int dataLength);
        
        /// <summary>
        /// Open Graph parameters travel as a key array and a value array, with paramCount giving
        /// their size.
        /// </summary>
        [DllImport ("game")]
        private static extern void BFFacebookExecuteOpenGraphAction(OnResponseDelegate callback, IntPtr handle,
            string path, int paramCount, string[] paramsKeys, string[] paramsValues,
            string method, string permission);

        [DllImport ("game")]
        private static extern void BFFacebookPostScore(OnResponseDelegate callback, IntPtr handle, long score);

        [DllImport ("game")]
        private static extern void BFFacebookGetScore(OnGetScoreDelegate callback, IntPtr handle);

        [DllImport ("game")]
        private static extern void BFFacebookDeleteScore(OnResponseDelegate callback, IntPtr handle);
        
        [DllImport ("game")]
        private static extern void BFFacebookShareLink(OnResponseDelegate callback, IntPtr handle, string link);


        public FacebookService()
        {
            // Any new instance makes "fb" resolvable through SerializedTypeBinder. Registering
            // again only reassigns the same entry.
            RegisterTypes();
        }

        /// <summary>
        /// Static so the type can be registered before, or without, creating a service.
        /// </summary>
        public static void RegisterTypes()
        {
            SerializedTypeBinder.RegisterType("fb", typeof (Person));
        }

        /// <summary>
        /// This is the shared completion for every call that reports only a code.
        /// MonoPInvokeCallback lets this static method be handed to native code under AOT
        /// compilation. If the IntPtr no longer maps to a handle of this type,
        /// ServiceResponseHandleFromIntPtr yields null and the response is dropped. The int is cast
        /// straight to FacebookResponseCode, so native codes must line up with the enum's values.
        /// </summary>
        [MonoPInvokeCallback (typeof (OnResponseDelegate))]
        static void OnResponseCallback(IntPtr handle, int responseCode) 
        {
            var serviceResponseHandle = ServiceResponseHandle<FacebookResponseCode>.ServiceResponseHandleFromIntPtr(handle);
            if (serviceResponseHandle != null)
                serviceResponseHandle.Fulfill((FacebookResponseCode)responseCode);
        }

        /// <summary>
        /// Writes the token into the Core.Tuple&lt;string&gt; pinned by GetAccessToken, and does so
        /// only when the code is Success. On any other code Item1 stays null, which GetAccessToken
        /// turns into a false return.
        /// </summary>
        [MonoPInvokeCallback (typeof (OnGetAccessTokenDelegate))]
        static void OnGetAccessTokenCallback(IntPtr handle, int responseCode, int accessTokenBytesLength, IntPtr accessTokenBytes)
        {
            var responseCodeType = (FacebookResponseCode) responseCode;

            GCHandle gcHandle;
            if (handle.GetGCHandle( out gcHandle ) && responseCodeType == FacebookResponseCode.Success)
            {
                var accessToken = (Core.Tuple<string>) gcHandle.Target;
                accessToken.Item1 = MarshalExtensions.IntPtrByteArrayToString( accessTokenBytes, accessTokenBytesLength );
            }
        }

        /// <summary>
        /// Fulfills the GetScore handle with the code and the score as a 64-bit value, the same
        /// width PostScore sends.
        /// </summary>
        [MonoPInvokeCallback (typeof (OnGetScoreDelegate))]
        static void OnGetScoreCallback(IntPtr handle, int responseCode, long score)
        {
            var serviceResponseHandle = ServiceResponseHandle<FacebookResponseCode, long>.ServiceResponseHandleFromIntPtr(handle);
            if (serviceResponseHandle != null)
                serviceResponseHandle.Fulfill((FacebookResponseCode) responseCode, score);
        }

        /// <summary>
        /// No response code is delivered here. A result is recognised only by a positive byte
        /// length, so an empty payload leaves Item1 null and GetMe returns null. The JSON is read
        /// using Person's JsonProperty keys "1" to "4".
        /// </summary>
        [MonoPInvokeCallback (typeof (OnGetMeDelegate))]
        static void OnGetMeCallback(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes)
        {
            GCHandle gcHandle;
            if (handle.GetGCHandle( out gcHandle ) && jsonBytesLength > 0)
            {
                var jsonString = MarshalExtensions.IntPtrByteArrayToString( jsonBytes, jsonBytesLength );
                var person = (Core.Tuple<Person>) gcHandle.Target;
                person.Item1 = JsonConvert.DeserializeObject<Person>( jsonString );
            }
        }

        /// <summary>
        /// GetFriends and ShowFriendPicker both use this callback. The payload is decoded as a JSON
        /// list and handed to Fulfill whatever the response code, so callers should check the code
        /// before relying on the list.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnGetFriendsDelegate))]
        static private void OnGetFriendsCallback( IntPtr handle, int responseCode, int jsonBytesLength, IntPtr jsonBytes )
        {
            var serviceResponseHandle = ServiceResponseHandle<FacebookResponseCode, List<Person>>.ServiceResponseHandleFromIntPtr( handle );

            if ( serviceResponseHandle != null )
            {
                var jsonString = MarshalExtensions.IntPtrByteArrayToString( jsonBytes, jsonBytesLength );
                var friends    = JsonConvert.DeserializeObject<List<Person>>( jsonString );

                serviceResponseHandle.Fulfill( (FacebookResponseCode) responseCode, friends );
            }
        }

        public bool IsLoggedIn()
        {
            return BFFacebookIsLoggedIn().ToBool();
        }

        /// <summary>
        /// Returns before login completes. OnResponseCallback later fulfills the returned
        /// ServiceResponse.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> Login(bool allowUI)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookLogin( OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, allowUI.ToInt32() );
            return serviceResponseHandle.ServiceResponse;
        }

        public void Logout()
        {
            BFFacebookLogout();
        }

        /// <summary>
        /// The tuple is pinned only while BFFacebookGetMe runs and is freed right after it. This
        /// therefore depends on native code invoking OnGetMeCallback before the call returns.
        /// </summary>
        public Person GetMe()
        {
            var person = Core.Tuple.Create( (Person) null );
            var gcHandle = GCHandle.Alloc( person );
            BFFacebookGetMe( OnGetMeCallback, (IntPtr) gcHandle );
            gcHandle.Free();

            return person.Item1;
        }

        /// <summary>
        /// Uses the same pinned-tuple pattern as GetMe. It returns false whenever the callback did
        /// not store a token, for example on a non-Success code, because Item1 then stays null.
        /// </summary>
        public bool GetAccessToken(out string accessToken)
        {
            var token = Core.Tuple.Create( (string) null );
            var gcHandle = GCHandle.Alloc( token );
            BFFacebookGetAccessToken( OnGetAccessTokenCallback, (IntPtr) gcHandle );
            gcHandle.Free();

            accessToken = token.Item1;
            return (accessToken != null);
        }

        /// <summary>
        /// Every story field is read from storyParameters, so it must not be null. NullSafeLength
        /// supplies each length argument, including for null fields.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> PublishToFeed(string facebookId, StoryParameters storyParameters)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookPublishToFeedWithFacebookId(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, facebookId,
                storyParameters.m_name, storyParameters.m_name.NullSafeLength(),
                storyParameters.m_caption, storyParameters.m_caption.NullSafeLength(),
                storyParameters.m_description, storyParameters.m_description.NullSafeLength(),
                storyParameters.m_link, storyParameters.m_pictureUrl);
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// Overload without a target id. Its two flags reach native code as ints.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> PublishToFeed(StoryParameters storyParameters, bool allowUI, bool allowPermissionRequest)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookPublishToFeed(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr,
                storyParameters.m_name, storyParameters.m_name.NullSafeLength(),
                storyParameters.m_caption, storyParameters.m_caption.NullSafeLength(),
                storyParameters.m_description, storyParameters.m_description.NullSafeLength(),
                storyParameters.m_link, storyParameters.m_pictureUrl, allowUI.ToInt32(), allowPermissionRequest.ToInt32() );
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// The filter enum is passed to native code unchanged, with message and data each followed
        /// by their lengths.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> SendAppRequest(AppRequestFilter filter, string message, string data)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookSendAppRequestFiltered(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, filter,
                message, message.NullSafeLength(),
                data, data.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<FacebookResponseCode> SendAppRequest(string facebookId, string message, string data)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookSendAppRequestToID(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, facebookId,
                message, message.NullSafeLength(), data, data.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// facebookIds must not be null, because its Length is read here to give native code the
        /// array size.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> SendAppRequest(string[] facebookIds, string message, string data)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookSendAppRequestToListOfIDs(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, facebookIds,
                facebookIds.Length, message, message.NullSafeLength(), data, data.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// ToArrays flattens the dictionary into the count, keys and values that the native call
        /// expects.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> ExecuteOpenGraphAction(string path, Dictionary<string, string> parameters, string method, string permission)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            var count = 0;
            string[] keys, values;
            parameters.ToArrays(out count, out keys, out values);
            BFFacebookExecuteOpenGraphAction(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, path, count, keys, values, method, permission);
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// Resolves to the decoded friend list through OnGetFriendsCallback.
        /// </summary>
        public ServiceResponse<FacebookResponseCode, List<Person>> GetFriends()
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode, List<Person>>();
            BFFacebookGetFriends( OnGetFriendsCallback, serviceResponseHandle.GCHandleAsIntPtr );
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// Shares OnGetFriendsCallback with GetFriends, so picked friends arrive as the same
        /// List&lt;Person&gt;. allowMultipleSelection is sent as an int.
        /// </summary>
        public ServiceResponse<FacebookResponseCode, List<Person>> ShowFriendPicker(string title, bool allowMultipleSelection)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode, List<Person>>();
            BFFacebookShowFriendPicker( OnGetFriendsCallback, serviceResponseHandle.GCHandleAsIntPtr, title, title.NullSafeLength(),
                allowMultipleSelection.ToInt32() );
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// The score is sent as a long, and OnResponseCallback reports only a code.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> PostScore(long score)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookPostScore(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, score);
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<FacebookResponseCode, long> GetScore()
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode, long>();
            BFFacebookGetScore( OnGetScoreCallback, serviceResponseHandle.GCHandleAsIntPtr );
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// Completes with a code only, through OnResponseCallback.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> DeleteScore()
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookDeleteScore(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr);
            return serviceResponseHandle.ServiceResponse;
        }
        
        /// <summary>
        /// Passes linkURL with default string marshalling and no length argument.
        /// </summary>
        public ServiceResponse<FacebookResponseCode> Share(string linkURL)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FacebookResponseCode>();
            BFFacebookShareLink(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, linkURL);
            return serviceResponseHandle.ServiceResponse;
        }

        /// <summary>
        /// These signatures must match what native code invokes. Each one puts the IntPtr handle
        /// first so the callback can find its pending request.
        /// </summary>
        private delegate void OnResponseDelegate(IntPtr handle, int responseCode);

        private delegate void OnGetAccessTokenDelegate(IntPtr handle, int responseCode, int accessTokenBytesLength, IntPtr accessTokenBytes);

        private delegate void OnGetFriendsDelegate(IntPtr handle, int responseCode, int jsonBytesLength, IntPtr jsonBytes);

        private delegate void OnGetMeDelegate(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes);

        private delegate void OnGetScoreDelegate(IntPtr handle, int responseCode, long score);
    }
}
