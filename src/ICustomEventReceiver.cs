using UnityEngine;

/// <summary>
/// Custom event receiver.
/// </summary>
public interface ICustomEventReceiver
{
    /// <summary>
    /// Checks for illegal custom events.
    /// </summary>
    void CheckForIllegalCustomEvents();
    /// <summary>
    /// Reciever event.
    /// </summary>
    /// <param name="customEventName">Custom event name.</param>
    void ReceiveEvent(string customEventName);
    /// <summary>
    /// Subscribes to event.
    /// </summary>
    /// <returns><c>true</c>, if to event was subscribesed, <c>false</c> otherwise.</returns>
    /// <param name="customEventName">Custom event name.</param>
    bool SubscribesToEvent(string customEventName);
    /// <summary>
    /// Registers the receiver.
    /// </summary>
    void RegisterReceiver();
    /// <summary>
    /// Unregisters the receiver.
    /// </summary>
    void UnregisterReceiver();
}
