namespace Dalrovik.Platform.Coroutines
{
  /// <summary>
  /// Step all child routines in the routine, even if its not done.
  /// </summary>
  public class SplitRoutine : ListRoutine
  {
    public SplitRoutine() { }

    public SplitRoutine(params object[] objects)
      : base(objects)
    {
    }

    public override void Step()
    {
      // Once completed or failed, further steps do nothing.
      if (Done)
        return;

      int doneCount = 0;
      for (int i = 0; i < routines.Count; i++)
      {
        IRoutine routine = routines[i];
        // Every child is stepped in each pass, not only the first unfinished one.
        StepRoutine(routine, true);
        // The child step can end this routine itself; stop at once so no later child is stepped.
        if (Done)
        {
          return;
        }
        else if (routine.Done)
        {
          // Counted per pass; the routine completes only on a pass where every child reports done.
          doneCount++;
        }
      }

      // all routines are done
      if (doneCount == routines.Count)
        state = RoutineState.Completed;
    }
  }
}
