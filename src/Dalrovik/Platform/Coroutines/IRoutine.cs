/*
 * A steppable coroutine with an owner, a state, a done flag, an exception, and Kill to stop it.
 */
using System;

namespace Dalrovik.Platform.Coroutines
{
    public interface IRoutine
    {
        object Owner { get; set; }

        Exception Exception { get; }

        RoutineState State { get; }

        bool Done { get; }

        void Kill();

        void Step();
    }
}
