/*
 * Gameplay contracts: byte encryption, enemy queries and control, stat lookup, and objects that
 * can be targeted and hit.
 */
namespace Dortatec
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IEncryptor
    {
        byte[] Encrypt(byte[] data);
        /// <summary>
        /// Decrypt reports success through its bool result and hands back the plaintext through the
        /// out parameter, while Encrypt has no failure result.
        /// </summary>
        bool Decrypt(byte[] data, out byte[] decrypted);
    }

    public interface IEnemyController
    {
        TimeDilationData DefaultOnHitTimeDilationData { get; set; }
        bool EnemyInRangeLeft();
        bool EnemyInRangeRight();
        float DistanceToNearestEnemyRight();
        float DistanceToNearestEnemyLeft();
        /// <summary>
        /// These per-enemy queries take the enemy as an argument, while the methods above answer
        /// for the nearest enemy on each side.
        /// </summary>
        float DistanceToPlayer(SimpleEnemy enemy);
        float DistanceToEnemyInFrontOfEnemy(SimpleEnemy enemy);
        bool CanEnemyMove(SimpleEnemy enemy);
        bool CanEnemyAttack(SimpleEnemy enemy, bool isRangedAttack);
        SimpleEnemy NearestEnemyLeft();
        SimpleEnemy NearestEnemyRight();
        List<SimpleEnemy> GetAllLiveEnemies();
        /// <summary>
        /// The hits array defaults to null, so callers can spawn an enemy without passing one.
        /// </summary>
        SimpleEnemy SpawnEnemy(SimpleEnemy enemyPrefab, bool facingRight, float defaultEnemySpeed, bool[] hits = null);
        /// <summary>
        /// timeToLerp defaults to 0 when it is left out.
        /// </summary>
        void SwitchEnemySide(SimpleEnemy enemy, float distance, float timeToLerp = 0f);
        void EnemyKilled(SimpleEnemy enemy);
        void HitPlayer(SimpleEnemy enemy);
    }

    public interface IStatController
    {
        int Health { get; }
        float AttackRange { get; }
        /// <summary>
        /// Takes the base value from the caller and returns the value for the given stat type.
        /// </summary>
        float GetStat(CardData.Stat.Type statType, float baseValue);
        Currency GetCurrencyStat(Currency baseCurrency);
    }

    public interface ITargetable
    {
        void MarkToBeHit();
        float PositionOnSpline { get; }
        bool Dead { get; }
        /// <summary>
        /// instaKill defaults to false, so a normal hit is the default.
        /// </summary>
        void GetHit(AnimationData.AnimationAttack.AttackVariation attackVariation, Vector3 forcePos, DefaultData.Knockback knocback, bool instaKill = false);
        void SendMessage(Dalrovik.Guts.Messages.Message message);
    }
}
