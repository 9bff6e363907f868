using System;
using System.Collections;

namespace Dalrovik.Platform.Coroutines
{
    /// <summary>
    /// An IRoutine that runs a coroutine inside its Step(). Other states are managed by the base ContainerRoutine.
    /// </summary>
    public class MethodRoutine : ContainerRoutine
    {
        /// <summary>Enumerator that was used to construct the MethodRoutine.</summary>
        protected IEnumerator enumerator;

        /// <summary>Whatever IRoutine is currently being stepped inside Step().</summary>
        protected IRoutine yielded;

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected MethodRoutine()
        {
        }

        /// <summary>
        /// Minimal constructor.
        /// </summary>
        /// <param name="enumerator">Enumerator whose yielded values are turned into IRoutines.</param>
        public MethodRoutine(IEnumerator enumerator)
        {
            if (enumerator == null)
            { Throw(new ArgumentNullException("MethodRoutine: Value 'enumerator' is null!"), true); return; }

            this.enumerator = enumerator;
        }

        public override void Kill()
        {
            if (Done)
                return;

            state = RoutineState.Killed;

            KillRoutine(yielded);
        }

        public override void Step()
        {
            if (Done)
                return;

            // A null yielded means no sub-routine is active yet (first step, or the last yield was
            // null), so fetch the next value before stepping.
            if (yielded == null)
                MoveNext();

            // MoveNext may have completed the routine or thrown, so stop before stepping anything.
            if (Done)
                return;

            if (yielded != null)
            {
                StepRoutine(yielded, true);

                // Stepping the child can kill or fail this routine through its owner; check again
                // before advancing the enumerator.
                if (Done)
                    return;
                
                // Advance in the same tick the child finishes, so the next yield is ready for the
                // following Step.
                if (yielded.Done)
                    MoveNext();
            }
        }

        /// <summary>
        /// Developers can inherit from MethodRoutine and override this method to implement custom logic for the result of "yield return someValue".
        /// </summary>
        protected virtual void MoveNext()
        {
            try
            {
                yielded = null;

                // The !Done check keeps a Kill or error raised inside the enumerator from being
                // overwritten with Completed.
                if (!enumerator.MoveNext() && !Done)
                    state = RoutineState.Completed;

                if (!Done)
                {
                    yielded = RoutineFactory.Make(enumerator.Current);

                    // A null yield is allowed and just waits one Step; any other value the factory
                    // rejects is reported as a bad yield.
                    if (yielded != null)
                        SetOwner(yielded);
                    else if (enumerator.Current != null)
                        Throw(new BadYieldException("MethodRoutine: Yielded a value that is not an IRoutine or Return<T>!"), true);
                }
            }
            catch (Exception x)
            {
                Throw(x, true);
            }
        }
    }
}
