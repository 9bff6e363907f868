namespace Dortatec.LevelEditor
{
    /// <summary>
    /// Distinct type from Dortatec.Battle.AirDropSpawnType despite matching numbers.
    /// </summary>
    public enum AirdropSpawnType
    {
        WaitForEnemies = 0,
        WaitForSeconds = 1
    }

    /// <summary>
    /// Loot is 1 and Collectible 2, the reverse of Dortatec.Battle.AirDropType.
    /// </summary>
    public enum AirdropType
    {
        PlayerEquipment = 0,
        Loot = 1,
        Collectible = 2,
        EpicKey = 3
    }

    /// <summary>
    /// WaveCompletion is 0 here, and Boss has no counterpart in Dortatec.Battle.BattleType.
    /// </summary>
    public enum BattleType
    {
        WaveCompletion = 0,
        Boss = 1,
        Survival = 2,
        Collect = 3,
        Extraction = 4,
        Score = 5
    }

    public enum BattleVariable
    {
        None = 0,
        Time = 1,
        Score = 2
    }

    /// <summary>
    /// Missile takes 3, pushing Boss to 4 compared with Dortatec.Battle.EnemyType.
    /// </summary>
    public enum EnemyType
    {
        Grunt = 0,
        Spear = 1,
        Brute = 2,
        Missile = 3,
        Boss = 4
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

    /// <summary>
    /// NULL is 3 and has no match in Dortatec.Battle.Zone; the other three values line up.
    /// </summary>
    public enum Zone
    {
        Jungle = 0,
        USSFlagg = 1,
        Temple = 2,
        NULL = 3
    }
}
