/*
 * Shows the no-energy modal, yielding on ShowModal so the flow lasts as long as that wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class NoEnergyFlow : ExtendedFlow
	{	
		public override IEnumerator Show ()
		{
			yield return ShowModal(Modals.noEnergyView);
		}
	}
}
