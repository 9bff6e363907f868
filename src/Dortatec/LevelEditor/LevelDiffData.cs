using System;
using UnityEngine;

namespace Dortatec.LevelEditor {
    /// <summary>
    /// One level row: nine comma-separated floats in the order of the fields below, with the
    /// recorded difficulty and its offset last.
    /// </summary>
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
            string[] param = csvLevelData.Split(","[0]);

            // float.Parse uses the current culture, so a locale with a comma decimal separator
            // will misread these values.
            lowSpawnRateFactor  = float.Parse(param[0]);
            highSpawnRateFactor = float.Parse(param[1]);
            lowSpeedFactor      = float.Parse(param[2]);
            highSpeedFactor     = float.Parse(param[3]);
            multiHitFactor      = float.Parse(param[4]);
            hitCountFactor      = float.Parse(param[5]);
            enemyCountFactor    = float.Parse(param[6]);
            estDifficulty       = float.Parse(param[7]);
            diffOffset          = float.Parse(param[8]);
        }
    }
}
