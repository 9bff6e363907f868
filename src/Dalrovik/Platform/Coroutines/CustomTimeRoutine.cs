/*
 * Routine that completes once the deltas returned by a caller-supplied function add up to the
 * delay.
 */
using System;

namespace Dalrovik.Platform.Coroutines
{
  /// <summary>
  /// Wait Routine with support for a caller supplied delta time.
  /// </summary>
  public class CustomTimeRoutine : BasicRoutine
  {
    private double              timer;
    private double              delay;
    private Func<double>        getDeltaTime;

    public CustomTimeRoutine(double delay, Func<double> getDeltaTime)
    {
      if (getDeltaTime == null)
      {
        Throw(new ArgumentNullException("CustomTimeRoutine: Value 'getDeltaTime' is null!"), true);
        return;
      }

      this.delay = delay;
      this.getDeltaTime = getDeltaTime;
    }

    public override void Step()
    {
      if (Done) return;

      // Deltas accumulate and are never reset: with delay 1.0 and 0.4 per step, timer runs 0.4,
      // 0.8, 1.2, completing on the third step.
      timer += getDeltaTime();

      if (timer >= delay) state = RoutineState.Completed;
    }
  }
}
