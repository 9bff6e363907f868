/*
 * Shows the confirmation dialog modal and yields on it for the life of the flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class ConfirmationDialogFlow : ExtendedFlow
	{	
		public override IEnumerator Show ()
		{
			yield return ShowModal(Modals.confirmationDialogView);
		}
	}
}
