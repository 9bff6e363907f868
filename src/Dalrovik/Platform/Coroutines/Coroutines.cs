/*
 * Unity component that advances its routines once per frame in one chosen phase (FixedUpdate,
 * Update or LateUpdate) and kills them all when destroyed.
 */
using UnityEngine;

namespace Dalrovik.Platform.Coroutines
{
	public class Coroutines : MonoBehaviour
	{
		public enum Phase
		{
			FixedUpdate,
			Update,
			LateUpdate,
		}

		/// <summary>
		/// Update is used unless SetPhase picks another phase; the other two callbacks then do
		/// nothing.
		/// </summary>
		Phase phase = Phase.Update;
		Routines routines = new Routines();

		public void OnDestroy()
		{
			KillAll();
		}

		public void SetPhase(Phase phase)
		{
			this.phase = phase;
		}

		public IRoutine Add(object value)
		{
			return routines.Add(value);
		}

		public IRoutine AddWithMarker(object value, object marker)
		{
			return routines.AddWithMarker(value, marker);
		}

		public void Kill(IRoutine routine)
		{
			routines.Kill(routine);
		}

		public void KillByMarker(object marker)
		{
			routines.KillByMarker(marker);
		}

		public void KillAll()
		{
			routines.KillAll();
		}

		public void FixedUpdate()
		{
			if (phase == Phase.FixedUpdate)
				routines.Update();
		}

		public void Update()
		{
			if (phase == Phase.Update)
				routines.Update();
		}

		public void LateUpdate()
		{
			if (phase == Phase.LateUpdate)
				routines.Update();
		}
	}
}
