/*
 * Keeps a list of root-level routines, steps each one once per Update, and removes those that
 * finish or fail. A routine added here is claimed only if it had no owner, and stepping and
 * killing act only on routines this collection owns. Exceptions from a pass are gathered and
 * thrown together as one RoutinesException after the finished and failed entries are removed, so
 * faulted routines are not stepped again. Entries may carry a marker, so a group can be killed
 * together.
 */
namespace Dalrovik.Platform.Coroutines
{
    using Dalrovik.Platform.Core;
    using System;
    using System.Collections.Generic;

    public class Routines
    {
        private List<Routine> routines = new List<Routine>();

        public int Count
        {
            get { return this.routines.Count; }
        }

        /// <summary>
        /// The finalizer kills every listed routine that this collection owns and that has not
        /// finished.
        /// </summary>
        ~Routines()
        {
            this.KillAll();
        }

        public IRoutine Add(object value)
        {
            // If RoutineFactory.Make cannot build a routine from the value, Add throws
            // ArgumentNullException rather than storing null.
            IRoutine item = RoutineFactory.Make(value);
            if (item == null)
            {
                throw new ArgumentNullException("Routines: Unable to create an IRoutine from an object!");
            }
            this.SetOwner(item);
            this.routines.Add(new Routine(item));
            return item;
        }

        public IRoutine AddWithMarker(object value, object marker)
        {
            IRoutine item = RoutineFactory.Make(value);
            if (item == null)
            {
                throw new ArgumentNullException("Routines: Unable to create an IRoutine from an object!");
            }
            this.SetOwner(item);
            this.routines.Add(new Routine(item, marker));
            return item;
        }

        public void Kill(IRoutine routine)
        {
            this.KillRoutine(routine);
        }

        public void KillAll()
        {
            for (int i = 0; i < this.routines.Count; i++)
            {
                this.KillRoutine(this.routines[i].routine);
            }
        }

        /// <summary>
        /// Only entries added with a marker can match, and the match is by reference, so two equal
        /// but distinct marker objects do not match. Killed entries stay listed until the next
        /// Update removes them.
        /// </summary>
        public void KillByMarker(object marker)
        {
            for (int i = 0; i < this.routines.Count; i++)
            {
                Routine routine = this.routines[i];
                if (routine.marker && (routine.marker.Value == marker))
                {
                    this.KillRoutine(routine.routine);
                }
            }
        }

        protected void KillRoutine(IRoutine routine)
        {
            if (((routine != null) && (routine.Owner == this)) && !routine.Done)
            {
                routine.Kill();
            }
        }

        protected void SetOwner(IRoutine routine)
        {
            // An existing owner is kept, so a routine owned elsewhere can be listed here yet never
            // be stepped or killed by this collection.
            if ((routine != null) && (routine.Owner == null))
            {
                routine.Owner = this;
            }
        }

        protected void StepRoutine(IRoutine routine)
        {
            if (((routine != null) && (routine.Owner == this)) && !routine.Done)
            {
                routine.Step();
            }
        }

        public void Update()
        {
            List<Exception> list = null;
            // Count is read on every pass, so a routine added while another is being stepped is
            // stepped in the same Update.
            for (int i = 0; i < this.routines.Count; i++)
            {
                IRoutine routine = this.routines[i].routine;
                this.StepRoutine(routine);
                if (routine.Exception != null)
                {
                    if (list == null)
                    {
                        list = new List<Exception>();
                    }
                    list.Add(routine.Exception);
                }
            }
            this.routines.RemoveAll(delegate (Routine routine) {
                return routine.routine.Done || (routine.routine.Exception != null);
            });
            if (list != null)
            {
                throw new RoutinesException("Root-level routine(s) threw exception(s)!", list);
            }
        }

        private class Routine
        {
            public Optional<object> marker = new Optional<object>();
            public IRoutine routine;

            public Routine(IRoutine routine)
            {
                this.routine = routine;
            }

            public Routine(IRoutine routine, object marker)
            {
                this.routine = routine;
                this.marker.Set(marker);
            }
        }
    }
}
