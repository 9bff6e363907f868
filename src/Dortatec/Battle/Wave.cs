using System;
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.PTree;

using UnityEngine;

namespace Dortatec.Battle
{
    /// <summary>
    /// Data class for information about a wave.
    /// </summary>
    public class Wave
    {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="battleData">The parent battle data.</param>
		/// <param name="data">The data.</param>
        public Wave(BattleData battleData, PTree data)
        {
            // Number of enemies
            NumEnemies = data.Get<int>("NumEnemies", 0);
            
			// Minimum spawn rate for the enemies in this wave
            EnemyMinSpawnRate = data.Get<float>("EnemyMinSpawnRate", 0.0f);

			// Maximum spawn rate for the enemies in this wave
            EnemyMaxSpawnRate = data.Get<float>("EnemyMaxSpawnRate", 0.0f);

			// Enemy speed will default to the parent battle data enemy speed if not specified
            EnemySpeed = new RangeValue(data, "EnemySpeed", battleData.EnemySpeed);

            // Get (optional) hud element
            HudElementType hudElement;
            // AddHudElement stays null when the key is absent.
            if (data.TryGetAndConvert("AddHudElement", out hudElement))
            {
                AddHudElement = hudElement;
            }

            // Get (optional) tutorial data
            PTree tutorialData = data.Get<PTree>("Tutorial", null);
            if (tutorialData != null)
            {
                // Tutorial stays null for waves without a tutorial block.
                Tutorial = new TutorialData(tutorialData);
            }

            // Duration this wave will be on screen for
            Duration = new RangeValue(data, "Duration", new RangeValue(0.0f));
            try {
                // SpawnOffset is optional. When the key is missing the exception is swallowed and
                // the property stays null, so callers must check for null.
                SpawnOffset = new RangeValue(data, "SpawnOffset", null);
            } catch (RangeValue.VariableNotFoundException) { }

			// Enemies to spawn
            IList enemies = data.Get<IList>("Enemies", null);
            // Enemies is never null. A wave without an "Enemies" list gets an empty one.
            if (enemies != null)
            {
                Enemies = new List<Enemy>(enemies.Count);
                foreach (PTree enemy in enemies)
                {
                    Enemies.Add(new Enemy(enemy));
                }
            }
            else
            {
                Enemies = new List<Enemy>();
            }
        }
        
        /// <summary>
        /// Number of enemies
        /// </summary>
        public int NumEnemies { get; private set; }

        /// <summary>
        /// Enemies to spawn
        /// </summary>
        public List<Enemy> Enemies { get; private set; }
        
        /// <summary>
        /// Minimum spawn rate of enemies
        /// </summary>
        public float EnemyMinSpawnRate { get; private set; }
        
        /// <summary>
        /// Maximum spawn rate of enemies
        /// </summary>
        public float EnemyMaxSpawnRate { get; private set; }

        /// <summary>
        /// Speed of enemies
        /// </summary>
        public RangeValue EnemySpeed { get; private set; }

        /// <summary>
        /// Hud element to be shown (null if none)
        /// </summary>
        public HudElementType? AddHudElement { get; private set; }
        
        /// <summary>
        /// Tutorial data of this wave
        /// </summary>
        public TutorialData Tutorial { get; private set; }

        /// <summary>
        /// Duration of this wave
        /// </summary>
        public RangeValue Duration { get; private set; }

        /// <summary>
        /// Offset from the finger with which enemies get spawned.
        /// </summary>
        public RangeValue SpawnOffset { get; private set; }
    }

    /// <summary>
    /// Data class for a loop of waves.
    /// </summary>
    public class WaveLoop
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="battleData">Parent battle data.</param>
		/// <param name="data">The data.</param>
        public WaveLoop(BattleData battleData, PTree data)
        {
            int loops = 0;
            // A "Loops" key marks a loop block, whose waves sit under "Wave". Without it, the node
            // itself is read as one wave that plays once.
            if (data.TryGet<int>("Loops", out loops))
            {
                // This throws if a loop block has no "Wave" list.
                IList conv = data.Get<IList>("Wave");

                Waves = new List<Wave>(conv.Count);
                foreach (PTree current in conv)
                {
                    Waves.Add(new Wave(battleData, current));
                }
            }
            else
            {
                // No loop - just a single wave that gets played once.
                loops = 1;
                Waves = new List<Wave>() { new Wave(battleData, data) };
            }
            Loops = loops;
        }

        /// <summary>
        /// Amount of times the wave should loop.
        /// </summary>
        public int Loops { get; private set; }

        /// <summary>
        /// List of waves in the loop.
        /// </summary>
        public List<Wave> Waves { get; private set; }
    }
}
