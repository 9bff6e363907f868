namespace Dalrovik.Platform.UI
{
    using Dalrovik.Platform.Core;

    /// <summary>
    ///     An interface that expresses UI functions available throug
    ///     the platform plugin.
    /// </summary>
    public interface IUIService
    {
        /// <summary>
        /// Displays a ratings dialog.
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="message">Message to the users which should ask them to rate the app.</param>
        /// <param name="yesText">Text for the button which takes them to the app store.</param>
        /// <param name="noText">Text for the cancel button.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode with the status of the request.</returns>
        ServiceResponse<UIResponseCode> ShowRatingsDialog(string title, string message, string yesText, string noText);

        /// <summary>
        /// Display the native email composer.
        /// </summary>
        /// <param name="composeParams">Parameters controlling what is shown in the compose dialog.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode and a MailComposeResult with the status of the request.</returns>
        ServiceResponse<UIResponseCode, MailComposeResult> ShowComposeMailDialog(ComposeMailParams composeParams); 

   		/// <summary>
        /// Displays a view which loads the given URL.
        /// </summary>
        /// <param name="url">URL to load and display.</param>
        /// <param name="orientation">The screen orientation to use while displaying this view.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode with the status of the request.</returns>
        ServiceResponse<UIResponseCode> ShowWebView(string url, WebViewOrientation orientation);

   		/// <summary>
        /// Displays a view which loads the given URL.
        /// </summary>
        /// <param name="url">URL to load and display.</param>
        /// <param name="onLoadJavascript">Javascript to be executed on load of <paramref name="url"/> if possible.</param>
        /// <param name="orientation">The screen orientation to use while displaying this view.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode with the status of the request.</returns>
        ServiceResponse<UIResponseCode> ShowWebView(string url, string onLoadJavascript, WebViewOrientation orientation);

        /// <summary>
        /// Displays a dialog with a single OK button.
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="message">Message to display.</param>
        /// <param name="buttonText">Button text for OK.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode with the status of the request.</returns>
        ServiceResponse<UIResponseCode> ShowDialog(string title, string message, string buttonText);

        /// <summary>
        /// Displays a dialog with multiple buttons.
        ///
        /// The returned integer is the array index of the
        /// selected button (0-based).
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="message">Message to display.</param>
        /// <param name="buttons">A string array giving button texts.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode and an integer with the index of the selected button with the status of the request.</returns>
        ServiceResponse<UIResponseCode, int> ShowDialog(string title, string message, string[] buttons);

        /// <summary>
        /// A prompt for text input with a single line input field.
        /// </summary>
        /// <param name="startingText">Starting text for the input box.</param>
        /// <param name="placeholderText">Placeholder text to be shown (if supported) when the input box is empty.</param>
        /// <param name="confirmButton">Text for the OK button.</param>
        /// <param name="cancelButton">Text for the cancel button.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode and a string with the value of the input box with the status of the request.</returns>
        ServiceResponse<UIResponseCode, string> PromptForTextInput(string startingText, string placeholderText, string confirmButton, string cancelButton);

        /// <summary>
        /// Displays a dialog that requests that the user update the application.
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="message">Description of the update.</param>
        /// <param name="yesText">Text for the YES button.</param>
        /// <param name="noText">Text for the NO button.</param>
        /// <param name="laterText">Text for the LATER button.</param>
        /// <returns>Returns a ServiceResponse containing a UIResponseCode with the status of the request.</returns>
        ServiceResponse<UIResponseCode> PromptForApplicationUpdate(string title, string message, string yesText, string noText, string laterText);

        /// <summary>
        /// Gets the URL to rate the current running application in the native app store.
        /// </summary>
        /// <returns>Returns the URL as a string.</returns>
        string GetAppRatingURL();

    }
}
