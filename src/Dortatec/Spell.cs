using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dortatec.Battle;
using UnityEngine;

namespace Dortatec
{
	public abstract class Spell : MessageBehaviour
	{
		[Inject]
		public DortatecTime DortatecTime { get; set; }
		
		public SpellType spellType;
		
		public float duration;
		float m_elapsedTime;
		public float destroyTime = 1f;
		
		public bool Done { get; private set; }

		public virtual void Update() {
			
			// Once done, timing stops, so Update calls Finished only once.
			if (Done) {
				return;
			}
			
			// Time comes from DortatecTime's global delta rather than Unity's, so spells follow the
			// game clock. A duration of 0 finishes on the first update.
			m_elapsedTime += DortatecTime.UpdateGlobalDeltaTime;
			
			if (m_elapsedTime >= duration) {
				Finished();
			}
		}
		
		public virtual void Finished() {
			Done = true;
			// The object lingers for destroyTime seconds after finishing, 1 by default.
			Destroy(gameObject, destroyTime);
		}
	}
}
