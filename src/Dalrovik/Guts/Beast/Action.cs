using System;
using System.Collections.Generic;
using Dalrovik.Guts.PTree;

namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// The action is sent to the client in the notification message as a global action for a game at the given version
  /// </summary>
  public class Action : Games.Action, PreSubmitUpdate
  {
    /// <summary>
    /// Every action gets a fresh Guid string as its Id and starts with an empty change list, so
    /// Write always sends a changes field.
    /// </summary>
    public Action(string name)
      : base(name, Guid.NewGuid().ToString())
    {
      Changes = new List<Games.StateChange>();
    }

    /// <summary>
    /// Changes are kept in the order given.
    /// </summary>
    public Action(string name, params Games.StateChange[] changes) : this(name)
    {
      Changes.AddRange(changes);
    }

    /// <summary>
    /// Apply changes to this action, useful for dynamically building this object
    /// </summary>
    public void AddChanges(List<BaseStateChange> changes)
    {
      foreach(var c in changes)
        Changes.Add(c);
    }

    /// <summary>
    /// Apply changes to this action, useful for dynamically building this object
    /// </summary>
    public void AddChanges(params BaseStateChange[] changes)
    {
      foreach(var c in changes)
        Changes.Add(c);
    }

    /// <summary>
    /// For export to starfighter 
    /// </summary>
    public void PreSubmitUpdate()
    {
      // Only changes that implement PreSubmitUpdate are visited. For the set changes this fills
      // Data from Value, so call it after the last edit and before writing.
      foreach (var c in Changes)
      {
        var presub = c as PreSubmitUpdate;
        if (presub != null)
          presub.PreSubmitUpdate();
      }
    }
  }
}
