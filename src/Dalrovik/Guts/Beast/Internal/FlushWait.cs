using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// Coroutine wrapping the <see cref="IFlushable.Finish"/> message. 
  /// </summary>
  internal class FlushWait : BasicRoutine
  {
    public FlushWait() { }

    /// <summary>
    /// Step never completes this routine. Only Finish, called from inside the assembly, ends the
    /// wait.
    /// </summary>
    public override void Step() {}

    internal void Finish() { state = RoutineState.Completed; }
  }
}
