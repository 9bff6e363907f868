/*
 * Tracks a span on a spline bounded by a left and a right SplineFollower, and each frame picks one
 * live enemy inside it as the target. FollowPlayerLeft and FollowPlayerRight tie both edges to a
 * player's spline at given offsets. They also choose the edge the ranking starts from and the edge
 * that lets a current target stay. UpdateEnemy runs before UpdateVisuals and announces target
 * changes through messages.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Platform;
using Dalrovik.Guts.Messages;
using Dalrovik;
using Dalrovik.Guts.Larva;

namespace Dortatec {
	public class PlayerAttackRegion : MessageBehaviour {
		public enum InputControl {
			Left,
			Right,
			Both,
			Variable,
		};

		public enum Anchor {
			Static,
			Player,
			Other
		}

		public InputControl regionType;
		public Anchor anchor;
	
		public Player testPlayer;


		public GameObject edgeVisuals;

		[Inject]
		public IEnemyController EnemyController { get; set; }

		//
		// Internals
		//
		private StickyDireciton stickyDirection;
		/// <summary>
		/// Until FollowPlayerLeft or FollowPlayerRight runs, this is Center and stickyDirection is
		/// Left, the first value of each enum.
		/// </summary>
		private SortPosition sortPosition;
		private SimpleEnemy closestEnemy;

		public SplineFollower leftFollower;
		public SplineFollower rightFollower;

		/// <summary>
		/// Offsets are negated: with closeOffset 1 and farOffset 5, the left edge follows at -5 and
		/// the right edge at -1. Ranking starts from the right edge, which is the one given the
		/// close offset.
		/// </summary>
		public void FollowPlayerLeft(Player player, float closeOffset, float farOffset) {
			leftFollower.FollowOtherSpline(player.splineFollower, -farOffset);
			rightFollower.FollowOtherSpline(player.splineFollower, -closeOffset);
			sortPosition = SortPosition.RightToLeft;
			stickyDirection = StickyDireciton.Left;
		}
		/// <summary>
		/// This is the mirror of FollowPlayerLeft: the edges sit at +close and +far, and ranking
		/// starts from the left edge.
		/// </summary>
		public void FollowPlayerRight(Player player, float closeOffset, float farOffset) {
			leftFollower.FollowOtherSpline(player.splineFollower, closeOffset);
			rightFollower.FollowOtherSpline(player.splineFollower, farOffset);
			sortPosition = SortPosition.LeftToRight;
			stickyDirection = StickyDireciton.Right;
		}

		public override void Setup(){
			base.Setup();
		}

		public override void Begin(){
			base.Begin();
		}

		public bool EnemyInRange(){
			// The IsDead check is needed because a target that died is only cleared on the next
			// UpdateEnemy.
			return closestEnemy != null && !closestEnemy.IsDead();
		}
		public SimpleEnemy GetEnemy(){
			return closestEnemy;
		}



		void Update(){
			UpdateEnemy();
			UpdateVisuals();
		}

		//
		// Help funcitons
		//
		private float GetSortPosition(){
			// Returns the edge the ranking measures from, or the midpoint of both edges for
			// Center; the trailing zero is reached only for a value outside the enum.
			switch (sortPosition) {
				case SortPosition.Center:
					return (leftFollower.GetPositionOnSpline () + rightFollower.GetPositionOnSpline ()) / 2;
				case SortPosition.LeftToRight:
					return leftFollower.GetPositionOnSpline ();
				case SortPosition.RightToLeft:
					return rightFollower.GetPositionOnSpline ();
			}

			return 0;
		}
		private void ClearClosestEnemyIfNeeded(){
			if (closestEnemy.IsDead()) {
				closestEnemy = null;
				return;
			}
			// Left keeps a target until it passes the right edge, so it may linger beyond the left
			// edge; Right is the mirror. None drops a target outside either edge, and Both never
			// drops one for position.
			switch (stickyDirection) {
				case StickyDireciton.Both:
					break;
				case StickyDireciton.Left:
					if (closestEnemy.splineFollower.GetPositionOnSpline() > rightFollower.GetPositionOnSpline()) {
						closestEnemy = null;
					}
					break;
				case StickyDireciton.Right:
					if (closestEnemy.splineFollower.GetPositionOnSpline() < leftFollower.GetPositionOnSpline()) {
						closestEnemy = null;
					}
					break;
				case StickyDireciton.None:
					if (closestEnemy.splineFollower.GetPositionOnSpline() < leftFollower.GetPositionOnSpline() || closestEnemy.splineFollower.GetPositionOnSpline() > rightFollower.GetPositionOnSpline()) {
						closestEnemy = null;
					}
					break;
			}
		}

		protected void UpdateEnemy() {
			if (EnemyController == null) {
				return;
			}

			// Taken before the clear, so a target that left the span is told it is no longer one.
			var oldEnemy = closestEnemy;
			// The clear dereferences closestEnemy, so it runs only when there is one.
			if (closestEnemy != null) {
				ClearClosestEnemyIfNeeded();
			}

			// Starting from the kept target, it survives only when no enemy lies in the span,
			// because smallestDistance begins at float.MaxValue and the first in-span enemy beats
			// it.
			var newEnemy = closestEnemy;
			float smallestDistance = float.MaxValue;
			float sortingPosition = GetSortPosition();
			List<SimpleEnemy> enemies = EnemyController.GetAllLiveEnemies();
			if (enemies != null) {
				foreach (var enemy in enemies) {
					// Both edges are inclusive, so an enemy exactly on an edge counts.
					if (enemy.splineFollower.GetPositionOnSpline() <= rightFollower.GetPositionOnSpline()
						&& enemy.splineFollower.GetPositionOnSpline() >= leftFollower.GetPositionOnSpline())
					{
						switch (sortPosition) {
							case SortPosition.Center:
							{
								// Absolute distance from the midpoint: with edges 0 and 10, an
								// enemy at 6 (distance 1) beats one at 3 (distance 2).
								float dist = Mathf.Abs(enemy.splineFollower.GetPositionOnSpline() - sortingPosition);
								if (dist < smallestDistance) {
									smallestDistance = dist;
									newEnemy = enemy;
								}
							}
							break;
						case SortPosition.LeftToRight:
							{
								// The distance is signed, but every in-span enemy lies at or past
								// the left edge, so it is never negative. With the left edge at 2,
								// enemies at 3 and 6 give 1 and 4, so the enemy at 3 wins.
								float dist = enemy.splineFollower.GetPositionOnSpline() - sortingPosition;
								if (dist < smallestDistance) {
									smallestDistance = dist;
									newEnemy = enemy;
								}
							}
							break;
						case SortPosition.RightToLeft:
							{
								float dist = sortingPosition - enemy.splineFollower.GetPositionOnSpline();
								// Strict less-than means that on a tie the enemy earlier in the
								// controller's list is kept.
								if (dist < smallestDistance) {
									smallestDistance = dist;
									newEnemy = enemy;
								}
							}
							break;
						}
					}
				}
			}

			closestEnemy = newEnemy;
			// Messages go out only when there is a new non-null target. Losing a target without a
			// replacement sends nothing, and the old target is told only after the new one is
			// announced.
			if (closestEnemy != null && closestEnemy != oldEnemy) {
				SendMessage(new EnemyEnteredPlayerAttackRegionMessage(this, closestEnemy));
                                if (oldEnemy != null) {
					SendMessage(new EnemyBecameNonTargetMessage(oldEnemy));
                                }
			}
		}

		protected virtual void UpdateVisuals() {
			if (edgeVisuals != null) {
				Vector3 position = edgeVisuals.transform.position;
				Vector3 followPos = position;

				// Only Left and Right move the marker; with None or Both, followPos stays at the
				// marker's own position.
				switch (stickyDirection) {
				case StickyDireciton.Left:
					followPos = leftFollower.GetPos();
					break;
				case StickyDireciton.Right:
					followPos = rightFollower.GetPos();
					break;
				}

				// The marker keeps its own y, so only x and z follow the edge.
				position.x = followPos.x;
				position.z = followPos.z;
				edgeVisuals.transform.position = position;
			}
		}
		private enum StickyDireciton{
			Left,
			Right,
			None,
			Both
		};

		private enum SortPosition{
			Center,
			LeftToRight,
			RightToLeft
		}
	}

	/// <summary>
	/// Carries no data; receivers act on its type alone.
	/// </summary>
	public class ForceIntoGameplayMessage : Dalrovik.Guts.Messages.Message {
		public ForceIntoGameplayMessage() : base() { }
        }
}
