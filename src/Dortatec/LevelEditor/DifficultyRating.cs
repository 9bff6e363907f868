/*
 * This file is for grading the difficulty of each level as a part of the Dortatec
 * Level Editor. Values are estimated and NOT final. Do not rely too heavily
 * upon them as they are more to balance the game than guarantee quality.
 */

using UnityEngine;
using System;
using System.Globalization;

namespace Dortatec.LevelEditor {
	/// <summary>
	/// Rates a battle as the sum of weighted spawn-rate, speed and enemy-count terms, each
	/// normalised to its bounds, plus a rocket term, a mission-type term and a base value.
	/// </summary>
	public class DifficultyRating : MonoBehaviour {
		public TextAsset formulaInfo;
		
		// Bounds for Min/Max values we'll encounter for certain parts of the game
		private Vector2 enemyCountBounds;
		private Vector2 spawnRateBounds;
		private Vector2 enemySpeedBounds;
		private Vector2 enemySpeedIncrease;
		private float enemyStartSpeed;
		private float enemyEndSpeed;
		
		// Values for the difficulty of spawning each kind of enemy
		private float enemy1Diff;
		private float enemy2Diff;
		private float enemy3Diff;
		private float enemy4Diff;
		private float enemy5Diff;
		private float rocketDiff;
		
		// Difficulty Ratings and Values based on the type of battle
		private float missionNormalDiff;
		private float missionExtractionDiff;
		private float missionCollectDiff;
		private float missionBossDiff;
		private float missionSurvivalDiff;
		
		// Various constants used for calculating difficulty
		private float enemyCoeff;
		private float speedCoeff;
		private float spawnRateCoeff;
		private float minValue;
		
		// Values derived from max and min values, and yes, I know it isn't efficient to have these here as we could just calculate them.
		private float minSpawnDiff;
		private float spawnDiffRange;
		private float minSpeedDiff;
		private float speedDiffRange;
		private float minEnemyDiff;
		private float enemyDiffRange;
		
		// Whether or not our values have been set yet
		private bool valuesUpdated;
		
		//--------------------------------------------------------------------
		// Value Importer
		//--------------------------------------------------------------------
		// Upon first call, sets all the constant values. This is so we don't
		// have to have this big ol' constructor in here that overwhelms the file
		private void UpdateValues() {
			// The whole formula file is one comma list of at least 25 values, in the order read
			// below.
			string[] param = formulaInfo.ToString().Split(","[0]);
			enemyCountBounds.x =	float.Parse(param[0], CultureInfo.InvariantCulture);
			enemyCountBounds.y =	float.Parse(param[1], CultureInfo.InvariantCulture);
			spawnRateBounds.x =		float.Parse(param[2], CultureInfo.InvariantCulture);
			spawnRateBounds.y =		float.Parse(param[3], CultureInfo.InvariantCulture);
			enemySpeedBounds.x =	float.Parse(param[4], CultureInfo.InvariantCulture);
			enemySpeedBounds.y =	float.Parse(param[5], CultureInfo.InvariantCulture);
			
			enemySpeedIncrease.x =	float.Parse(param[6], CultureInfo.InvariantCulture);
			enemySpeedIncrease.y =	float.Parse(param[7], CultureInfo.InvariantCulture);
			
			enemyStartSpeed =		float.Parse(param[8], CultureInfo.InvariantCulture);
			enemyEndSpeed =			float.Parse(param[9], CultureInfo.InvariantCulture);
			
			enemy1Diff =			float.Parse(param[10], CultureInfo.InvariantCulture);
			enemy2Diff =			float.Parse(param[11], CultureInfo.InvariantCulture);
			enemy3Diff =			float.Parse(param[12], CultureInfo.InvariantCulture);
			enemy4Diff =			float.Parse(param[13], CultureInfo.InvariantCulture);
			enemy5Diff =			float.Parse(param[14], CultureInfo.InvariantCulture);
			rocketDiff =			float.Parse(param[15], CultureInfo.InvariantCulture);
			
			missionNormalDiff =		float.Parse(param[16], CultureInfo.InvariantCulture);
			missionExtractionDiff =	float.Parse(param[17], CultureInfo.InvariantCulture);
			missionCollectDiff =	float.Parse(param[18], CultureInfo.InvariantCulture);
			missionBossDiff =		float.Parse(param[19], CultureInfo.InvariantCulture);
			missionSurvivalDiff =	float.Parse(param[20], CultureInfo.InvariantCulture);
			
			enemyCoeff =			float.Parse(param[21], CultureInfo.InvariantCulture);
			speedCoeff =			float.Parse(param[22], CultureInfo.InvariantCulture);
			spawnRateCoeff =		float.Parse(param[23], CultureInfo.InvariantCulture);
			minValue =				float.Parse(param[24], CultureInfo.InvariantCulture);
			
			// Calculate other values
			minSpawnDiff =			1/spawnRateBounds.x;
			spawnDiffRange =		1/spawnRateBounds.y - minSpawnDiff;
			
			// The speed span runs from the weighted start and end speeds at the lower bounds to
			// those at the upper bounds.
			minSpeedDiff =			enemySpeedBounds.x * enemyStartSpeed + (enemySpeedBounds.x + enemySpeedIncrease.x) * enemyEndSpeed;
			speedDiffRange =		enemySpeedBounds.y * enemyStartSpeed + (enemySpeedBounds.y + enemySpeedIncrease.y) * enemyEndSpeed - minSpeedDiff;
			
			minEnemyDiff =			enemyCountBounds.x * enemy1Diff;
			// The enemy span runs from the lower count of the easiest type up to the upper count
			// of the hardest type.
			enemyDiffRange =		enemyCountBounds.y * enemy5Diff - minEnemyDiff;
			valuesUpdated = true;
		}
		
		//--------------------------------------------------------------------
		// Difficulty Calculations
		//--------------------------------------------------------------------
		// Calculates the difficulty value and returns it
		public float Difficulty(BattleData thisBattle) {
			// Values load once, on the first call; editing formulaInfo later has no effect.
			if (!valuesUpdated) {
				UpdateValues();
			}
			
			// Calculations for each of the variables
			float spawnDifficulty = ((1/thisBattle.SpawnRate()) - minSpawnDiff)/spawnDiffRange;
			float speedDifficulty = ((thisBattle.enemySpeed * enemyStartSpeed + (thisBattle.enemySpeed * thisBattle.enemySpeedRampMod) * enemyEndSpeed) - minSpeedDiff)/speedDiffRange;
			float enemyDifficulty = enemy1Diff * thisBattle.NumEnemies(1) + enemy2Diff * thisBattle.NumEnemies(2) + enemy3Diff * thisBattle.NumEnemies(3)  + enemy4Diff * thisBattle.NumEnemies(4)  + enemy5Diff * thisBattle.NumEnemies(5);
			enemyDifficulty = (enemyDifficulty - minEnemyDiff)/enemyDiffRange;
			float rocketDifficulty = thisBattle.HasRockets() ? rocketDiff : 0;
			
			// Difficulty value based on difficulty of mission
			float missionDifficulty;
			if (thisBattle.battleType == BattleType.WaveCompletion) {
				missionDifficulty = missionNormalDiff;
			}
			else if (thisBattle.battleType == BattleType.Survival) {
				missionDifficulty = missionSurvivalDiff;
			}
			else if (thisBattle.battleType == BattleType.Extraction) {
				missionDifficulty = missionExtractionDiff;
			}
			else if (thisBattle.battleType == BattleType.Collect) {
				missionDifficulty = missionCollectDiff;
			}
			else if (thisBattle.battleType == BattleType.Boss) {
				missionDifficulty = missionBossDiff;
			}
			else {
				missionDifficulty = missionNormalDiff;
			}
			
			return spawnRateCoeff * spawnDifficulty + speedCoeff * speedDifficulty + enemyCoeff * enemyDifficulty + rocketDifficulty + missionDifficulty + minValue;
		}
	}
}
