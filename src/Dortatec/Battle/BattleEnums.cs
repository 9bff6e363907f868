namespace Dortatec.Battle
{
    /// <summary>
    /// Same members and numbers as Dortatec.LevelEditor.AirdropSpawnType, but a distinct type.
    /// </summary>
    public enum AirDropSpawnType
    {
        WaitForEnemies = 0,
        WaitForSeconds = 1
    }

    /// <summary>
    /// Collectible is 1 and Loot 2 here, the reverse of Dortatec.LevelEditor.AirdropType, so a
    /// numeric cast between them swaps these.
    /// </summary>
    public enum AirDropType
    {
        PlayerEquipment = 0,
        Collectible = 1,
        Loot = 2,
        EpicKey = 3
    }

    /// <summary>
    /// Numbering differs from Dortatec.LevelEditor.BattleType, so a numeric cast between them maps
    /// to a different member.
    /// </summary>
    public enum BattleType
    {
        Survival = 0,
        Collect = 1,
        WaveCompletion = 2,
        Score = 3,
        Extraction = 4
    }

    public enum BattleVariable
    {
        None = 0,
        Time = 1,
        Score = 2
    }

    /// <summary>
    /// Boss is 3 here but 4 in the level editor's EnemyType, where 3 is Missile.
    /// </summary>
    public enum EnemyType
    {
        Grunt = 0,
        Spear = 1,
        Brute = 2,
        Boss = 3
    }

    /// <summary>
    /// With one member at 0, an unset HudElementType reads as IncomingMissiles.
    /// </summary>
    public enum HudElementType
    {
        IncomingMissiles = 0
    }

    public enum RestrictionType
    {
        None = 0,
        HeroLevel = 1,
        Costume = 2,
        Weapon = 3,
        Ability = 4,
        Skill = 5
    }

    public enum SpellType
    {
        Missile = 0
    }

    public enum TutorialType
    {
        FreezeWhenInRange = 0
    }

    public enum Zone
    {
        Jungle = 0,
        USSFlagg = 1,
        Temple = 2
    }
}
