using System;

namespace Dalrovik.Platform.Coroutines
{
  /// <summary>
  /// Coroutine waiting for delegate to evaluate to true.
  /// Coroutine terminates as soon as the predicate evaluates to true.
  /// </summary>
  public class PredicateRoutine : BasicRoutine
  {
    private Func<bool> condition;

    public PredicateRoutine(Func<bool> condition)
    {
      // A null condition is reported through Throw rather than thrown from the constructor.
      if (condition == null)
      {
        Throw(new ArgumentNullException("PredicateRoutine: Value 'condition' is null!"), true);
        return;
      }
      
      this.condition = condition;
    }

    public override void Step()
    {
      if (Done)                return;

      // The condition is evaluated once per Step. Any exception it raises goes to Throw instead of
      // escaping Step.
      try
      {
        if (condition())  state = RoutineState.Completed;
      }
      catch(Exception e)
      {
        Throw(e, true);
        return;
      }
    }
  }
}
