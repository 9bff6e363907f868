/*
 * This file is for exporting custom level data. It does not (yet) apply to
 * arena levels, and I probably won't bother writing an exporter for them
 * as they are deprecated in favor of Hero Missions.
 */

using UnityEngine;

namespace Dortatec.LevelEditor {
	public class LevelExporter : MonoBehaviour {
		private BattleData[] battleDataArray;
		
		//--------------------------------------------------------------------
		// Level Exporter Methods
		//--------------------------------------------------------------------
		// Exports all children battle data
		public void ExportAllLevels() {
			Debug.Log("Exporting Level Data...");
			
			// Only active children found at export time are included, with BattleData on this
			// object itself.
			battleDataArray = gameObject.GetComponentsInChildren<BattleData>();
			for(int i = 0; i < battleDataArray.Length; i++) {
				// Each level gets its own StartFile, EndFile and WriteFile cycle; ToJSON must
				// write between StartFile and EndFile.
				JSONWriter.StartFile(battleDataArray[i].Filename());
				battleDataArray[i].ToJSON();
				JSONWriter.EndFile();
				JSONWriter.WriteFile();
			}
			Debug.Log("Finished Exporting " + battleDataArray.Length + " Levels.");
		}
	}
}
