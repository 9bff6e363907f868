/*
 * This file is for optimizing the parameters used to calculate difficulty.
 * This requires there be difficulty value data already existing (which
 * itself requires difficulty value exporting). Optimization MAY be
 * possible with an empty file (I haven't thought about it), but is always
 * better when there is already existing data, ESPECIALLY if the data was
 * created at START_2 (which is the final promised content before release)
 */

using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dortatec.LevelEditor {
	/// <summary>
	/// Tunes the fourteen difficulty-formula parameters so that predicted difficulty matches the
	/// recorded estDifficulty of each level, using either a per-parameter linear sweep or a
	/// whole-vector random search.
	/// </summary>
	public class DifficultyOptimizer : MonoBehaviour {

		public TextAsset levelDiffData;
		/// <summary>
		/// Stopping threshold per level; it is multiplied by the level count, so a target below
		/// what the formula can reach leaves the search running until maxIterations.
		/// </summary>
		public float targetErrorAverage;	// Usually Equal to Expected Error. Absolutely cannot be lower than max possible accuracy.
		/// <summary>
		/// Each shrink keeps (1 - shrinkFactor) of the distance on each side of the current value,
		/// so 0.25 keeps three quarters of the window.
		/// </summary>
		public float shrinkFactor;			// Factor by which search windows are shrunk upon failure to improve.
		public bool ignoreOffset;			// Either to considier diffOffset or not

		/// <summary>
		/// Also the number of random tries before all windows shrink; the sweep
		/// needs at least 2, or the Lerp fraction divides by zero.
		/// </summary>
		public int stepCount;				// Number of steps when doing Linear Sweep
		public Vector2 powerBounds;			// Bounds for all the Power calculations
		public Vector2 coeffBounds;			// Bounds for all the Coefficients
		public Vector2 weightBounds;		// Bounds for the various weighting values.

		// Number of levels, set when the level data is imported.
		[HideInInspector] public int numLevels;

		// Base values used to calculate difficulty, and the values tested when optimizing
		// NOTE: None of these should be set to zero. Division by zero will create NaN's and ruin everything.
		public float multiHitPowerBase;
		public float multiHitCoeffBase;
		public float enemyCountPowerBase;
		public float enemyCountCoeffBase;
		public float hitCountPowerBase;
		public float hitCountCoeffBase;
		public float speedPowerBase;
		public float speedCoeffBase;
		public float spawnRatePowerBase;
		public float spawnRateCoeffBase;
		public float lowSpawnRateWeightBase;
		public float highSpawnRateWeightBase;
		public float lowSpeedWeightBase;
		public float highSpeedWeightBase;

		// Private Variables used to calculate said difficulty & containing Level data.
		private float previousSum;
		private float baseError;
		private List<LevelDiffData> myLevelDiffData = new List<LevelDiffData>();
		private float lowestDifficultyValue = 1;

		// Values used for Random Search
		public int maxIterations = 10000000;
		/// <summary>
		/// Index layout shared by all four arrays: even slots 0-8 are powers and odd slots 1-9
		/// their coefficients, 10-11 the spawn-rate weights and 12-13 the speed weights.
		/// </summary>
		private float[] testValues = new float[14];
		private float[] minTestValues = new float[14];
		private float[] maxTestValues = new float[14];
		private float[] tempValues = new float[14];

		//--------------------------------------------------------------------
		// Imports Levels for calculation
		//--------------------------------------------------------------------
		private void ImportLevelData() {
			Debug.Log("Importing Level Data...");
			myLevelDiffData.Clear();
			// Every non-empty line becomes a level.
			string[] levelRows = levelDiffData.ToString().Split("\n" [0]);
			foreach(string row in levelRows) {
				if(row.Trim().Length == 0) continue;
				myLevelDiffData.Add(new LevelDiffData(row));
			}
			// numLevels divides the error totals in the logs and the export, so zero levels turns
			// those into NaN.
			numLevels = myLevelDiffData.Count;
			Debug.Log("Finished Importing " + numLevels + " Levels.");
		}

		//--------------------------------------------------------------------
		// Functions used for Random Search
		//--------------------------------------------------------------------
		private void InitializeTestValues() {
			// Values for Multi Hit Bullets
			testValues[0] = multiHitPowerBase;
			minTestValues[0] = powerBounds.x;
			maxTestValues[0] = powerBounds.y;

			testValues[1] = multiHitCoeffBase;
			minTestValues[1] = coeffBounds.x;
			maxTestValues[1] = coeffBounds.y;

			// Values for Enemy Count
			testValues[2] = enemyCountPowerBase;
			minTestValues[2] = powerBounds.x;
			maxTestValues[2] = powerBounds.y;

			testValues[3] = enemyCountCoeffBase;
			minTestValues[3] = coeffBounds.x;
			maxTestValues[3] = coeffBounds.y;

			// Values for Hit Count
			testValues[4] = hitCountPowerBase;
			minTestValues[4] = powerBounds.x;
			maxTestValues[4] = powerBounds.y;

			testValues[5] = hitCountCoeffBase;
			minTestValues[5] = coeffBounds.x;
			maxTestValues[5] = coeffBounds.y;

			// Values for Enemy Speed
			testValues[6] = speedPowerBase;
			minTestValues[6] = powerBounds.x;
			maxTestValues[6] = powerBounds.y;

			testValues[7] = speedCoeffBase;
			minTestValues[7] = coeffBounds.x;
			maxTestValues[7] = coeffBounds.y;

			// Values for Bullet Spawn Rate
			testValues[8] = spawnRatePowerBase;
			minTestValues[8] = powerBounds.x;
			maxTestValues[8] = powerBounds.y;

			testValues[9] = spawnRateCoeffBase;
			minTestValues[9] = coeffBounds.x;
			maxTestValues[9] = coeffBounds.y;

			// Weighting Values For Bullet SpawnRate
			testValues[10] = lowSpawnRateWeightBase;
			minTestValues[10] = weightBounds.x;
			maxTestValues[10] = weightBounds.y;

			testValues[11] = highSpawnRateWeightBase;
			minTestValues[11] = weightBounds.x;
			maxTestValues[11] = weightBounds.y;

			// Weightinv Values For Enemy Speed
			testValues[12] = lowSpeedWeightBase;
			minTestValues[12] = weightBounds.x;
			maxTestValues[12] = weightBounds.y;

			testValues[13] = highSpeedWeightBase;
			minTestValues[13] = weightBounds.x;
			maxTestValues[13] = weightBounds.y;
		}

		// Generates random values for all coefficients to be tested
		private void GenerateRandomTestValues() {
			for(int i = 0; i < testValues.Length; i++) {
				testValues[i] = UnityEngine.Random.Range(minTestValues[i], maxTestValues[i]);
			}
		}

		// Shrinks all the bounds.
		private void ShrinkAllRanges() {
			for(int i = 0; i < testValues.Length; i++) {
				ShrinkRange(i);
			}
		}

		// Shrinks one parameter's search window by a set factor toward its current value
		private void ShrinkRange(int index) {
			// Shrinks toward the current value, not the window centre, so the value always stays
			// inside the new window. Example: min 0, max 10, value 8, factor 0.5 gives a window of
			// 4 to 9.
			minTestValues[index] = testValues[index] - (1 - shrinkFactor) * (testValues[index] - minTestValues[index]);
			maxTestValues[index] = testValues[index] + (1 - shrinkFactor) * (maxTestValues[index] - testValues[index]);
		}

		// Replace the set values with the newly optimized values
		private void UpdateBaseValues() {
			multiHitPowerBase = testValues[0];
			multiHitCoeffBase = testValues[1];
			enemyCountPowerBase = testValues[2];
			enemyCountCoeffBase = testValues[3];
			hitCountPowerBase = testValues[4];
			hitCountCoeffBase = testValues[5];
			speedPowerBase = testValues[6];
			speedCoeffBase = testValues[7];
			spawnRatePowerBase = testValues[8];
			spawnRateCoeffBase = testValues[9];
			lowSpawnRateWeightBase = testValues[10];
			highSpawnRateWeightBase = testValues[11];
			lowSpeedWeightBase = testValues[12];
			highSpeedWeightBase = testValues[13];
		}

		// Save the values temporarily upon recording a new best guess
		private void UpdateBestGuess(float newBest) {
			// Copied element by element so that later random draws into testValues do not
			// overwrite the best guess.
			for(int i = 0; i < tempValues.Length; i++) {
				tempValues[i] = testValues[i];
			}
			previousSum = newBest;
		}

		// Commit Best Guess: before the ranges shrink and when the process ends
		private void CommitBestGuess() {
			for(int i = 0; i < testValues.Length; i++) {
				testValues[i] = tempValues[i];
			}
		}

		// Calculation Algorithm Here !!!
		private float CalculateDifficultyError(LevelDiffData thisLevel) {
			// Starts from lowestDifficultyValue, which acts as the constant floor of every
			// prediction.
			float myDifficultyValue = lowestDifficultyValue;
			float myDifficultyError = 0;
			float weightedAverage = 0;

			// Figure Estimated Difficulty Value
			myDifficultyValue += testValues[1] * Mathf.Pow(thisLevel.multiHitFactor, testValues[0]);
			myDifficultyValue += testValues[3] * Mathf.Pow(thisLevel.enemyCountFactor, testValues[2]);
			myDifficultyValue += testValues[5] * Mathf.Pow(thisLevel.hitCountFactor, testValues[4]);

			// Weighted Average For Speed and Spawn Rate
			weightedAverage = ((testValues[12] * thisLevel.lowSpeedFactor) + (testValues[13] * thisLevel.highSpeedFactor)) / (testValues[12] + testValues[13]);
			myDifficultyValue += testValues[7] * Mathf.Pow(weightedAverage, testValues[6]);

			weightedAverage = ((testValues[10] * thisLevel.lowSpawnRateFactor) + (testValues[11] * thisLevel.highSpawnRateFactor)) / (testValues[10] + testValues[11]);
			myDifficultyValue += testValues[9] * Mathf.Pow(weightedAverage, testValues[8]);

			// The offset is added to the prediction, so a level whose recorded rating has a
			// positive offset is matched against a correspondingly lower predicted value.
			myDifficultyError = myDifficultyValue - thisLevel.estDifficulty + ((ignoreOffset)? 0 : thisLevel.diffOffset);
			// Absolute error, so the totals are a sum of absolute deviations and can never go
			// negative.
			return Mathf.Abs(myDifficultyError);
		}

		//--------------------------------------------------------------------
		// Functions related to Key Value lists
		//--------------------------------------------------------------------
		// Resets the IndexList to its default values, which is incremental indices
		private void ResetIndexList(List<int> myIndexList, int size) {
			myIndexList.Clear();
			for(int i = 0; i < size; i++) {
				myIndexList.Add(i);
			}
		}

		// Selects a random key value from our key value list without repeats
		private int PopRandomIndexValue(List<int> myIndexList) {
			// If we're out of keyvalues, reinitialize our key value list.
			if(myIndexList.Count < 1) {
				// The list is refilled with the parameter indices rather than the level indices,
				// so every parameter is visited once per pass in random order.
				ResetIndexList(myIndexList, testValues.Length);
			}
			int index = UnityEngine.Random.Range(0, myIndexList.Count);
			int returnValue = myIndexList[index];
			myIndexList.RemoveAt(index);
			return returnValue;
		}

		//--------------------------------------------------------------------
		// Public Calls Here
		//--------------------------------------------------------------------
		// Runs difficulty balancing test to make sure values are equal during runtime
		public void Test() {
			bool passedTest = true;

			ImportLevelData();

			float baseValue = CalculateBaseError();
			float newValue = 0;

			for(int i = 0; i < 10000000; i++) {
				newValue = CalculateBaseError();
				if(baseValue != newValue) {
					Debug.Log("ERROR! Iteration: " + i + " Error Amt.: " + Mathf.Abs(baseValue - newValue));
					passedTest = false;
					break;
				}
			}
			if(passedTest) {
				Debug.Log("NO ERRORS");
			}
		}

		// Linear Sweep Difficulty Balancing Algorithm
		public void RunLinearSweep() {
			ImportLevelData();

			// Initialize our various search windows with values
			InitializeTestValues();

			// Following list is a list of indices that tells what order to randomize the order of coefficient changes
			List<int> randomSearchIndexList = new List<int>(numLevels);

			// Calculate our target error using the number of levels we're looking at
			float targetTotalError = targetErrorAverage * myLevelDiffData.Count;

			// Variables used for handling optimization
			float tempSum;
			float tempValue;
			bool improvementMade;
			int iterationCount = 0;
			int index;
			float bestSweepSum = 0;
			Debug.Log("Starting Linear Sweep Optimization...");

			// You must start a previous sum value and initialize the difficulty engine
			previousSum = CalculateBaseError();
			baseError = previousSum;

			// Random Start and Search. Better way to do this
			while(iterationCount < maxIterations) {
				// Pick a random index to test in a range
				index = PopRandomIndexValue(randomSearchIndexList);
				tempValue = testValues[index];
				tempSum = 0;
				improvementMade = false;

				// The running best for this sweep, so each later step must beat the best earlier
				// step and not just the previous total.
				bestSweepSum = previousSum;
				for(int i = 0; i < stepCount; i++) {
					tempSum = 0;
					// Set this index we're testing to a new value
					testValues[index] = Mathf.Lerp(minTestValues[index], maxTestValues[index], (1f * i) / (stepCount - 1));
					for(int j = 0; j < myLevelDiffData.Count; j++) {
						tempSum += CalculateDifficultyError(myLevelDiffData[j]);
						// Counts individual level evaluations, not sweeps, so maxIterations caps
						// the total number of error calculations.
						iterationCount++;
						// Stops summing once the total is already worse, because it can no longer
						// win.
						if(tempSum > bestSweepSum) {
							break;
						}
					}
					// If we manage to decrease our error with this value set, we should record it
					if(tempSum < bestSweepSum) {
						improvementMade = true;
						tempValue = testValues[index];
						bestSweepSum = tempSum;
					}
				}
				// If we managed to record an improvement with this index set to any level, update our value
				testValues[index] = tempValue;
				if(improvementMade) {
					previousSum = bestSweepSum;
				}
				else {	// If no improvement was made, then reduce our search window around the current value
					ShrinkRange(index);
				}

				// If the previous sum now satisfies our constraints, then break, otherwise just continue on 'til we meet that limit.
				if(previousSum < targetTotalError) {
					break;
				}
			}
			// The sweep writes testValues directly, so no commit step is needed before copying
			// them back to the base fields.
			UpdateBaseValues();
			Debug.Log("Completed Random Search Optimization. " + iterationCount + " iterations." +
					  "\nOrig. Error: " + (baseError / numLevels) +
					  "\nNewError: " + (previousSum / numLevels) +
					  "\nImprovement: " + ((baseError - previousSum) / numLevels));
		}

		// Random Search Difficulty Balancing Algorithm
		public void RunRandomSearch() {
			ImportLevelData();

			// Initialize our various search windows with values
			InitializeTestValues();

			// Calculate our target error using the number of levels we're looking at
			float targetTotalError = targetErrorAverage * myLevelDiffData.Count;

			// Variables used for handling optimization
			float tempSum;
			int iterationCount = 0;
			int searchStepCount = 0;
			Debug.Log("Starting Random Search Optimization...");

			// You must start a previous sum value and initialize the difficulty engine
			baseError = CalculateBaseError();
			UpdateBestGuess(baseError);

			// Random Start and Search. Better way to do this
			while(iterationCount < maxIterations) {
				tempSum = 0;
				// Draws every parameter at once from its current window.
				GenerateRandomTestValues();
				for(int i = 0; i < myLevelDiffData.Count; i++) {
					tempSum += CalculateDifficultyError(myLevelDiffData[i]);
					// Exits early once worse, so a partial sum is never recorded as the best.
					if(tempSum > previousSum) {
						break;
					}
				}
				if(tempSum < previousSum) {
					UpdateBestGuess(tempSum);
				}
				iterationCount++;
				searchStepCount++;

				// If the previous sum now satisfies our constraints, then break, otherwise just continue on 'til we meet that limit.
				if(previousSum < targetTotalError) {
					break;
				}
				// After stepCount tries, shrink our bounds around the best guess and try again
				if(searchStepCount > stepCount) {
					CommitBestGuess();
					ShrinkAllRanges();
					searchStepCount = 0;
				}
			}
			// Commit our changes after the loop ends
			CommitBestGuess();
			UpdateBaseValues();
			Debug.Log("Completed Random Search Optimization. " + iterationCount + " iterations." +
					  "\nOrig. Error: " + (baseError / numLevels) +
					  "\nNewError: " + (previousSum / numLevels) +
					  "\nImprovement: " + ((baseError - previousSum) / numLevels));
		}

		// Returns the current total error
		private float CalculateBaseError() {
			float sum = 0;

			testValues[0] = multiHitPowerBase;
			testValues[1] = multiHitCoeffBase;
			testValues[2] = enemyCountPowerBase;
			testValues[3] = enemyCountCoeffBase;
			testValues[4] = hitCountPowerBase;
			testValues[5] = hitCountCoeffBase;
			testValues[6] = speedPowerBase;
			testValues[7] = speedCoeffBase;
			testValues[8] = spawnRatePowerBase;
			testValues[9] = spawnRateCoeffBase;
			testValues[10] = lowSpawnRateWeightBase;
			testValues[11] = highSpawnRateWeightBase;
			testValues[12] = lowSpeedWeightBase;
			testValues[13] = highSpeedWeightBase;

			for(int i = 0; i < myLevelDiffData.Count; i++) {
				sum += CalculateDifficultyError(myLevelDiffData[i]);
			}
			return sum;
		}

		// Export the current difficulty coefficients as a json
		public void ExportValues() {
			Debug.Log("Exporting Difficulty Values...");
			// The average error is part of the file name; CalculateBaseError also resets
			// testValues to the base fields.
			JSONWriter.StartFile(Application.dataPath + "/Export/DiffVals_" + (CalculateBaseError()/numLevels) + ".json");
			JSONWriter.AddValue("AvgErrorValue", CalculateBaseError()/numLevels);
			JSONWriter.AddValue("MultiHitPower", multiHitPowerBase);
			JSONWriter.AddValue("MultiHitCoeff", multiHitCoeffBase);
			JSONWriter.AddValue("EnemyCountPower", enemyCountPowerBase);
			JSONWriter.AddValue("EnemyCountCoeff", enemyCountCoeffBase);
			JSONWriter.AddValue("HitCountPower", hitCountPowerBase);
			JSONWriter.AddValue("HitCountCoeff", hitCountCoeffBase);
			JSONWriter.AddValue("SpeedPower", speedPowerBase);
			JSONWriter.AddValue("SpeedCoeff", speedCoeffBase);
			JSONWriter.AddValue("SpawnRatePower", spawnRatePowerBase);
			JSONWriter.AddValue("SpawnRateCoeff", spawnRateCoeffBase);
			JSONWriter.AddValue("LowSpawnRateWeight", lowSpawnRateWeightBase);
			JSONWriter.AddValue("HighSpawnRateWeight", highSpawnRateWeightBase);
			JSONWriter.AddValue("LowSpeedWeight", lowSpeedWeightBase);
			JSONWriter.AddValue("HighSpeedWeight", highSpeedWeightBase);
			JSONWriter.EndFile();
			JSONWriter.WriteFile();
			Debug.Log("Finished Exporting Difficulty Values");
		}
	}
}
