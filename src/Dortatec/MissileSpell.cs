/*
 * A Spell that plays a sound when it begins and, when it finishes, sweeps a sphere of radius range
 * around its position. Each Player found there is stunned and knocked back, and each AirDrop is
 * destroyed. The explosion sound plays after the sweep, and both sounds are skipped when no
 * AudioController was injected.
 */
using UnityEngine;
using Dalrovik.Guts;

namespace Dortatec
{
	public class MissileSpell : Spell
	{
		[Dalrovik.Guts.Larva.Inject] public AudioController AudioController { get; set; }

		public float range = 2f;
		public float stunTime = 0.5f;
		public float knockbackTime = 0.6f;
		public float knockbackDistance = 2f;

		public string spawnSoundEffect = "missiles_incoming";
		public string explosionSoundEffect = "explosion";

		public override void Begin ()
		{
			base.Begin();
			if (AudioController != null)
			{
				AudioController.PlaySound(spawnSoundEffect);
			}
		}

		public override void Finished ()
		{
			base.Finished();
			Collider[] colliders = Physics.OverlapSphere(gameObject.transform.position, range);
			foreach (Collider col in colliders)
			{
				float offset = gameObject.transform.position.x - col.transform.position.x;
				Player player = col.GetComponent<Player>();
				if (player != null)
				{
					// offset is the spell's x minus the target's x, so a negative value means the
					// player stands to the spell's right and gets TakeHitLeft; an equal x falls to
					// TakeHitRight.
					if (offset < 0f)
					{
						player.TakeHitLeft(stunTime, knockbackDistance, knockbackTime);
					}
					else
					{
						player.TakeHitRight(stunTime, knockbackDistance, knockbackTime);
					}

					continue;
				}

				AirDrop airDrop = col.GetComponent<AirDrop>();
				if (airDrop != null)
				{
					airDrop.Destroy();
					continue;
				}
			}

			if (AudioController != null)
			{
				AudioController.PlaySound(explosionSoundEffect);
			}
		}
		
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(gameObject.transform.position, range);
		}
	}
}
