/*
 * Player subclass for scripted attack tests: input handling is empty, and GetNormalAttack returns
 * whatever attack TriggerAttack last stored. UpdateEnemy creates or moves a single SimpleEnemy at
 * a given distance along the spline to one side. TriggerAttack faces the player, starts the attack
 * order against that enemy, schedules the enemy's destruction after 2 seconds and clears the
 * reference, so the next UpdateEnemy spawns a fresh one.
 */
using Dalrovik.Guts;
using UnityEngine;

namespace Dortatec.Tests.Art
{
    public class TestPlayer : Player
    {
		[Dalrovik.Guts.Larva.Inject] public FolderManager FolderManager { get; set; }

        public GameObject enemyPrefab;
        public void SetAnimationData(AnimationData data)
        {
            animationData = data;
        }

        SimpleEnemy m_enemy;
        AnimationData.AnimationAttack.AttackVariation m_nextAttack;

        public float defaultEnemySpeed = 4f;
        /// <summary>
        /// Expects UpdateEnemy to have run since the last trigger, because m_enemy is passed to the
        /// attack and dereferenced for Destroy.
        /// </summary>
        public void TriggerAttack(AnimationData.AnimationAttack.AttackVariation attack, bool facingRight, float distance)
        {
            // Set player variation
            m_nextAttack = attack;

            // Set facing
            if (facingRight) m_playerAnim.FaceRight();
            else m_playerAnim.FaceLeft();

            // Trigger
            StartPlayerAttackOrder(facingRight, m_enemy, null);

            // Clean
            Destroy(m_enemy.gameObject, 2f);
            m_enemy = null;
        }

        protected override AnimationData.AnimationAttack.AttackVariation GetNormalAttack(float distance, AttackExclusion[] extraExclusions)
        {
            return m_nextAttack;
        }

        protected override void HandleInput()
        {
        }

        public void ResetPosIfNeeded()
        {
            // Offset for 50 percent along the current spline; the player is snapped back there
            // only when more than 20 units away.
            float position = LevelSpline.GetCurentSpline().GetSplineOffsetFromPercentage(0.5f);

            if (Mathf.Abs(splineFollower.GetPositionOnSpline() - position) > 20f)
            {
                splineFollower.SetPositionOnSpline(position);
            }
        }

        public void UpdateEnemy(bool right, float distance)
        {
            if (m_enemy == null)
            {
                GameObject enemy = enemyPrefab.InstantiatePrefab(FolderManager.GetFolder(Folder.Enemies).transform);
                m_enemy = enemy.GetComponent<SimpleEnemy>();

                if (right)
                {
                    // Init and SetPositionOnSpline get the same offset: the player's position plus
                    // distance when right, minus it when left.
                    m_enemy.Init(right, splineFollower.GetPositionOnSpline() + distance, defaultEnemySpeed);
                    m_enemy.splineFollower.SetPositionOnSpline(splineFollower.GetPositionOnSpline() + distance);
                }
                else
                {
                    m_enemy.Init(right, splineFollower.GetPositionOnSpline() - distance, defaultEnemySpeed);
                    m_enemy.splineFollower.SetPositionOnSpline(splineFollower.GetPositionOnSpline() - distance);
                }
            }
            else
            {
                if (right) m_enemy.splineFollower.SetPositionOnSpline(splineFollower.GetPositionOnSpline() + distance);
                else m_enemy.splineFollower.SetPositionOnSpline(splineFollower.GetPositionOnSpline() - distance);
            }
        }

    }
}
