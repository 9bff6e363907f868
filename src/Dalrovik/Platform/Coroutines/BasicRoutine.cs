/*
 * Base for stepped routines: subclasses implement Step, record failures through Throw, and end
 * through Kill; Done is true once state is Completed or Killed.
 */
using System;

namespace Dalrovik.Platform.Coroutines {
  public abstract class BasicRoutine : IRoutine {
    protected Exception exception;
    protected RoutineState state;

    protected BasicRoutine() {}

    public abstract void Step();

    public object Owner { get; set; }
    public Exception Exception { get { return exception; } }
    public RoutineState State { get { return state; } }
    public bool Done { get { return state == RoutineState.Completed || state == RoutineState.Killed; } }

    protected void Throw(Exception exception, bool kill=true) {
      // Only the first exception is kept, so later Throw calls never replace it.
      if(this.exception == null) { this.exception = exception; }
      if(kill) { Kill(); }
    }

    public virtual void Kill() {
      // A routine that is already Completed stays Completed instead of turning into Killed.
      if(Done) { return; }
      state = RoutineState.Killed;
    }
  }
}
