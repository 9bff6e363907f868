/*
 * Shows the throbber modal and keeps its wait handle so other code can close the throbber through
 * Close.
 */
using Dalrovik.Guts;
using System.Collections;
using System.Collections.Generic;

namespace Dortatec
{
	public class ThrobberFlow : ExtendedFlow
	{
		public WaitForModal Routine { get; protected set; }

		public override IEnumerator Show ()
		{
			Routine = ShowModal (Modals.throbberView);
			yield return Routine;
		}

		public void Close()
		{
			// Does nothing before Show has run, or when the handle has no modal.
			if (Routine != null && Routine.Modal != null)
			{
				Routine.Modal.Close ();
			}
		}
	}
}
