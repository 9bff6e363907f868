/*
 * Base behaviour for a pickup placed on the level spline; subclasses supply GiveReward. Init
 * stores the battle data for the drop and attaches a SplineFollower at the given spline position.
 * The drop is collected when hit, which counts as a touch by the controller's player, or when a
 * Player enters its trigger, but only while that player is attacking and the drop is not dead.
 * Collecting gives the reward, plays the collected effect, sends PlayerCollectedAirDropMessage and
 * then runs Destroy, which tells AirDropController to stop tracking the drop. AnimateIn keeps the
 * collider off until the intro animation ends.
 */
using UnityEngine;
using System;
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dortatec;
using Dortatec.Battle;

namespace Dortatec
{
	public abstract class AirDrop : MessageBehaviour, ITargetable
	{
		[Inject]
		public AirDropController AirDropController { get; set; }

		public GameObject destroyPrefab;
		public GameObject collectedEffectPrefab;
		public GameObject visuals;

		[HideInInspector]
		public SplineFollower splineFollower;

		/// <summary>
		/// Set only by Init; Type reads through it, so Type must not be read before Init.
		/// </summary>
		private Dortatec.Battle.AirDrop m_airDropData;

		/// <summary>
		/// Set by Destroy; GetHit and Trigger check it so a drop cannot be collected twice.
		/// </summary>
		private bool m_dead;

		public Dortatec.Battle.AirDropType Type
		{
			get
			{
				return m_airDropData.Type;
			}
		}

		/// <summary>
		/// True when there is no collider; otherwise follows collider.enabled, which DoAnimateIn
		/// turns off for the intro animation.
		/// </summary>
		public bool Attackable
		{
			get
			{
				if (collider == null)
				{
					return true;
				}

				return collider.enabled;
			}
		}

		public bool Dead
		{
			get
			{
				return m_dead;
			}
		}

		/// <summary>
		/// Reports 0 until Init has attached a follower.
		/// </summary>
		public float PositionOnSpline
		{
			get
			{
				if (splineFollower == null)
				{
					return 0;
				}

				return splineFollower.GetPositionOnSpline();
			}
		}

		public override void Begin()
		{
			base.Begin();
		}

		/// <summary>
		/// Returning false makes AirDropController destroy the new instance, so overrides can
		/// reject a drop; typeValue is only logged here.
		/// </summary>
		public virtual bool Init(Dortatec.Battle.AirDrop airDrop, float splinePos, object typeValue = null)
		{
			m_airDropData = airDrop;
			Debug.Log("AIRDROP TYPE: " +  m_airDropData.Type + ((typeValue != null) ? " SUBTYPE: " + typeValue.ToString() : string.Empty) );

			// Reuses a SplineFollower already on the prefab instead of adding a second one.
			splineFollower = gameObject.GetOrAddComponent<SplineFollower>();
			splineFollower.AttachToSpline(LevelSpline.GetCurentSpline(), splinePos);
			transform.position = splineFollower.GetPos();

			return true;
		}
		
		public void MarkToBeHit()
		{

		}

		
		/// <summary>
		/// The attack variation, force position, knockback and instaKill are ignored; the hit is
		/// treated as the controller's player touching the drop, so Trigger still requires that
		/// player to be attacking.
		/// </summary>
		public void GetHit(AnimationData.AnimationAttack.AttackVariation attackVariation, Vector3 forcePos, DefaultData.Knockback knocback, bool instaKill = false)
		{
			if (Dead)
			{
				return;
			}

			Player player = AirDropController.Player;

			Trigger(player);
		}

		/// <summary>
		/// The destroyed message is sent while Dead is still false and before the GameObject goes,
		/// so AirDropController can remove and re-sort while the drop still exists.
		/// </summary>
		public void Destroy()
		{
			TriggerEffect(destroyPrefab);
			SendMessage(new AirDropDestroyedMessage(this));
			m_dead = true;

			Destroy(gameObject);
		}

		protected abstract void GiveReward(Player player);

		protected void AnimateIn()
		{
			RunCoroutine(DoAnimateIn());
		}

		/// <summary>
		/// Without an Animator in the children, the collider is left as it is and no active or
		/// landed message is sent.
		/// </summary>
		IEnumerator DoAnimateIn()
		{
			Animator animator = GetComponentInChildren<Animator>();

			if (animator == null)
			{
				yield break;
			}

			if (collider != null)
			{
				collider.enabled = false;
			}
			
			yield return animator.gameObject.WaitForStateExit("AnimateIn");
			
			if (collider != null)
			{
				collider.enabled = true;
			}

			SendMessage(new AirDropActiveMessage(this));

			yield return animator.gameObject.WaitForState("Landed");

			SendMessage(new AirDropLandedMessage(this));
		}

		/// <summary>
		/// Colliders without a Player component give null, which Trigger ignores.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			Player player = other.gameObject.GetComponent<Player>();

			Trigger(player);
		}

		/// <summary>
		/// Replaces every child of the visuals object with one instance of the prefab; does nothing
		/// if either is missing.
		/// </summary>
		protected void LoadVisuals(GameObject prefab)
		{
			if (prefab == null || visuals == null)
			{
				return;
			}

			visuals.transform.DestroyAllChildren();
				
			Loader.InstantiatePrefab(prefab, visuals.transform);
		}

		/// <summary>
		/// Sends an insta-kill hit to each living SimpleEnemy whose collider lies within
		/// DestroyRange of the drop.
		/// </summary>
		private void ApplyAOE()
		{
			Collider[] enemies = Physics.OverlapSphere(gameObject.transform.position, AirDropController.DestroyRange);
			for (int i = 0; i < enemies.Length; ++i)
			{
				Collider enemyCollider = enemies[i];

				SimpleEnemy enemy = enemyCollider.GetComponent<SimpleEnemy>();
				if (enemy == null)
				{
					continue;
				}

				if (enemy.Dead)
				{
					continue;
				}

				// Example: enemy at x 3, drop at x 1 gives 2 ≥ 0, so facingRight is true and the
				// knockback keeps a positive x.
				bool facingRight = enemyCollider.transform.position.x - gameObject.transform.position.x >= 0;
				enemy.GetHit(null, splineFollower.GetPos(), AirDropController.GetDestroyKnockback(facingRight), true);
			}
		}

		/// <summary>
		/// Order matters: the reward is given before the effect, the collected message and Destroy,
		/// all skipped for dead drops, missing players or players not attacking.
		/// </summary>
		private void Trigger(Player player)
		{
			if (Dead)
			{
				return;
			}

			if (player == null)
			{
				return;
			}

			if (!player.IsAttacking)
			{
				return;
			}

			GiveReward(player);

			TriggerEffect(collectedEffectPrefab);
			SendMessage(new PlayerCollectedAirDropMessage(this));
			Destroy();
		}

		/// <summary>
		/// The red sphere shows DestroyRange; the green 0.75 sphere appears only while the drop is
		/// Attackable.
		/// </summary>
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(gameObject.transform.position, AirDropController.DestroyRange);

			if (Attackable)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawWireSphere(gameObject.transform.position, 0.75f);
			}
		}

		/// <summary>
		/// The effect is parented to visuals, or to the drop if there are none, without keeping
		/// world position, then moved to the drop's position and passed to ParticleCleaner before
		/// Loader starts it.
		/// </summary>
		private void TriggerEffect(GameObject prefab)
		{
			if (prefab == null) return;

			Transform t = visuals != null ? visuals.gameObject.transform : gameObject.transform;
			GameObject go = Loader.InstantiatePrefab(prefab, t, worldPositionStays : false);
			go.transform.position = gameObject.transform.position;
			ParticleCleaner.CleanParticles(go, true);
			Loader.StartPrefab(go);
		}
	}
}
