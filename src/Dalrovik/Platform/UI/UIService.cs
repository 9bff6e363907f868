/*
 * Bridges dialog, mail, text prompt, web view and rating URL requests to native functions exported
 * by the "game" library. Each response-based method creates a ServiceResponseHandle and passes its
 * pointer to the native call along with a static callback. It then returns the handle's
 * ServiceResponse at once, before the user answers. When native code later invokes the callback
 * with that pointer, the callback resolves the handle and fulfills it with the response code and
 * any extra result. GetAppRatingURL instead pins a Tuple, lets its callback write the URL into it,
 * and returns the string directly.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using AOT;

namespace Dalrovik.Platform.UI
{
    /// <summary>
    /// Keeps no instance fields; each request carries its own handle, so separate requests share no
    /// state.
    /// </summary>
    public class UIService : IUIService
    {
        #region Static Business

        /// <summary>
        /// Signatures native code calls back through; in each, the first argument is the pointer
        /// passed in with the request, which identifies the pending response.
        /// </summary>
        private delegate void OnUIResponseDelegate(IntPtr handle, int responseCode);
        private delegate void OnComposeMailDelegate(IntPtr handle, int responseCode, int composeMailResult);
        /// <summary>
        /// Text comes back as a byte pointer plus byte count rather than a managed string, and is
        /// converted in OnTextInputCallback.
        /// </summary>
        private delegate void OnTextInputDelegate(IntPtr handle, int responseCode, int inputStringBytesLength, IntPtr inputStringBytes);
        /// <summary>
        /// Unlike the others, the URL arrives already marshaled as a managed string.
        /// </summary>
        private delegate void OnGetAppRatingURLDelegate(IntPtr handle, string urlString);
        private delegate void OnDialogButtonSelectedDelegate(IntPtr handle, int responseCode, int buttonIndex);

        /// <summary>
        /// MonoPInvokeCallback lets AOT-compiled builds hand this static method to native code as a
        /// function pointer; the other callbacks carry it for the same reason. The int code is cast
        /// straight to UIResponseCode, so an undefined value passes through unchanged.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(OnUIResponseDelegate))]
        private static void OnUIResponseCallback(IntPtr handle, int responseCode)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = ServiceResponseHandle<UIResponseCode>.ServiceResponseHandleFromIntPtr(handle);
            // When the pointer does not resolve to a handle, nothing is fulfilled and the callback
            // returns quietly.
            if (serviceResponseHandle != null)
            {
                serviceResponseHandle.Fulfill((UIResponseCode)responseCode);
            }
        }

        [AOT.MonoPInvokeCallback(typeof(OnComposeMailDelegate))]
        private static void OnComposeMailCallback(IntPtr handle, int responseCode, int composeMailResult)
        {
            ServiceResponseHandle<UIResponseCode, MailComposeResult> serviceResponseHandle = ServiceResponseHandle<UIResponseCode, MailComposeResult>.ServiceResponseHandleFromIntPtr(handle);
            if (serviceResponseHandle != null)
            {
                // Both ints are cast directly to their enums, keeping the mail outcome separate
                // from the general response code.
                serviceResponseHandle.Fulfill((UIResponseCode)responseCode, (MailComposeResult)composeMailResult);
            }
        }

        [AOT.MonoPInvokeCallback(typeof(OnTextInputDelegate))]
        private static void OnTextInputCallback(IntPtr handle, int responseCode, int inputStringBytesLength, IntPtr inputStringBytes)
        {
            ServiceResponseHandle<UIResponseCode, string> serviceResponseHandle = ServiceResponseHandle<UIResponseCode, string>.ServiceResponseHandleFromIntPtr(handle);
            if (serviceResponseHandle != null)
            {
                // The byte count from the native side is passed along so the conversion knows how
                // much of the buffer to read.
                string inputString = MarshalExtensions.IntPtrByteArrayToString(inputStringBytes, inputStringBytesLength);
                serviceResponseHandle.Fulfill((UIResponseCode)responseCode, inputString);
            }
        }

        [AOT.MonoPInvokeCallback(typeof(OnGetAppRatingURLDelegate))]
        private static void OnGetAppRatingURLCallback(IntPtr handle, string urlString)
        {
            System.Runtime.InteropServices.GCHandle tupleHandle;
            // The handle is the one allocated in GetAppRatingURL; writing Item1 is how the URL
            // gets back, since there is no response object here to fulfill.
            if (handle.GetGCHandle(out tupleHandle))
            {
                Dalrovik.Platform.Core.Tuple<string> urlTuple = (Dalrovik.Platform.Core.Tuple<string>)tupleHandle.Target;
                urlTuple.Item1 = urlString;
            }
        }

        [AOT.MonoPInvokeCallback(typeof(OnDialogButtonSelectedDelegate))]
        private static void OnDialogButtonSelectedCallback(IntPtr handle, int responseCode, int buttonIndex)
        {
            ServiceResponseHandle<UIResponseCode, int> serviceResponseHandle = ServiceResponseHandle<UIResponseCode, int>.ServiceResponseHandleFromIntPtr(handle);
            if (serviceResponseHandle != null)
            {
                // buttonIndex is passed on unchanged as the second result, so callers map it back
                // to the labels they supplied.
                serviceResponseHandle.Fulfill((UIResponseCode)responseCode, buttonIndex);
            }
        }

        /// <summary>
        /// Every string argument is marshaled as a UTF-16 pointer (LPWStr) followed by its length,
        /// so the native side gets the character count explicitly.
        /// </summary>
        [DllImport("game", EntryPoint = "BFPlatformUIShowRatingsDialog")]
        private static extern void BFPlatformUIShowRatingsDialog(OnUIResponseDelegate callback, IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string title, int titleLength, [MarshalAs(UnmanagedType.LPWStr)] string message, int messageLength, [MarshalAs(UnmanagedType.LPWStr)] string yesText, int yesLength, [MarshalAs(UnmanagedType.LPWStr)] string noText, int noLength);

        /// <summary>
        /// Recipient lists go as string arrays with their element counts, the attachment as raw
        /// bytes with its length, and isBodyHtml as an int flag of 1 or 0.
        /// </summary>
        [DllImport("game", EntryPoint = "BFPlatformUIShowComposeMailDialog")]
        private static extern void BFPlatformUIShowComposeMailDialog(OnComposeMailDelegate callback, IntPtr handle, string[] recipients, int receipientsLength, string[] ccRecipients, int ccRecipientsLength, string[] bccRecipients, int bccRecipientsLength, [MarshalAs(UnmanagedType.LPWStr)] string subject, int subjectLength, [MarshalAs(UnmanagedType.LPWStr)] string body, int bodyLength, string attachementMime, string attachmentFileName, byte[] attachmentData, int attachmentDataLength, int isBodyHtml);

        [DllImport("game", EntryPoint = "BFPlatformUIShowDialog")]
        private static extern void BFPlatformUIShowDialog(OnUIResponseDelegate callback, IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string title, int titleLength, [MarshalAs(UnmanagedType.LPWStr)] string message, int messageLength, [MarshalAs(UnmanagedType.LPWStr)] string buttonText, int buttonTextLength);

        /// <summary>
        /// Labels go as an array of UTF-16 pointers with a parallel array holding each label's
        /// length.
        /// </summary>
        [DllImport("game", EntryPoint = "BFPlatformUIShowDialogMultiButton")]
        private static extern void BFPlatformUIShowDialogMultiButton(OnDialogButtonSelectedDelegate callback, IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string title, int titleLength, [MarshalAs(UnmanagedType.LPWStr)] string message, int messageLength, [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPWStr)] string[] buttonLabels, int buttonLabelsLength, int[] buttonLabelLengths);

        [DllImport("game", EntryPoint = "BFPromptForTextInput")]
        private static extern void BFPromptForTextInput(OnTextInputDelegate callback, IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string startingText, int startingTextLength, [MarshalAs(UnmanagedType.LPWStr)] string placeholderText, int placeholderTextLength, [MarshalAs(UnmanagedType.LPWStr)] string confirmText, int confirmTextLength, [MarshalAs(UnmanagedType.LPWStr)] string cancelText, int cancelTextLength);

        [DllImport("game", EntryPoint = "BFPromptForApplicationUpdate")]
        private static extern void BFPromptForApplicationUpdate(OnUIResponseDelegate callback, IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)] string title, int titleLength, [MarshalAs(UnmanagedType.LPWStr)] string message, int messageLength, [MarshalAs(UnmanagedType.LPWStr)] string yesText, int yesLength, [MarshalAs(UnmanagedType.LPWStr)] string noText, int noLength, [MarshalAs(UnmanagedType.LPWStr)] string laterText, int laterLength);

        /// <summary>
        /// The orientation enum crosses as its int value; url carries no marshaling attribute or
        /// length, unlike the dialog strings.
        /// </summary>
        [DllImport("game", EntryPoint = "BFPlatformUIShowWebView")]
        private static extern void BFPlatformUIShowWebView(OnUIResponseDelegate callback, IntPtr handle, string url, int orientation);

        [DllImport("game", EntryPoint = "BFPlatformUIShowWebViewWithJavascript")]
        private static extern void BFPlatformUIShowWebViewWithJavascript(OnUIResponseDelegate callback, IntPtr handle, string url, string onLoadJavascript, int orientation);

        [DllImport("game", EntryPoint = "BFGetAppRatingURL")]
        private static extern void BFGetAppRatingURL(OnGetAppRatingURLDelegate callback, IntPtr handle);

        public ServiceResponse<UIResponseCode> ShowRatingsDialog(string title, string message, string yesText, string noText)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode>();
            // A new delegate wraps the static callback on each call, and the handle pointer
            // travels with it so the callback finds this request's response.
            UIService.BFPlatformUIShowRatingsDialog(new OnUIResponseDelegate(UIService.OnUIResponseCallback), serviceResponseHandle.GCHandleAsIntPtr, title, title.NullSafeLength(), message, message.NullSafeLength(), yesText, yesText.NullSafeLength(), noText, noText.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode, MailComposeResult> ShowComposeMailDialog(ComposeMailParams composeParams)
        {
            ServiceResponseHandle<UIResponseCode, MailComposeResult> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode, MailComposeResult>();
            // Each list is copied into an array and sent with its Count; composeParams and all its
            // lists must be non-null, since ToArray and Count are read directly.
            UIService.BFPlatformUIShowComposeMailDialog(new OnComposeMailDelegate(UIService.OnComposeMailCallback), serviceResponseHandle.GCHandleAsIntPtr, composeParams.m_recipients.ToArray(), composeParams.m_recipients.Count, composeParams.m_ccRecipients.ToArray(), composeParams.m_ccRecipients.Count, composeParams.m_bccRecipients.ToArray(), composeParams.m_bccRecipients.Count, composeParams.m_subject, composeParams.m_subject.NullSafeLength(), composeParams.m_body, composeParams.m_body.NullSafeLength(), composeParams.m_attachmentMime, composeParams.m_attachmentFileName, composeParams.m_attachmentData.ToArray(), composeParams.m_attachmentData.Count, composeParams.m_isBodyHtml ? 1 : 0);
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode> ShowDialog(string title, string message, string buttonText)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode>();
            UIService.BFPlatformUIShowDialog(new OnUIResponseDelegate(UIService.OnUIResponseCallback), serviceResponseHandle.GCHandleAsIntPtr, title, title.NullSafeLength(), message, message.NullSafeLength(), buttonText, buttonText.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode, int> ShowDialog(string title, string message, string[] buttonLabels)
        {
            ServiceResponseHandle<UIResponseCode, int> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode, int>();
            // Lengths are gathered in a parallel array, e.g. labels {"OK", "Cancel"} give {2, 6};
            // buttonLabels itself must be non-null, since its Length is read first.
            int[] buttonLabelLengths = new int[buttonLabels.Length];
            for (int i = 0; i < buttonLabels.Length; i++)
            {
                buttonLabelLengths[i] = buttonLabels[i].NullSafeLength();
            }

            UIService.BFPlatformUIShowDialogMultiButton(new OnDialogButtonSelectedDelegate(UIService.OnDialogButtonSelectedCallback), serviceResponseHandle.GCHandleAsIntPtr, title, title.NullSafeLength(), message, message.NullSafeLength(), buttonLabels,
                buttonLabels.Length, buttonLabelLengths);
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode, string> PromptForTextInput(string startingText, string placeholderText, string confirmButton, string cancelButton)
        {
            ServiceResponseHandle<UIResponseCode, string> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode, string>();
            // The entered text arrives in OnTextInputCallback as the response's string result.
            UIService.BFPromptForTextInput(new OnTextInputDelegate(UIService.OnTextInputCallback), serviceResponseHandle.GCHandleAsIntPtr, startingText, startingText.NullSafeLength(), placeholderText, placeholderText.NullSafeLength(), confirmButton, confirmButton.NullSafeLength(), cancelButton, cancelButton.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode> PromptForApplicationUpdate(string title, string message, string yesText, string noText, string laterText)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode>();
            // Only a UIResponseCode comes back here, with no separate button index as in the
            // multi-button ShowDialog.
            UIService.BFPromptForApplicationUpdate(new OnUIResponseDelegate(UIService.OnUIResponseCallback), serviceResponseHandle.GCHandleAsIntPtr, title, title.NullSafeLength(), message, message.NullSafeLength(), yesText, yesText.NullSafeLength(), noText, noText.NullSafeLength(), laterText, laterText.NullSafeLength());
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode> ShowWebView(string url, WebViewOrientation orientation)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode>();
            UIService.BFPlatformUIShowWebView(new OnUIResponseDelegate(UIService.OnUIResponseCallback), serviceResponseHandle.GCHandleAsIntPtr, url,(int)orientation);
            return serviceResponseHandle.ServiceResponse;
        }

        public ServiceResponse<UIResponseCode> ShowWebView(string url, string onLoadJavascript, WebViewOrientation orientation)
        {
            ServiceResponseHandle<UIResponseCode> serviceResponseHandle = new ServiceResponseHandle<UIResponseCode>();
            // Same flow as the two-argument overload, with onLoadJavascript handed to the native
            // web view call.
            UIService.BFPlatformUIShowWebViewWithJavascript(new OnUIResponseDelegate(UIService.OnUIResponseCallback), serviceResponseHandle.GCHandleAsIntPtr, url, onLoadJavascript, (int)orientation);
            return serviceResponseHandle.ServiceResponse;
        }

        public string GetAppRatingURL()
        {
            // The tuple starts as string.Empty, which is what is returned if the callback never
            // sets Item1.
            Dalrovik.Platform.Core.Tuple<string> urlTuple = Dalrovik.Platform.Core.Tuple.Create<string>(string.Empty);
            // GCHandle.Alloc keeps the tuple reachable while native code holds its pointer; the
            // IntPtr cast gives the value the callback turns back into this handle.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(urlTuple);
            UIService.BFGetAppRatingURL(OnGetAppRatingURLCallback, (IntPtr)handle);
            // The handle is freed as soon as the native call returns, so the URL is captured only
            // if the callback ran before that return.
            handle.Free();
            return urlTuple.Item1;
        }
        #endregion
    }
}
