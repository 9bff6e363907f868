/*
 * This file is for importing level data that has already been exported using
 * either this level editor or the standard level editor. These can be re-imported
 * and able to be exported twice. NOTE: THIS IS A DYNAMIC PROCESS, IT IS NOT
 * CONSIDERED "NORMAL".
 */

using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dortatec.LevelEditor {
	/// <summary>
	/// Rebuilds the editor hierarchy from exported level rows: one child GameObject with BattleData
	/// per row.
	/// </summary>
	public class LevelImporter : MonoBehaviour {
		// Where we put our level files
		public TextAsset levelDataFile;
		
		// Our Imported List of Level Data
		private List<LevelData> myLevelData = new List<LevelData>();
		
		//--------------------------------------------------------------------
		// Imports Levels for calculation
		//--------------------------------------------------------------------
		public void ImportLevelData() {
			Debug.Log("Importing Level Data...");
			myLevelData.Clear();
			// Every non-empty newline-separated row becomes a LevelData.
			string[] levelRows = levelDataFile.ToString().Split("\n" [0]);
			foreach(string row in levelRows) {
				if(row.Trim().Length == 0) continue;
				myLevelData.Add(new LevelData(row));
			}
			Debug.Log("Finished Importing " + myLevelData.Count + " Levels.");
		}
		
		//--------------------------------------------------------------------
		// Converts Level Data from the standard format to this editor's format
		//--------------------------------------------------------------------
		public void ConvertLevelData() {
			Debug.Log("Converting Level Data...");
			for(int i = 0; i < myLevelData.Count; i++) {
				// The child is named from the level code as converted by Node.
				GameObject thisRoot = new GameObject((new Node(myLevelData[i].levelCode)).LevelCode());
				thisRoot.transform.parent = transform;
				
				BattleData myData = thisRoot.AddComponent<BattleData>();
				myData.ConvertLevelData(myLevelData[i]);
			}
			Debug.Log("Finished Converting " + myLevelData.Count + " Levels.");
		}
		//--------------------------------------------------------------------
		// Public Call to Import in Data
		//--------------------------------------------------------------------
		public void ImportLevels() {
			// Converting reads the list filled by the import, so the import must run first.
			ImportLevelData();
			ConvertLevelData();
		}
	}
}
