using UnityEngine;

/// <summary>
/// Interface to receive animation event calls via AnimationEventReceiver.
/// </summary>
public interface IAnimationEventReceiver
{
    /// <summary>
    /// Animation Event handler. When an animation event(with string parameter) sinks into the AnimationEventReceiver on a game object(with animator), the AnimationEventReceiver will forward this event to all the component which has implemented IAnimationEventReceiver, via the OnAnimationEvent interface call.
    /// </summary>
    /// <param name="eventName">Animation event name.</param>
    void OnAnimationEvent(string eventName);
}
