/*
 * Parses one comma-separated row of nine floats into the per-level factors, target difficulty and
 * offset that DifficultyOptimizer scores each candidate parameter set against; columns map to
 * fields in declaration order.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Dortatec.LevelEditor {
    public class LevelDiffData {
        public float lowSpawnRateFactor;
        public float highSpawnRateFactor;
        public float lowSpeedFactor;
        public float highSpeedFactor;
        public float multiHitFactor;
        public float hitCountFactor;
        public float enemyCountFactor;
        public float estDifficulty;
        public float diffOffset;

        public LevelDiffData(string csvLevelData) {
            // A row with fewer than nine columns throws IndexOutOfRangeException, and extra
            // columns are ignored; trailing whitespace such as a carriage return on the last field
            // is accepted by float.Parse.
            string[] param = csvLevelData.Split(","[0]);

            // Values are parsed with the invariant culture, so the dot decimal separator is
            // read the same under any locale.
            lowSpawnRateFactor  = float.Parse(param[0], CultureInfo.InvariantCulture);
            highSpawnRateFactor = float.Parse(param[1], CultureInfo.InvariantCulture);
            lowSpeedFactor      = float.Parse(param[2], CultureInfo.InvariantCulture);
            highSpeedFactor     = float.Parse(param[3], CultureInfo.InvariantCulture);
            multiHitFactor      = float.Parse(param[4], CultureInfo.InvariantCulture);
            hitCountFactor      = float.Parse(param[5], CultureInfo.InvariantCulture);
            enemyCountFactor    = float.Parse(param[6], CultureInfo.InvariantCulture);
            estDifficulty       = float.Parse(param[7], CultureInfo.InvariantCulture);
            diffOffset          = float.Parse(param[8], CultureInfo.InvariantCulture);
        }
    }
}
