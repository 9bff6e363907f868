using System;

namespace Dalrovik.Platform.Coroutines {
	/// <summary>
	/// Routine terminates as soon as any child is done.
	/// </summary>
	public class AnyRoutine : ListRoutine
	{
		
		public AnyRoutine() : base() {
		}
		
		public AnyRoutine(params Object[] objects) : base(objects) {
		}
		
		public override void Step()
		{
			if (Done) return;
			
			// With no children, the routine completes on its first Step.
			if (routines.Count == 0) {
				state = RoutineState.Completed;
				return;
			}
			
			for (int i=0; i < routines.Count; i++)
			{
				var r = routines[i];
				StepRoutine(r, true);
				// Stepping a child can end this routine, so iteration stops at once.
				if (Done)
					return;
				
				// Terminates as soon as any child done.
				if (r.Done) {
					// The first finished child ends the routine. The rest are killed, and later
					// children are not stepped in this pass.
					state = RoutineState.Completed;
					KillChildren();
					return;
				}
			}
		}
	}
}
