/*
 * Drives the player character along the level spline: reading input, running, attacking targets on
 * either side, taking hits and carrying a weapon with limited uses. Each unpaused frame, Update
 * counts down invulnerability and advances the current PlayerAttack. It then either reads input or
 * counts down stun, and finally applies any run movement. Tracked input starts runs, and queued
 * input becomes attacks through Attack, which uses StartPlayerAttackOrder and GetNormalAttack to
 * pick a dash destination and an animation variation. Hit, miss, revive and lookup messages reset
 * the attack chain or timers, and state changes are announced with SendMessage.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Dortatec
{
    public class Player : MessageBehaviour, DebugText.ITextProvider
    {        
        /// <summary>
        /// Injected dependencies. Defaults, InputController, GameController and StatController are
        /// null-checked where they are used. DortatecTime, PauseController, DataController and
        /// AirDropController are dereferenced directly, so they must be injected before Update or
        /// an attack runs.
        /// </summary>
        [Inject] public Settings Defaults { get; set; }
        [Inject] public IInputController InputController { get; set; }
        [Inject] public DortatecTime DortatecTime { get; set; }
        [Inject] public PauseController PauseController { get; set; }
        [Inject] public GameController GameController { get; set; }
        [Inject] public DataController DataController { get; set; }
        [Inject] public AirDropController AirDropController { get; set; }
        [Inject] public IStatController StatController { get; set; }
        
        public BoneLinker boneLinker;
        public AnimationData animationData;
        public PlayerAttackableManager attackableManager;
                
        public GameObject pistol;
        public GameObject[] swords;

        [HideInInspector]
        public SplineFollower splineFollower;

        /// <summary>
        /// Seconds of invulnerability that StopAttack grants after an attack that was not a miss.
        /// Update counts it down using player delta time.
        /// </summary>
        public float postAttackInvulnerableTime = 0.25f;
        /// <summary>
        /// Base miss stun. Read it through MissStunTime so the StunDuration stat is applied.
        /// </summary>
        public float missStunTime = 1f;
        /// <summary>
        /// Bounds for the random fraction of the way to the attack region's far edge that
        /// StartPlayerAttackOrder uses as the dash destination. For example, 0.25 to 0.5 with the
        /// edge 8 units away puts the destination 2 to 4 units out.
        /// </summary>
        public float missDistancePercentMin = 0.25f;
        public float missDistancePercentMax = 0.5f;
        public float dashSpeed = 10f;
        public float moveSpeed = 4f;
        /// <summary>
        /// Normalized spline position, from 0 to 1, where the player spawns and where ResetPlayer
        /// puts it back. Begin overwrites it from battle data when that data is present.
        /// </summary>
        public float splineStartPercent = 0.5f;
                
        public enum Weapon
        {
            None,
            Pistol, 
            Sword
        }
        protected PlayerAnimationController m_playerAnim;
        private Animator m_anim;
        /// <summary>
        /// Uses left on the equipped weapon. EquipSword or EquipPistol sets it, and Attack
        /// decrements it, unequipping the weapon when it reaches zero.
        /// </summary>
        private int m_weaponHitsRemaining;
        /// <summary>
        /// Consecutive attack count. The hit and miss handlers reset it to zero, and
        /// GetNormalAttack compares it with each variation's attackThreshold to unlock chain
        /// attacks.
        /// </summary>
        private int m_attackChain;
        /// <summary>
        /// Both stun timers are added to with += rather than assigned, so overlapping hits or
        /// misses stack their durations.
        /// </summary>
        private float m_onHitStunTimeRemaining;
        private float m_onHitMissTimeRemaining;
        private float m_invulnerableTimeRemaining;
        /// <summary>
        /// The attack in progress, or null when there is none. StopAttack is the only place it is
        /// cleared. While it is set, it drives IsAttacking, IsInvulnerable and CanMove, and its
        /// exclusions feed MergeExclusions.
        /// </summary>
        private PlayerAttack m_currentAttack;
        Weapon m_equippedWeapon;
        public Weapon EquippedWeapon
        {
            get { return m_equippedWeapon; }
            private set
            {
                m_equippedWeapon = value;
                // The message is sent on every assignment, even when the value does not change.
                SendMessage(new PlayerEquippedWeaponChangedMessage(m_equippedWeapon));
            }
        }

        public bool IsRunning { get { return MoveDirection.HasValue; } }
        public bool StunnedByHit { get { return m_onHitStunTimeRemaining > 0; } } // Can't do anything until you know where you are in the flow
        public bool StunnedByMiss { get { return m_onHitMissTimeRemaining > 0; } } // CAN do things, but can't move in the direction you were initially going
        public bool Stunned { get { return StunnedByHit || StunnedByMiss; } }

        /// <summary>
        /// True while an attack that is not a miss is in progress, and after it ends until the
        /// postAttackInvulnerableTime countdown reaches zero. A miss gives no protection.
        /// </summary>
        public bool IsInvulnerable
        {
            get
            {
                if (m_currentAttack != null && !m_currentAttack.IsMiss)
                {
                    return true;
                }
                return m_invulnerableTimeRemaining > 0;
            }
        }

        public bool IsAttacking { get { return m_currentAttack != null; } }

        public float MoveSpeed // Use this instead of moveSpeed from anywhere outside this class, unless you're SETTING moveSpeed
        {
            get
            {
                // The inspector value is the default handed to the PlayerSpeed stat when a stat
                // controller is injected. Without one, the raw value is returned.
                float speed = moveSpeed;
                if (StatController != null)
                {
                    speed = StatController.GetStat(CardData.Stat.Type.PlayerSpeed, speed);
                }
                return speed;
            }
        }

        public float MissStunTime
        {
            get
            {
                float time = missStunTime;
                if (StatController != null)
                {
                    time = StatController.GetStat(CardData.Stat.Type.StunDuration, time);
                }
                return time;
            }
        }

        public string DebugText
        {
            get
            {
                // Built fresh on every read for the debug text overlay. The stun breakdown is only
                // listed while stunned.
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("CanMove: " + CanMove);
                builder.AppendLine("MoveDirection: " + (MoveDirection.HasValue ? MoveDirection.ToString() : string.Empty));
                if (InputController != null)
                {
                    builder.AppendLine("InputInQueue: " + InputController.HasInputInQueue);
                }
                builder.AppendLine("IsInvulnerable: " + IsInvulnerable);
                builder.AppendLine("Stunned: " + Stunned);
                if (Stunned)
                {
                    builder.AppendLine("\tStunnedByHit: " + StunnedByHit);
                    builder.AppendLine("\tStunnedByMiss: " + StunnedByMiss);
                }
                return builder.ToString();
            }
        }

        private InputDirection? m_moveDirection; // Not null if you're currently running somewhere
        public InputDirection? MoveDirection
        {
            get { return m_moveDirection; }
            private set
            {
                // The run animation stops only on the change from running to not running. Starting
                // the run animation is left to RunLeft and RunRight.
                if (!value.HasValue && m_moveDirection.HasValue)
                {
                    m_playerAnim.StopRunning();
                }
                m_moveDirection = value;
            }
        }

        private InputDirection? m_limitAttackDirection;
        public InputDirection? LimitAttackDirection
        {
            get { return m_limitAttackDirection; }
            set
            {
                // While set, HandleInput only acts on tracked input in this direction, and only
                // when that side has a valid target. Setting it flushes buffered input, so nothing
                // pressed earlier fires afterward.
                m_limitAttackDirection = value;
                if (value.HasValue && InputController != null) // If you're not null, anything in the input buffer is irrelevant
                {
                    InputController.Clear();
                }
            }
        }

        public bool CanMove
        {
            get
            {
                // CanMove is false after game over, during an attack that is neither finished nor
                // open to a follow-up, and while either stun timer is running.
                if (IsGameOver)
                {
                    return false;
                }

                if (m_currentAttack != null && !m_currentAttack.CanAttackAgain() && !m_currentAttack.IsDone()) // If you're actually fully engaged
                {
                    return false;
                }
                if (Stunned)
                {
                    return false;
                }
                return true;
            }
        }

        // Limit how far the player can go based on distance rather than time. Should act as a guard against a lot of other issues.
        public float MoveBoundsLeft
        {
            get
            {
                // The spline start is pushed inward by the attack region size. For example, spline
                // offsets 0 to 100 with a region size of 5 give a left bound of 5 and a right
                // bound of 95.
                float leftOffset = attackableManager.GetTotalRegionSize();
                var spline = LevelSpline.GetCurentSpline();
                float bounds = spline.GetSplineOffsetFromPercentage(0) + leftOffset;
                return bounds;
            }
        }

        public float MoveBoundsRight
        {
            get
            {
                // The mirror of the left bound: the spline end pulled inward by the same region
                // size.
                float rightOffset = attackableManager.GetTotalRegionSize();
                var spline = LevelSpline.GetCurentSpline();
                float bounds = spline.GetSplineOffsetFromPercentage(1) - rightOffset;
                return bounds;
            }
        }

        public bool AtMoveBoundsLeft
        {
            get
            {
                // The comparison is inclusive, so standing exactly on the bound blocks both
                // further left movement and left attacks. The right side uses >= the same way.
                return splineFollower.GetPositionOnSpline() <= MoveBoundsLeft;
            }
        }

        public bool AtMoveBoundsRight
        {
            get
            {
                return splineFollower.GetPositionOnSpline() >= MoveBoundsRight;
            }
        }

        public bool CanMoveLeft
        {
            get
            {
                // Movement is refused either by the general CanMove rules or by the bound on this
                // side.
                if (!CanMove)
                {
                    return false;
                }
                if (AtMoveBoundsLeft)
                {
                    return false;
                }
                return true;
            }
        }

        public bool CanMoveRight
        {
            get
            {
                if (!CanMove)
                {
                    return false;
                }
                if (AtMoveBoundsRight)
                {
                    return false;
                }
                return true;
            }
        }


        public ITargetable ValidTargetLeft
        {
            get
            {
                // Enemies take precedence over air drops. An air drop is returned only when the
                // attackable manager reports no valid enemy on this side. Each read re-queries
                // both sources.
                if (attackableManager.ValidEnemyLeft())
                {
                    return attackableManager.GetEnemyLeft();
                }
                AirDrop AirDrop = AirDropController.AirDropInRangeLeft();
                if (AirDrop != null)
                {
                    return AirDrop;
                }
                return null;
            }
        }

        public ITargetable ValidTargetRight
        {

            get
            {
                if (attackableManager.ValidEnemyRight())
                {
                    return attackableManager.GetEnemyRight();
                }
                AirDrop AirDrop = AirDropController.AirDropInRangeRight();
                if (AirDrop != null)
                {
                    return AirDrop;
                }
                return null;
            }
        }

        bool IsGameOver
        {
            get
            {
                // A missing GameController is treated as a game that is never over.
                if (GameController == null)
                {
                    return false;
                }
                return GameController.IsGameOver;
            }
        }

        public class Settings
        {
            /// <summary>
            /// Supplied through Defaults. Only battleData is read, and only in Begin, to override
            /// splineStartPercent.
            /// </summary>
            public Battle.BattleData battleData;

            public Settings() { }
        }

        public override void Setup()
        {
            base.Setup();
            // m_playerAnim, m_anim and splineFollower are later used without null checks, so these
            // components must exist on this object or, for the Animator, its children.
            m_playerAnim = GetComponent<PlayerAnimationController>();
            m_anim = GetComponentInChildren<Animator>();
            splineFollower = GetComponent<SplineFollower>();
        }

        public override void Begin()
        {
            base.Begin();
            // Placement happens before PlayerSpawnedMessage is sent, so listeners see the player
            // already attached, positioned and facing its initial direction.
            if (Defaults != null && Defaults.battleData != null)
            {
                splineStartPercent = Defaults.battleData.PlayerStartPositionPercent.Value;
            }
            splineFollower.AttachToSpline(LevelSpline.GetCurentSpline(), LevelSpline.GetCurentSpline().GetSplineOffsetFromPercentage(splineStartPercent));
            transform.position = splineFollower.GetPos();
            SetInitialFacing();
            SendMessage(new PlayerSpawnedMessage(this));
        }

        /// <summary>
        /// All these handlers share one priority value, MessagePriority.Default.
        /// </summary>
        [MessageAttribute(MessagePriority.Default)]
        public void OnPlayerHitMessage(PlayerHitMessage message)
        {
            // Taking a hit breaks the chain, so chain-gated variations have to be earned again.
            m_attackChain = 0;
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnPlayerMissMessage(PlayerMiss message)
        {
            // Attack sends PlayerMiss when it finds no target, which resets the chain here.
            m_attackChain = 0;
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnPlayerRevivedMessage(PlayerRevivedMessage message)
        {
            // Hacky clear all
            m_invulnerableTimeRemaining = 0;
            // Zeroing both stun timers makes Stunned false at once, and clearing MoveDirection
            // stops any run animation. Unlike ClearToAttack, this leaves the current attack
            // running.
            m_onHitStunTimeRemaining = 0;
            m_onHitMissTimeRemaining = 0;
            MoveDirection = null;
            if (InputController != null)
            {
                InputController.Clear();
            }
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnGetPlayerMessage(GetPlayerMessage message)
        {
            // The handler fills in the message rather than replying, so the sender reads Player
            // from the same message object.
            message.Player = this;
        }

        public void ClearToAttack()
        {
            // StopAttack comes first because it sets post-attack invulnerability after an attack
            // that was not a miss. The zeroing that follows then removes that invulnerability
            // again.
            StopAttack();
            // Hacky clear all
            m_invulnerableTimeRemaining = 0;
            m_onHitStunTimeRemaining = 0;
            m_onHitMissTimeRemaining = 0;
            MoveDirection = null;
            if (InputController != null)
            {
                InputController.Clear();
            }
        }

        public IEnumerator WinSequence()
        {
            // The win message is sent before the animation starts. Without a GameController the
            // coroutine ends with no wait.
            SendMessage(new PlayerStartedWinSequenceMessage());
            m_playerAnim.Win();
            if (GameController != null)
            {
                yield return new WaitForDortatecTime(DortatecTime, GameController.GameOverDelayTime);
            }

        }

        public IEnumerator LossSequence()
        {
            // Unlike WinSequence, no message is sent. Without a GameController there is no wait.
            m_playerAnim.Death();
            if (GameController != null)
            {
                yield return new WaitForDortatecTime(DortatecTime, GameController.GameOverDelayTime);
            }
        }

        public IEnumerator ReviveSequence()
        {
            // Completes on its first step and does not wait for the revive animation.
            m_playerAnim.Revive();
            yield break;
        }

        private void Update()
        {
            // While paused or after game over nothing advances: timers, the current attack and
            // movement all freeze.
            if (PauseController.Paused)
            {
                return;
            }

            if (IsGameOver)
            {
                return;
            }

            // Use this so the player animation always matches, regardless of enemy slowdown time
            float deltaTime = DortatecTime.PlayerDeltaTime;

            if (m_invulnerableTimeRemaining > 0)
            {
                // Clamped so the countdown stops at zero instead of going negative.
                m_invulnerableTimeRemaining = Mathf.Max(0, m_invulnerableTimeRemaining - deltaTime);
            }

            if (m_currentAttack != null)
            {
                // The attack is advanced before input is read, so an attack that finishes this
                // frame is cleared, and its invulnerability granted, before new input can start
                // another.
                m_currentAttack.Update(deltaTime);
                if (m_currentAttack.IsDone())
                {
                    StopAttack();
                }
            }

            if (!Stunned)
            {
                // Input is read when there is no attack, or when the current attack allows a
                // follow-up, which is how attacks chain.
                if (m_currentAttack == null || m_currentAttack.CanAttackAgain())
                {
                    HandleInput();
                }
            }
            else
            {
                // Both timers count down together. For example, hit stun 0.3 and miss stun 1 with
                // a delta of 0.5 leave 0 and 0.5, so the player is still stunned by the miss.
                m_onHitStunTimeRemaining = Mathf.Max(0, m_onHitStunTimeRemaining - deltaTime);
                m_onHitMissTimeRemaining = Mathf.Max(0, m_onHitMissTimeRemaining - deltaTime);

                // On the frame the last timer reaches zero the animation returns to idle. Until
                // then buffered input is discarded every frame, so presses made during a stun
                // never fire.
                if (!Stunned)
                {
                    m_playerAnim.TransitionToIdle();
                }
                else if (InputController != null)
                {
                    InputController.Clear();
                }
            }

            // Runs even when stunned or attacking. DoMove then drops MoveDirection because CanMove
            // is false.
            DoMove();
        }

        private void DoMove()
        {
            if (!MoveDirection.HasValue)
            {
                return;
            }

            if (!CanMove)
            {
                // Clearing through the property also stops the run animation.
                MoveDirection = null;
                return;
            }

            // Use this so the player animation always matches, regardless of enemy slowdown time
            float distance = DortatecTime.PlayerDeltaTime * MoveSpeed;

            // Right is positive along the spline and left is negative. For example, a speed of 4
            // with a player delta of 0.02 moves 0.08 or -0.08.
            switch (MoveDirection.Value)
            {
                case InputDirection.Left: distance = -distance; break;
                default: break;
            }

            MoveAttackingPlayer(distance);
        }

        public void ResetPlayer()
        {
            // Only the spline position is reset. The transform, timers, weapon and current attack
            // are left as they are.
            splineFollower.SetPositionOnSpline(LevelSpline.GetCurentSpline().GetSplineOffsetFromPercentage(splineStartPercent));
        }

        public void TakeHitLeft(float hitTime, float knockbackDistance = 0, float knockbackTime = 0)
        {
            if (IsGameOver)
            {
                return;
            }

            // Any run is cancelled. The hit time then passes through the StunDuration stat and is
            // added to any existing stun.
            MoveDirection = null;
            if (StatController != null)
            {
                hitTime = StatController.GetStat(CardData.Stat.Type.StunDuration, hitTime);
            }
            m_onHitStunTimeRemaining += hitTime;
            m_playerAnim.TakeHitLeft();
            if (InputController != null)
            {
                InputController.Clear();
            }
            // If knockbackTime exceeds the hit time, it is replaced with the hit time plus 0.1.
            // For example, hitTime 0.5 with knockbackTime 0.8 becomes 0.6.
            if (knockbackDistance > 0)
            {
                // Just in case we try to use a sloppy animation that is too short
                if (hitTime < knockbackTime)
                {
                    Debug.LogWarning(string.Format("Player: hitTime {0} is less than knockbackTime {1}. Fixing!", hitTime, knockbackTime));
                    knockbackTime = hitTime + 0.1f; // Slighty to soften it. Even though we should probably be Animation dependent...Bleugh
                }
                DoKnockback(false, knockbackDistance, knockbackTime);
            }
            // The handler in this class receives this message and resets the attack chain.
            SendMessage(new PlayerHitMessage(null));
        }
        
        /// <summary>
        /// Mirrors TakeHitLeft. Only the hit animation and the facing flag passed to DoKnockback
        /// differ.
        /// </summary>
        public void TakeHitRight(float hitTime, float knockbackDistance = 0, float knockbackTime = 0)
        {
            if (IsGameOver)
            {
                return;
            }

            MoveDirection = null;
            if (StatController != null)
            {
                hitTime = StatController.GetStat(CardData.Stat.Type.StunDuration, hitTime);
            }
            m_onHitStunTimeRemaining += hitTime;
            m_playerAnim.TakeHitRight();
            if (InputController != null)
            {
                InputController.Clear();
            }
            if (knockbackDistance > 0)
            {
                // Just in case we try to use a sloppy animation that is too short
                if (hitTime < knockbackTime)
                {
                    Debug.LogWarning(string.Format("Player: hitTime {0} is less than knockbackTime {1}. Fixing!", hitTime, knockbackTime));
                    knockbackTime = hitTime + 0.1f; // Slighty to soften it. Even though we should probably be Animation dependent...Bleugh
                }
                DoKnockback(true, knockbackDistance, knockbackTime);
            }
            SendMessage(new PlayerHitMessage(null));
        }

        private void DoKnockback(bool facingRight, float knockbackDistance, float knockbackTime)
        {
            if (knockbackDistance <= 0)
            {
                return;
            }

            // The lerp is requested before the move and runs on the enemy time scale, unlike the
            // player delta used elsewhere in this class. With no knockback time, no lerp is
            // requested.
            if (knockbackTime > 0)
            {
                splineFollower.LerpToPosition(knockbackTime, SplineFollower.TimeScale.enemy);
            }

            splineFollower.Move(-knockbackDistance, facingRight);
        }

        protected virtual void HandleInput()
        {
            if (InputController == null)
            {
                return;
            }

            // If we are in an Attack Limit, ONLY do that attack, and clear everything else out
            if (LimitAttackDirection.HasValue)
            {
                // Tracked input in another direction, or with no target on the limited side, does
                // nothing. Queued input is never read while a limit is set.
                if (InputController.HasTrackedInput)
                {
                    if (LimitAttackDirection.Value == InputController.TrackedInputDirection)
                    {
                        switch (InputController.TrackedInputDirection)
                        {
                            case InputDirection.Left:
                                {
                                    if (ValidTargetLeft != null)
                                    {
                                        AttackLeft();
                                        InputController.Clear();
                                    }
                                }; break;
                            case InputDirection.Right:
                                {
                                    if (ValidTargetRight != null)
                                    {
                                        AttackRight();
                                        InputController.Clear();
                                    }
                                }; break;
                        }
                    }
                }
                return;
            }

            if (InputController.HasTrackedInput)
            {
                // Tracked input means running. A successful run flushes the attack queue and
                // consumes the input. A refused run, because the side is blocked or has a target
                // while standing still, is pushed onto the queue so it becomes an attack below.
                bool running = false;
                switch (InputController.TrackedInputDirection)
                {
                    case InputDirection.Left: running = RunLeft(); break;
                    case InputDirection.Right: running = RunRight(); break;
                }
                if (running)
                {
                    InputController.ClearQueue(); // Clear the entire queue
                    InputController.ConsumeTrackedInput();
                    return;
                }
                else
                {
                    MoveDirection = null;
                    InputController.PushTrackedInputOntoQueue();
                }
            }
            else // If there's no input and no target, stop moving
            {
                // With no tracked input the player stops running, whether or not anything is
                // queued.
                MoveDirection = null;
            }

            // With targets on both sides, the queued input toward the nearer target is popped
            // first, and ties go to the right. For example, with the player at 10 and targets at 7
            // and 14, the distances are 3 and 4, so a queued left input wins.
            if (InputController.HasInputInQueue)
            {
                var leftTarget = ValidTargetLeft;
                var rightTarget = ValidTargetRight;

                if (leftTarget != null && rightTarget != null)
                {
                    float targetLeftPosition = leftTarget.PositionOnSpline;
                    float targetRightPosition = rightTarget.PositionOnSpline;
                    float playerPosition = splineFollower.GetPositionOnSpline();

                    float leftDistance = Mathf.Abs(targetLeftPosition - playerPosition);
                    float rightDistance = Mathf.Abs(targetRightPosition - playerPosition);

                    if (leftDistance < rightDistance)
                    {
                        if (InputController.PopLeft())
                        {
                            AttackLeft();
                        }
                        else if (InputController.PopRight())
                        {
                            AttackRight();
                        }
                    }
                    else
                    {
                        if (InputController.PopRight())
                        {
                            AttackRight();
                        }
                        else if (InputController.PopLeft())
                        {
                            AttackLeft();
                        }
                    }
                }
                else if (leftTarget != null)
                {
                    if (InputController.PopLeft())
                    {
                        AttackLeft();
                    }
                    else if (InputController.PopRight())
                    {
                        AttackRight(); // Automatically starts running towards the attack
                    }
                }
                else if (rightTarget != null)
                {
                    if (InputController.PopRight())
                    {
                        AttackRight();
                    }
                    else if (InputController.PopLeft())
                    {
                        AttackLeft(); // Automatically starts running towards the attack
                    }
                }
                else
                {
                    // With no targets, an input is popped right first, then left, but it only
                    // becomes an attack when the out flag is true.
                    bool inputAttack = false;
                    if (InputController.PopRight(out inputAttack))
                    {
                        if (inputAttack)
                        {
                            AttackRight();
                        }
                    }
                    else if (InputController.PopLeft(out inputAttack))
                    {
                        if (inputAttack)
                        {
                            AttackLeft();
                        }
                    }
                }
            }
        }

        public void AttackLeft()
        {
            // Public entry points that ignore requests after game over. The side checks happen in
            // Attack.
            if (IsGameOver)
            {
                return;
            }

            Attack(false);
        }

        public void AttackRight()
        {
            if (IsGameOver)
            {
                return;
            }

            Attack(true);
        }

        void Attack(bool facingRight)
        {
            ITargetable target = null;
            if (facingRight)
            {
                // An attack toward a side at its move bound is dropped without changing facing,
                // adding stun or using up the weapon.
                if (AtMoveBoundsRight)
                {
                    return;
                }

                m_playerAnim.FaceRight();
                target = ValidTargetRight;
            }
            else
            {
                if (AtMoveBoundsLeft)
                {
                    return;
                }

                m_playerAnim.FaceLeft();
                target = ValidTargetLeft;
            }

            // If there is NOT a valid target, run past and get stunned
            // Else, start attack to move towards the valid target
            if (target == null)
            {
                // A miss still dashes toward a random destination. It then adds miss stun, flushes
                // input and takes one use from a pistol, while swords lose nothing. On the last
                // pistol use only the pistol flag and object are reset.
                StartPlayerAttackOrder(facingRight, null);
                m_onHitMissTimeRemaining += MissStunTime;
                if (InputController != null)
                {
                    InputController.Clear();
                }
                if (EquippedWeapon == Weapon.Pistol) // Swords get an exception
                {
                    m_weaponHitsRemaining--;
                    if (m_weaponHitsRemaining <= 0)
                    {
                        EquippedWeapon = Weapon.None;
                        m_anim.SetBool("Pistol", false);
                        pistol.SetActive(false);
                    }
                }
                SendMessage(new PlayerMiss());
                return;
            }
            else if (target is SimpleEnemy) // Don't Damage stuff that's not a damage thing!
            {
                // Attacks on enemies exclude Counter variations. Any equipped weapon loses one
                // use, and at zero every weapon object and animator flag is turned off.
                StartPlayerAttackOrder(facingRight, target, new AttackExclusion[] { AttackExclusion.Counter });

                if (EquippedWeapon != Weapon.None)
                {
                    m_weaponHitsRemaining--;
                    if (m_weaponHitsRemaining <= 0)
                    {
                        EquippedWeapon = Weapon.None;
                        m_anim.SetBool("Pistol", false);
                        m_anim.SetBool("Sword", false);
                        pistol.SetActive(false);
                        foreach (GameObject go in swords)
                        {
                            go.SetActive(false);
                        }
                    }
                }
            }
            else // Not an enemy
            {
                // Other targets, such as air drops, start an attack with no extra exclusions and
                // cost no weapon use.
                StartPlayerAttackOrder(facingRight, target);
            }
        }

        public bool RunLeft()
        {
            // Returns true when the player is now, or already was, running left. Callers use false
            // to turn the input into an attack instead.
            if (!CanMoveLeft)
            {
                return false;
            } // You need to keep running in the same direction. Applies to attacking and to moving

            if (!MoveDirection.HasValue && ValidTargetLeft != null) // If this person is new to moving, clicking on a target should immediately attack, so make not moving in a direction impossible to have happen
            {
                return false;
            }

            // An existing left run returns early, so the animation is not restarted. A new run
            // ends any current attack first.
            if (MoveDirection.HasValue && MoveDirection == InputDirection.Left)
            {
                return true;
            }

            StopAttack();
            MoveDirection = InputDirection.Left;
            m_playerAnim.RunLeft();
            return true;
        }

        public bool RunRight()
        {
            // Mirror of RunLeft for the right side.
            if (!CanMoveRight)
            {
                return false;
            } // You need to keep running in the same direction. Applies to attacking and to moving

            if (!MoveDirection.HasValue && ValidTargetRight != null) // If this person is new to moving, clicking on a target should immediately attack, so make not moving in a direction impossible to have happen
            {
                return false;
            }

            if (MoveDirection.HasValue && MoveDirection == InputDirection.Right)
            {
                return true;
            }

            StopAttack();
            MoveDirection = InputDirection.Right;
            m_playerAnim.RunRight();
            return true;
        }

        private void StopAttack()
        {
            if (m_currentAttack == null)
            {
                return;
            }
            // Only attacks that were not misses grant post-attack invulnerability. Clearing the
            // attack also lifts the attack lock in CanMove.
            if (!m_currentAttack.IsMiss)
            {
                m_invulnerableTimeRemaining = postAttackInvulnerableTime;
            }
            m_currentAttack = null;
        }

        protected void StartPlayerAttackOrder(bool facingRight, ITargetable target, AttackExclusion[] exclusions = null)
        {
            DefaultData defaultData = DataController.GetByType<DefaultData>();

            // The destination is a random fraction of the way to the region's far edge on the
            // facing side. For example, player at 20, edge at 30 and fraction 0.4 give 24. It is
            // passed to the attack even when a target exists.
            float splinePosition = splineFollower.GetPositionOnSpline();
            float destination = facingRight ?
                attackableManager.GetRegionFurthestPositionOnSplineRight() :
                attackableManager.GetRegionFurthestPositionOnSplineLeft();

            float randomDestination = UnityEngine.Random.Range(missDistancePercentMin, missDistancePercentMax);
            float distanceToSpline = (destination - splinePosition) * randomDestination;


            destination = splinePosition + distanceToSpline;

            float distance = 0;
            // The distance used to pick the animation is measured to the target when there is one,
            // otherwise to the random destination.
            if (target != null)
            {
                distance = Mathf.Abs(splineFollower.GetPositionOnSpline() - target.PositionOnSpline);
            }
            else
            {
                distance = Mathf.Abs(splineFollower.GetPositionOnSpline() - destination);
            }
            
            AnimationData.AnimationAttack.AttackVariation normalAttack = GetNormalAttack(distance, exclusions);

            // The variation is chosen against the chain count from before this attack. The chain
            // then grows by one and drops by the variation's chainDecay, never below zero. For
            // example, 3 with a decay of 2 becomes 2.
            m_attackChain++;
            m_attackChain = Mathf.Max(0, m_attackChain - normalAttack.chainDecay);

            // From this point IsAttacking and IsInvulnerable are true until StopAttack runs.
            m_currentAttack = new PlayerAttack(DortatecTime, dashSpeed, destination, animationData, normalAttack, m_anim, facingRight, boneLinker, splineFollower, target, defaultData);
            SendMessage(new PlayerStartedAttackMessage(normalAttack, target));
        }

        private void MoveAttackingPlayer(float distance)
        {
            // The sign of the distance alone gives the direction, since the flag is always true.
            splineFollower.Move(distance, true);
        }

        protected virtual AnimationData.AnimationAttack.AttackVariation GetNormalAttack(float distance, AttackExclusion[] extraExclusions)
        {
            // Extra exclusions are merged with those of the attack still in progress, so a chained
            // attack can rule out variations too.
            AttackExclusion[] allExclusions = MergeExclusions(extraExclusions);

            float totalWeight = 0;
            Dictionary<AnimationData.AnimationAttack.AttackVariation, float> weightedStuff = new Dictionary<AnimationData.AnimationAttack.AttackVariation, float>();
            AnimationData.AnimationAttack.AttackVariation closestAttackVariation = null;

            // First, modify for weapon
            foreach (AnimationData.AnimationAttack attack in animationData.attacks)
            {
                 // Unarmed, every attack type except Pistol and Sword is allowed. An equipped
                 // weapon allows only its own type.
                 switch (EquippedWeapon)
                {
                    case Weapon.None:
                        if (attack.attackType == AttackType.Pistol || attack.attackType == AttackType.Sword)
                        {
                            continue;
                        } break;
                    case Weapon.Pistol:
                        if (attack.attackType != AttackType.Pistol)
                        {
                            continue;
                        } break;
                    case Weapon.Sword:
                        if (attack.attackType != AttackType.Sword)
                        {
                            continue;
                        } break;
                }

                foreach (AnimationData.AnimationAttack.AttackVariation variation in attack.variations)
                {
                    // A variation is eligible when none of its exclusions are in the merged list
                    // and the chain count has reached its threshold.
                    if (IsNotExcluded(variation, allExclusions) && // Not excluded
                        variation.attackThreshold <= m_attackChain) // Chain length is long enough to trigger this
                    {
                        // In range means the distance is at least attackDistance and strictly
                        // between min and max. Eligible variations that are out of range compete
                        // only as a fallback, where the smallest attackDistance wins.
                        if (variation.attackDistance <= distance &&
                            variation.minAttackDistance < distance &&
                            variation.maxAttackDistance > distance)
                        {
                            weightedStuff.Add(variation, variation.weight);
                            totalWeight += variation.weight;
                        }
                        else if (closestAttackVariation == null || variation.attackDistance < closestAttackVariation.attackDistance)
                        {
                            closestAttackVariation = variation;
                        }
                    }
                    
                }
            }
            // Weighted pick over in-range variations. For example, weights 1 and 3 give a total of
            // 4, and a roll of 2.5 passes the first (2.5 > 1, leaving 1.5) and picks the second.
            // Order follows the dictionary's enumeration.
            float targetWeight = UnityEngine.Random.Range(0f, totalWeight);
            foreach (KeyValuePair<AnimationData.AnimationAttack.AttackVariation, float> kvp in weightedStuff)
            {
                if (targetWeight <= kvp.Value)
                {
                    return kvp.Key;
                }
                else
                {
                    targetWeight -= kvp.Value;
                }
            }
            // The fallback is used only when nothing is in range. The result is null when no
            // variation passed the weapon, exclusion and chain filters.
            if (closestAttackVariation != null)
            {
                return closestAttackVariation;
            }
            return null;
        }

        private bool IsNotExcluded(AnimationData.AnimationAttack.AttackVariation var, AttackExclusion[] exclusions)
        {
            // Returns false on the first exclusion shared by the list and the variation. An empty
            // list lets every variation through.
            foreach (AttackExclusion exclusionSet in exclusions)
            {
                foreach (AttackExclusion exclusion in var.exclusions)
                {
                    if (exclusionSet == exclusion)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private AttackExclusion[] MergeExclusions(AttackExclusion[] extraExclusions)
        {
            // The array is sized exactly: extra exclusions first, then the current attack's. For
            // example, {Counter} plus two from the attack gives a length of 3. With neither, an
            // empty array is returned.
            int length = 0;
            if (extraExclusions != null)
            {
                length += extraExclusions.Length;
            }
            if ( m_currentAttack != null)
            {
                length += m_currentAttack.GetExclusions().Length;
            }

            AttackExclusion[] allExclusions = new AttackExclusion[length];
            if (extraExclusions != null)
            {
                int index = 0;
                for (; index < extraExclusions.Length; index++)
                {
                    allExclusions[index] = extraExclusions[index];
                }
                if (m_currentAttack != null)
                {
                    for (int i = 0; i < m_currentAttack.GetExclusions().Length; i++)
                    {
                        allExclusions[index + i] = m_currentAttack.GetExclusions()[i];
                    }
                }
            }
            else if (m_currentAttack != null)
            {
                for (int i = 0; i < m_currentAttack.GetExclusions().Length; i++)
                {
                    allExclusions[i] = m_currentAttack.GetExclusions()[i];
                }
            }
            return allExclusions;
        }

        public void EquipSword(int hits)
        {
            // Replaces any current weapon and its remaining count. The EquippedWeapon setter
            // broadcasts the change before the animator flags switch.
            pistol.SetActive(false);
            foreach (GameObject go in swords)
            {
                go.SetActive(true);
            }
            m_weaponHitsRemaining = hits;
            EquippedWeapon = Weapon.Sword;
            m_anim.SetBool("Sword", true);
            m_anim.SetBool("Pistol", false);
        }

        public void EquipPistol(int shots)
        {
            // Mirror of EquipSword, with the pistol visible, the swords hidden and the animator
            // flags swapped.
            pistol.SetActive(true);
            foreach (GameObject go in swords)
            {
                go.SetActive(false);
            }
            m_weaponHitsRemaining = shots;
            EquippedWeapon = Weapon.Pistol;
            m_anim.SetBool("Pistol", true);
            m_anim.SetBool("Sword", false);
        }

        private void SetInitialFacing()
        {
            // Faces right when DataController has no DefaultData.
            bool initialFacingRight = true; // This is questionable in this context, but fine for now, if we want to keep it

            DefaultData data = DataController.GetByType<DefaultData>();
            if (data != null)
            {
                initialFacingRight = data.player.initiallyFacingRight;
            }

            if (initialFacingRight)
            {
                m_playerAnim.FaceRight();
            }
            else
            {
                m_playerAnim.FaceLeft();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Both enter and stay forward to the attack, so TriggerEntered can be called for the
            // same target on many frames.
            InformAttackOfTrigger(other);
        }

        void OnTriggerStay(Collider other)
        {
            InformAttackOfTrigger(other);
        }

        void InformAttackOfTrigger(Collider other)
        {
            // Ignored unless an attack is in progress. Colliders whose object has no ITargetable
            // are skipped.
            if (!IsAttacking)
            {
                return;
            }

            ITargetable target = other.gameObject.GetInterface<ITargetable>();
            if (target == null)
            {
                return;
            }
            
            m_currentAttack.TriggerEntered(target);
        }
    }
}
