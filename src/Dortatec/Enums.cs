/*
 * Gameplay enumerations covering attack exclusions, flags and types, upgrades, skeleton bones,
 * currencies, prefab folders, input direction, movement and recovery idles.
 */
namespace Dortatec
{
    public enum AttackExclusion
    {
        LeftArm = 0,
        RightArm = 1,
        LeftLeg = 2,
        RightLeg = 3,
        Head = 4,
        Jump = 5,
        Crouch = 6,
        MultiHit = 7,
        Power = 8,
        Counter = 9
    }

    /// <summary>
    /// The members are numbered 0 to 6 and are not powers of two, so they cannot be combined as bit
    /// flags.
    /// </summary>
    public enum AttackFlag
    {
        HighAttack = 0,
        MidAttaack = 1,
        LowAttack = 2,
        CounterAttack = 3,
        FinishingAttack = 4,
        BlockableAttack = 5,
        DodgeableAttack = 6
    }

    public enum AttackType
    {
        Punch = 0,
        Kick = 1,
        Head = 2,
        Counter = 3,
        Sword = 4,
        Pistol = 5,
        Other = 6
    }

    public enum AttackUpgrades
    {
        None = 0,
        PowerAttacks = 1,
        SuperSmashes = 2,
        WreckingBalls = 3
    }

    public enum Bones
    {
        /// <summary>
        /// None is 0, and the bones run from 1 to 16: head and neck, two torso parts, then
        /// shoulder, elbow and hand for each arm, then hip, knee and foot for each leg.
        /// </summary>
        None = 0,
        Head = 1,
        Neck = 2,
        UpperTorso = 3,
        LowerTorso = 4,
        LeftSholder = 5,
        LeftElbow = 6,
        LeftHand = 7,
        RightSholder = 8,
        RightElbow = 9,
        RightHand = 10,
        LeftHip = 11,
        LeftKnee = 12,
        LeftFoot = 13,
        RightHip = 14,
        RightKnee = 15,
        RightFoot = 16
    }

    public enum CurrencyType
    {
        Energy = 0,
        Gold = 1,
        Medals = 2,
        CommonToken = 3,
        UncommonToken = 4,
        RareToken = 5,
        BurnerToken = 6,
        /// <summary>
        /// EpicKey is 7, the last currency value.
        /// </summary>
        EpicKey = 7
    }

    public enum Folder
    {
        Friendlies = 0,
        Enemies = 1,
        Particles = 2,
        AirDrops = 3,
        Spells = 4
    }

    public enum InputDirection
    {
        Left = 0,
        Right = 1
    }

    public enum MoveType
    {
        Jumping = 0,
        Crouching = 1,
        Standing = 2,
        Superman = 3,
        Teleportation = 4,
        /// <summary>
        /// None is the last value, at 5, so a field of this type left at its default value is
        /// Jumping, not None.
        /// </summary>
        None = 5
    }

    public enum RecoveryIdleType
    {
        Jumping = 0,
        Crouching = 1,
        Punching = 2,
        Kicking = 3,
        /// <summary>
        /// As with MoveType, None is last, at 4, so the default value of this type is Jumping.
        /// </summary>
        None = 4
    }
}
