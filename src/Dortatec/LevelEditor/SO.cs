/*
 * Turns one comma-separated level row into a battle description and writes it out as indented JSON
 * text. A LevelData parsed from the row goes to BattleData.ConvertLevelData, which picks the
 * battle type, random targets and start position, lays the enemies out as one loop of waves, and
 * sets the air drops and the nodes reached on completion. BattleData.ToJSON then builds enemy
 * groups for each wave and walks Node, BattleLoop, BattleWave, EnemyGroup, HitSpec, AirDrop and
 * OnComplete, each appending its part through the static JSONWriter. JSONWriter holds the only
 * shared state, one output string and one indent, so StartFile has to run before any ToJSON, and
 * EndFile then WriteFile after.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;

using Dortatec.LevelEditor;

namespace Dortatec.LevelEditor
{
	public class BattleData : MonoBehaviour
	{
		/// <summary>
		/// Parsed from the level code in ConvertLevelData; it also seeds OnComplete and names the
		/// export file.
		/// </summary>
		public Node battleNode;
        /// <summary>
        /// When this is left empty, ToJSON writes the text generated by BattleText instead.
        /// </summary>
        public string battleText = string.Empty;
        public int battleRewardXP;
        public int battleRewardGold;
        public int battleRewardMedals;

		public BattleType battleType;
		/// <summary>
		/// What this holds depends on the type: seconds to survive for Survival, a value from 75 to
		/// 89 for Extraction, a rounded point target for Score. ConvertLevelData does not set it
		/// for other types.
		/// </summary>
		public int battleTypeValue;

		public BattleVariable battleVariable;
		public int battleVariableValue;

		public RestrictionType restrictionType;
		public int restrictionTypeValue;

		/// <summary>
		/// Set as a random fraction: 0.1–0.3 for Extraction and 0.3–0.7 for every other type.
		/// </summary>
		public float playerStartPositionPercent;
		public float enemySpeed;
		public float enemySpeedRampMod;
		/// <summary>
		/// Written to JSON only when enemySpeedRampMod exceeds 1.
		/// </summary>
		public float enemySpeedRampTime = 60;

		public BattleLoop[] battleLoops;

		/// <summary>
		/// All four slots must be set before ToJSON, because ToJSON calls ToJSON on every slot;
		/// ConvertLevelData fills all four in each branch.
		/// </summary>
		public AirDrop[] airDrops = new AirDrop[4];

		public OnComplete onComplete;

        private float levelSpawnRate;
        private int minPerfectScore;
        private int maxPerfectScore;
        private float difficultyValue;
        private static Dictionary<string, int> aph;

		/// <summary>
		/// Fills every battle field from one parsed row. The start position,
		/// Survival/Extraction/Score targets, rocket split and rocket count come from
		/// UnityEngine.Random, so two calls on the same row can give different battles.
		/// </summary>
		public void ConvertLevelData( LevelData thisLevel )
		{
			// Sizes the single loop's wave array: 1 for a plain battle, 2 with a boss, 6 with
			// rockets, 7 with both. Each branch below fills exactly that many slots.
			int waveCount = 1;
			int[] enemyCounts1 = new int[] { 0, 0, 0, 0, 0 };
			int[] enemyCounts2 = new int[] { 0, 0, 0, 0, 0 };
			int waveListIndex = 0;

			this.battleNode = new Node( thisLevel.levelCode );
			this.battleType = StringToMissionType( thisLevel.battleType );
			this.battleRewardXP = thisLevel.xpReward;
			this.battleRewardGold = thisLevel.scReward;
			this.battleRewardMedals = thisLevel.hcReward;

			this.enemySpeed = thisLevel.enemySpeed;
			this.enemySpeedRampMod = thisLevel.speedMod;
			this.battleLoops = new BattleLoop[1];

			if( this.battleType == BattleType.Extraction )
			{
				this.playerStartPositionPercent = UnityEngine.Random.Range( 0.1f, 0.3f );
			}
			else
			{
				this.playerStartPositionPercent = UnityEngine.Random.Range( 0.3f, 0.7f );
			}

			if( this.battleType == BattleType.Boss )
			{
				waveCount += 1;
			}

			if( thisLevel.hasRockets )
			{
				waveCount += 5;

				// With rockets, each enemy type is split between an opening wave and a closing
				// wave, with a random 25–75% share going to the first.
				float splitPercent = UnityEngine.Random.Range( 0.25f, 0.75f );

				for( int i = 0; i < enemyCounts1.Length; i++ )
				{
					// The cast truncates, so any remainder goes to the second wave. Example: split
					// 0.4 and 7 enemies gives 2 in the first wave and 5 in the second.
					enemyCounts1[ i ] = (int)( splitPercent * thisLevel.enemyCounts[ i ] );
					enemyCounts2[ i ] = thisLevel.enemyCounts[ i ] - enemyCounts1[ i ];
				}
			}
			else
			{
				for( int i = 0; i < enemyCounts1.Length; i++ )
				{
					enemyCounts1[ i ] = thisLevel.enemyCounts[ i ];
				}
			}
			
			if( this.battleType == BattleType.Survival )
			{
				// The integer form of Random.Range excludes its upper bound, so this gives 45, 60,
				// 75 or 90 seconds.
				this.battleTypeValue = 15 * UnityEngine.Random.Range( 3, 7 );
			}
			else if( this.battleType == BattleType.Extraction )
			{
				// Integer range, so 75 to 89 inclusive.
				this.battleTypeValue = UnityEngine.Random.Range( 75, 90 );
			}
			else if( this.battleType == BattleType.Score )
			{
				// The target is 75–90% of the averaged perfect score. Example: an average of 4900
				// scaled by 0.8 gives 3920.
				this.battleTypeValue = (int)( UnityEngine.Random.Range( 0.75f, 0.9f ) * AveragePerfectScore( thisLevel ) );

				// Rounds down to whole hundreds below 1000 and to whole thousands above it, so 870
				// becomes 800 and 3920 becomes 3000.
				if( this.battleTypeValue < 1000 )
				{
					this.battleTypeValue = ( this.battleTypeValue / 100 ) * 100;
				}
				else
				{
					this.battleTypeValue = ( this.battleTypeValue / 1000 ) * 1000;
				}
			}

			// A requirement of 0 or 1 leaves restrictionType and its value untouched, so ToJSON
			// skips BattleRequirements for them only if they are still None.
			if( thisLevel.levelReq > 1 )
			{
				this.restrictionType = RestrictionType.HeroLevel;
				this.restrictionTypeValue = thisLevel.levelReq;
			}

			// Slot 0 always holds the first (or only) share of the normal enemies, at the row's
			// spawn rate bounds.
			this.battleLoops[ 0 ] = new BattleLoop( 0, waveCount );
			this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( enemyCounts1, 0, 0, thisLevel.spawnRateBounds.x, thisLevel.spawnRateBounds.y, Vector2.zero, 0, string.Empty );
			waveListIndex++;
			
			if( thisLevel.hasRockets )
			{
				// With rockets, slots 1–4 are: a 1.5 s pause, a 2.5 s wave that adds the
				// IncomingMissiles HUD element, a rocket wave, and a 1 s pause.
				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 0, 0, 0, 0, Vector2.zero, 1.5f, string.Empty );
				waveListIndex++;

				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 0, 0, 0, 0, Vector2.zero, 2.5f, "IncomingMissiles" );
				waveListIndex++;

				// Spawns 7 to 14 rockets (integer range), at double the row's spawn intervals,
				// with a ±5 spawn offset.
				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 0, UnityEngine.Random.Range( 7, 15 ), 2.0f * thisLevel.spawnRateBounds.x, 2.0f * thisLevel.spawnRateBounds.y, new Vector2( -5f, 5f ), 0, string.Empty );
				waveListIndex++;

				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 0, 0, 0, 0, Vector2.zero, 1, string.Empty );
			}
			else if( this.battleType == BattleType.Boss )
			{
				// Without rockets, the boss wave goes in slot 1 with 10 boss hits and no other
				// enemies.
				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 10, 0, thisLevel.spawnRateBounds.x, thisLevel.spawnRateBounds.y, Vector2.zero, 0, string.Empty );
			}

			// This advances even when nothing was written.
			waveListIndex++;

			// With rockets, slot 5 gets the remainder of the split enemies, and a boss (if any)
			// follows in slot 6.
			if( thisLevel.hasRockets )
			{
				this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( enemyCounts2, 0, 0, thisLevel.spawnRateBounds.x, thisLevel.spawnRateBounds.y, Vector2.zero, 0, string.Empty );
				waveListIndex++;

				if( this.battleType == BattleType.Boss )
				{
					this.battleLoops[ 0 ].battleWaves[ waveListIndex ] = new BattleWave( null, 10, 0, thisLevel.spawnRateBounds.x, thisLevel.spawnRateBounds.y, Vector2.zero, 0, string.Empty );
				}
			}

			if( this.battleType == BattleType.Survival )
			{
				// Survival drops wait for seconds; every other type waits for enemies.
				// AirDrop.ToJSON later multiplies these fraction ranges by the survival time or by
				// the total enemy count.
				this.airDrops[ 0 ] = new AirDrop( AirdropType.PlayerEquipment, AirdropSpawnType.WaitForSeconds, new Vector2( 0.15f, 0.3f ), 0, Vector2.zero );
				this.airDrops[ 1 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForSeconds, new Vector2( 0.15f, 0.3f ), 0.5f, Vector2.zero );
				this.airDrops[ 2 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForSeconds, new Vector2( 0.35f, 0.55f ), 0.5f, Vector2.zero );
				this.airDrops[ 3 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForSeconds, new Vector2( 0.6f, 0.85f ), 0.5f, Vector2.zero );
			}
			else if( this.battleType == BattleType.Boss )
			{
				this.airDrops[ 0 ] = new AirDrop( AirdropType.PlayerEquipment, AirdropSpawnType.WaitForEnemies, new Vector2( 0.1f, 0.25f ), 0, Vector2.zero );
				this.airDrops[ 1 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.1f, 0.25f ), 0.5f, Vector2.zero );
				this.airDrops[ 2 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.3f, 0.5f ), 0.5f, Vector2.zero );
				this.airDrops[ 3 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.55f, 0.7f ), 0.5f, Vector2.zero );
			}
			else
			{
				this.airDrops[ 0 ] = new AirDrop( AirdropType.PlayerEquipment, AirdropSpawnType.WaitForEnemies, new Vector2( 0.15f, 0.3f ), 0, Vector2.zero );
				this.airDrops[ 1 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.15f, 0.3f ), 0.5f, Vector2.zero );
				this.airDrops[ 2 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.35f, 0.55f ), 0.5f, Vector2.zero );
				this.airDrops[ 3 ] = new AirDrop( AirdropType.Loot, AirdropSpawnType.WaitForEnemies, new Vector2( 0.6f, 0.85f ), 0.5f, Vector2.zero );
			}
			
			// The completion target is computed from the node just parsed, so battleNode must be
			// set first, as it is above.
			this.onComplete = new OnComplete( this.battleNode );
		}

		/// <summary>
		/// Estimates a perfect score from the row's five enemy counts, scored at 100, 250, 500, 750
		/// and 1000 each. Each pass keeps a running total that grows by (index + 1) × count per
		/// type, and multiplies each type's count and score by the midpoint of its span. The first
		/// pass goes from the last type down, the second from the first type up, and the result is
		/// the mean of the two. Example: counts {2,0,0,0,1} give 4400 and 5400, so the method
		/// returns 4900.
		/// </summary>
		private int AveragePerfectScore( LevelData thisLevel )
		{
			int averageMinScore = 0;
			int averageMaxScore = 0;
			int rangeLength = 1;
			int rangeStart = rangeLength;
			int[] scorePerEnemy = new int[] { 100, 250, 500, 750, 1000 };

			for( int enemyIndex = 4; enemyIndex >= 0; enemyIndex-- )
			{
				rangeLength += (enemyIndex + 1) * thisLevel.enemyCounts[ enemyIndex ];
				// The midpoint is halved with integer division before the multiplication. Example:
				// (1 + 6) / 2 is 3, not 3.5.
				averageMinScore += ( rangeStart + rangeLength ) / 2 * thisLevel.enemyCounts[ enemyIndex ] * scorePerEnemy[ enemyIndex ];
				rangeStart = rangeLength;
			}

			rangeLength = 1;
			rangeStart = rangeLength;

			for( int enemyIndex = 0; enemyIndex < 5; enemyIndex++ )
			{
				rangeLength += (enemyIndex + 1) * thisLevel.enemyCounts[ enemyIndex ];
				averageMaxScore += ( rangeStart + rangeLength ) / 2 * thisLevel.enemyCounts[ enemyIndex ] * scorePerEnemy[ enemyIndex ];
				rangeStart = rangeLength;
			}

			return ( averageMaxScore + averageMinScore ) / 2;
		}

		/// <summary>
		/// Rebuilds the wave's enemyGroups from its counts. The three normal groups get spawn
		/// chances that are shares of the non-special enemies; the Missile and Boss groups each get
		/// 1.0.
		/// </summary>
		public void CreateEnemyGroups( BattleWave thisWave )
		{
			// A wave with no enemies, rockets or boss, such as a pause wave, keeps enemyGroups as
			// it was, so its JSON normally has no Enemies array.
			if( thisWave.NumEnemies( true ) == 0 )
			{
				return;
			}

			// The divisor leaves out rockets and the boss. In a rocket-only wave it is 0, so all
			// three shares are 0/0 = NaN; NaN > 0f is false, so only the Missile group is made.
			float grunt = 1.0f * thisWave.enemy1Count / thisWave.NumEnemies();
			float spear = 1.0f * ( thisWave.enemy2Count + thisWave.enemy3Count ) / thisWave.NumEnemies();
			float brute = 1.0f * ( thisWave.enemy4Count + thisWave.enemy5Count ) / thisWave.NumEnemies();

			// Group slots are counted with the same tests that guard each block below, so
			// groupIndex never runs past the array.
			int numEnemyGroups = ( grunt > 0f ? 1 : 0 ) + ( spear > 0f ? 1 : 0 ) + ( brute > 0f ? 1 : 0 ) + ( thisWave.rocketCount > 0 ? 1 : 0 ) + ( thisWave.bossHits > 0 ? 1 : 0 );
			thisWave.enemyGroups = new EnemyGroup[ numEnemyGroups ];
			
			int groupIndex = 0;
			int hitIndex = 0;

			if( grunt > 0f )
			{
				thisWave.enemyGroups[ groupIndex ] = new EnemyGroup( EnemyType.Grunt, grunt, 0 );
				groupIndex++;
			}

			if( spear > 0f )
			{
				// Example: counts {6,2,2,0,0} give Grunt 0.6 and Spear 0.4, and Spear gets hit
				// specs (2, 0.5) and (3, 0.5).
				thisWave.enemyGroups[ groupIndex ] = new EnemyGroup( EnemyType.Spear, spear, ( thisWave.enemy2Count > 0 ? 1 : 0 ) + ( thisWave.enemy3Count > 0 ? 1 : 0 ) );
				
				if( thisWave.enemy2Count > 0 )
				{
					thisWave.enemyGroups[ groupIndex ].hitSpecs[ hitIndex ] = new HitSpec( 2, 1.0f * thisWave.enemy2Count / ( thisWave.enemy2Count + thisWave.enemy3Count ) );
					hitIndex++;
				}

				if( thisWave.enemy3Count > 0 )
				{
					thisWave.enemyGroups[ groupIndex ].hitSpecs[ hitIndex ] = new HitSpec( 3, 1.0f * thisWave.enemy3Count / ( thisWave.enemy2Count + thisWave.enemy3Count ) );
					hitIndex++;
				}

				groupIndex++;
			}

			if( brute > 0f )
			{
				thisWave.enemyGroups[ groupIndex ] = new EnemyGroup( EnemyType.Brute, brute, ( thisWave.enemy4Count > 0 ? 1 : 0 ) + ( thisWave.enemy5Count > 0 ? 1 : 0 ) );
				// This reset is needed because the Spear block may have advanced hitIndex into a
				// different group's array.
				hitIndex = 0;
				
				if( thisWave.enemy4Count > 0 )
				{
					thisWave.enemyGroups[ groupIndex ].hitSpecs[ hitIndex ] = new HitSpec( 4, 1.0f * thisWave.enemy4Count / ( thisWave.enemy4Count + thisWave.enemy5Count ) );
					hitIndex++;
				}

				if( thisWave.enemy5Count > 0 )
				{
					thisWave.enemyGroups[ groupIndex ].hitSpecs[ hitIndex ] = new HitSpec( 5, 1.0f * thisWave.enemy5Count / ( thisWave.enemy4Count + thisWave.enemy5Count ) );
					hitIndex++;
				}

				groupIndex++;
			}

			if( thisWave.rocketCount > 0 )
			{
				thisWave.enemyGroups[ groupIndex ] = new EnemyGroup( EnemyType.Missile, 1.0f, 0 );

				groupIndex++;
			}

			if( thisWave.bossHits > 0 )
			{
				hitIndex = 0;

				thisWave.enemyGroups[ groupIndex ] = new EnemyGroup( EnemyType.Boss, 1.0f, 1 );
				// The boss group gets one hit spec whose number is the wave's bossHits, for
				// example 10.
				thisWave.enemyGroups[ groupIndex ].hitSpecs[ hitIndex ] = new HitSpec( thisWave.bossHits, 1.0f );
				hitIndex++;
			}
		}

		/// <summary>
		/// Appends the whole battle object to JSONWriter's current output; the writer must already
		/// be started. Enemy groups are rebuilt on every call from the current wave counts.
		/// </summary>
		public void ToJSON()
		{
			for( int i = 0; i < battleLoops.Length; i++ )
			{
				for( int j = 0; j < battleLoops[ i ].battleWaves.Length; j++ )
				{
					CreateEnemyGroups( battleLoops[ i ].battleWaves[ j ] );
				}
			}

			JSONWriter.StartObject( "Battle" );

			battleNode.ToJSON();

			JSONWriter.NewLine();

			if( battleText == string.Empty )
			{
				JSONWriter.AddValue( "BattleText", this.BattleText() );
			}
			else
			{
				JSONWriter.AddValue( "BattleText", battleText );
			}

			JSONWriter.AddValue( "BattleRewardXP", battleRewardXP );
			JSONWriter.AddValue( "BattleRewardGold", battleRewardGold );
			JSONWriter.AddValue( "BattleRewardMedals", battleRewardMedals );

			JSONWriter.NewLine();

			// Boss battles are exported under the WaveCompletion type name; their boss wave sets
			// them apart.
			JSONWriter.AddValue( "BattleType", ( battleType == BattleType.Boss ? "WaveCompletion" : battleType.ToString() ) );
			JSONWriter.AddValue( "BattleTypeValue", battleTypeValue );

			JSONWriter.NewLine();

			JSONWriter.AddValue( "BattleVariable", battleVariable.ToString() );
			JSONWriter.AddValue( "BattleVariableValue", battleVariableValue );

			JSONWriter.NewLine();

			JSONWriter.AddValue( "RestrictionType", restrictionType.ToString() );
			JSONWriter.AddValue( "RestrictionTypeValue", restrictionTypeValue );

			if( restrictionType != RestrictionType.None )
			{
				JSONWriter.AddValue( "BattleRequirements", this.BattleRequirements() );
			}

			JSONWriter.NewLine();

			JSONWriter.AddValue( "PlayerStartPositionPercent", playerStartPositionPercent );

			JSONWriter.NewLine();

			// Only Extraction battles write a fixed spawn bias of 0.6.
			if( battleType == BattleType.Extraction )
			{
				JSONWriter.AddValue( "SpawnBias", 0.6f );
				JSONWriter.NewLine();
			}

			JSONWriter.AddValue( "EnemySpeed", enemySpeed );

			// The ramp time and proficiency flag are written together with the ramp mod, and only
			// when the mod exceeds 1.
			if( enemySpeedRampMod > 1 )
			{
				JSONWriter.AddValue( "EnemySpeedRampMod", enemySpeedRampMod );
				JSONWriter.AddValue( "EnemySpeedRampTime", enemySpeedRampTime );
				JSONWriter.AddValue( "IgnorePlayerProficiency", 1 );
			}

			JSONWriter.NewLine();
			JSONWriter.StartArray( "Waves" );

			if( battleType == BattleType.Survival || battleType == BattleType.Extraction )
			{
				// This changes the model: after export, loop 0 stays at -1 for Survival and
				// Extraction, which makes BattleLoop.ToJSON wrap its waves in a Loops object.
				this.battleLoops[ 0 ].loops = -1;
			}
			
			for( int i = 0; i < battleLoops.Length; i++ )
			{
				battleLoops[ i ].ToJSON();
			}

			JSONWriter.EndArray();
			JSONWriter.StartArray( "AirDrops" );

			// Scale for the air-drop fractions: survival seconds for Survival, the total of normal
			// enemies otherwise.
			int numEnemies = ( battleType == BattleType.Survival ? battleTypeValue : NumEnemies() );

			for( int i = 0; i < airDrops.Length; i++ )
			{
				airDrops[ i ].ToJSON( numEnemies );
			}

			JSONWriter.EndArray();

			onComplete.ToJSON();

			JSONWriter.EndObject();
		}

		public string Filename()
		{
			// Example: a Jungle node at depth 2, node 3 gives dataPath +
			// "/Export/Jungle_02_03.json".
			return Application.dataPath + "/Export/" + battleNode.LevelCode() + ".json";
		}

		/// <summary>
		/// Maps the sheet's type column to BattleType; "Normal" means WaveCompletion. An unknown
		/// string logs an error and falls back to WaveCompletion.
		/// </summary>
		private BattleType StringToMissionType( string thisString )
		{
			BattleType thisBattleType = BattleType.WaveCompletion;

			switch ( thisString )
			{
				case "Normal":
				{
					thisBattleType = BattleType.WaveCompletion;
				}
				break;

				case "Boss":
				{
					thisBattleType = BattleType.Boss;
				}
				break;

				case "Survival":
				{
					thisBattleType = BattleType.Survival;
				}
				break;

				case "Collect":
				{
					thisBattleType = BattleType.Collect;
				}
				break;
				
				case "Extraction":
				{
					thisBattleType = BattleType.Extraction;
				}
				break;
				
				case "Score":
				{
					thisBattleType = BattleType.Score;
				}
				break;

				default:
				{
					Debug.LogError( "StringToMissionType received unknown battletype string!" );
				}
				break;
			}

			return thisBattleType;
		}

		/// <summary>
		/// Builds the default objective text from the battle type and its values. An unknown type
		/// logs an error and returns an empty string.
		/// </summary>
		public string BattleText()
		{
			string battleText = String.Empty;

			switch ( battleType )
			{
				case Dortatec.LevelEditor.BattleType.WaveCompletion:
				{
					battleText = "Defeat " + NumEnemies() + " enemies";
				}
				break;

				case Dortatec.LevelEditor.BattleType.Boss:
				{
					battleText = "Defeat Storm Shadow";
				}
				break;
				
				case Dortatec.LevelEditor.BattleType.Survival:
				{
					battleText = "Survive for " + battleTypeValue + " seconds";
				}
				break;

				case Dortatec.LevelEditor.BattleType.Collect:
				{
					battleText = "Collect Stuff";
				}
				break;
				
				case Dortatec.LevelEditor.BattleType.Extraction:
				{
					battleText = "Get to the extraction point";
				}
				break;
				
				case Dortatec.LevelEditor.BattleType.Score:
				{
					// The "#,#" format groups thousands with the current culture's separator, for
					// example 3000 as "3,000" where that separator is a comma.
					string battleScore = battleTypeValue.ToString( "#,#" );
					battleText = "Score " + battleScore + " points";
				}
				break;

				default:
				{
					Debug.LogError( "Unknown mission type passed to BattleText()" );
				}
				break;
			}

			return battleText;
		}

		/// <summary>
		/// Only HeroLevel has text; any other type logs an error and returns an empty string.
		/// </summary>
		public string BattleRequirements()
		{
			string battleReqText = string.Empty;

			switch ( restrictionType )
			{
				case Dortatec.LevelEditor.RestrictionType.HeroLevel:
				{
					battleReqText = "Hero Level " + restrictionTypeValue;
				}
				break;

				default:
				{
					Debug.LogError( "Unsupported restriction type passed to BattleRequirements()" );
				}
				break;
			}

			return battleReqText;
		}

		/// <summary>
		/// Counts the five normal enemy types in every wave of every loop; rockets and bosses are
		/// left out.
		/// </summary>
		public int NumEnemies()
		{
			int totalEnemies = 0;

			for( int i = 0; i < battleLoops.Length; i++ )
			{
				for( int j = 0; j < battleLoops[ i ].battleWaves.Length; j++ )
				{
					totalEnemies += battleLoops[ i ].battleWaves[ j ].NumEnemies();
				}
			}

			return totalEnemies;
		}

		/// <summary>
		/// Sums one enemy type across all waves. Values 1 to 4 pick that type, and any other value,
		/// not just 5, picks the fifth.
		/// </summary>
		public int NumEnemies( int hitCount )
		{
			int totalEnemies = 0;

			for( int i = 0; i < battleLoops.Length; i++ )
			{
				for( int j = 0; j < battleLoops[ i ].battleWaves.Length; j++ )
				{
					if( hitCount == 1 )
					{
						totalEnemies += battleLoops[ i ].battleWaves[ j ].enemy1Count;
					}
					else if( hitCount == 2 )
					{
						totalEnemies += battleLoops[ i ].battleWaves[ j ].enemy2Count;
					}
					else if( hitCount == 3 )
					{
						totalEnemies += battleLoops[ i ].battleWaves[ j ].enemy3Count;
					}
					else if( hitCount == 4 )
					{
						totalEnemies += battleLoops[ i ].battleWaves[ j ].enemy4Count;
					}
					else
					{
						totalEnemies += battleLoops[ i ].battleWaves[ j ].enemy5Count;
					}
				}
			}

			return totalEnemies;
		}

		/// <summary>
		/// Averages the min and max spawn rates over the waves whose min rate is positive. Each
		/// such wave adds two values and raises the divisor by two, so waves {1, 3} and {2, 2} give
		/// 8 / 4 = 2.
		/// </summary>
		public float SpawnRate()
		{
			float avgSpawnRate = 0;
			int numWaves = 0;

			for( int i = 0; i < battleLoops.Length; i++ )
			{
				for( int j = 0; j < battleLoops[ i ].battleWaves.Length; j++ )
				{
					if( battleLoops[ i ].battleWaves[ j ].enemyMinSpawnRate > 0 )
					{
						avgSpawnRate += battleLoops[ i ].battleWaves[ j ].enemyMinSpawnRate + battleLoops[ i ].battleWaves[ j ].enemyMaxSpawnRate;
						numWaves += 2;
					}
				}
			}

			return avgSpawnRate / numWaves;
		}

		/// <summary>
		/// Returns true on the first wave with a rocket, searching every loop.
		/// </summary>
		public bool HasRockets()
		{
			for( int i = 0; i < battleLoops.Length; i++ )
			{
				for( int j = 0; j < battleLoops[ i ].battleWaves.Length; j++ )
				{
					if( battleLoops[ i ].battleWaves[ j ].rocketCount > 0 )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// These bounds are stored and returned only through PerfectScore; ConvertLevelData's Score
		/// target does not use them.
		/// </summary>
		public void SetScoreBounds( int minPerfect, int maxPerfect )
		{
			 minPerfectScore = minPerfect;
			 maxPerfectScore = maxPerfect;
		}

		public int PerfectScore( bool isMax )
		{
			return ( isMax ? maxPerfectScore : minPerfectScore );
		}
	}

	[Serializable]
	public class Node
	{
		public Zone zone;
		public int depth;
		public int node;

		/// <summary>
		/// Parses a code of slash-separated parts: zone letter, depth, node. Example: "J/2/3" gives
		/// Jungle, depth 2, node 3. Fewer than three parts gives Zone.NULL with zeros.
		/// </summary>
		public Node( string levelCode )
		{
			string[] dataParts = levelCode.Split( "/"[ 0 ] );

			if( dataParts.Length < 3 )
			{
				zone = Zone.NULL;
				depth = 0;
				node = 0;

				return;
			}

			if( dataParts[ 0 ] == "J" )
			{
				zone = Zone.Jungle;
			}
			else if( dataParts[ 0 ] == "F" )
			{
				zone = Zone.USSFlagg;
			}
			else
			{
				// Any zone letter other than J or F falls through to Temple.
				zone = Zone.Temple;
			}

			// Int32.Parse throws on a part that is not a whole number, so a malformed code fails
			// the conversion here.
			depth = Int32.Parse( dataParts[ 1 ] );
			node = Int32.Parse( dataParts[ 2 ] );
		}

		public Node( Zone newZone, int newDepth, int newNode )
		{
			zone = newZone;
			depth = newDepth;
			node = newNode;
		}

		/// <summary>
		/// Steps through five nodes per depth. Example: node 5 at depth 2 leads to node 1 at depth
		/// 3. A node above 5 or a depth above 10 returns a NULL node.
		/// </summary>
		public Node NextNode()
		{
			if( node > 5 || depth > 10 )
			{
				return new Node( Zone.NULL, 0, 0 );
			}
			else if( node == 5 )
			{
				return new Node( zone, depth + 1, 1 );
			}

			return new Node( zone, depth, node + 1 );
		}

		public void ToJSON()
		{
			// A NULL node writes nothing, leaving its enclosing JSON object empty.
			if( zone == Zone.NULL )
			{
				return;
			}

			JSONWriter.AddValue( "Zone", zone.ToString() );
			// The model counts from 1, but the JSON counts from 0: depth 2, node 3 is written as 1
			// and 2.
			JSONWriter.AddValue( "Depth", ( depth - 1 ) );
			JSONWriter.AddValue( "Node", ( node - 1 ) );
		}

		public string LevelCode()
		{
			// Two-digit padding, so Jungle, depth 2, node 3 gives "Jungle_02_03".
			return zone.ToString() + "_" + depth.ToString( "d2" ) + "_" + node.ToString( "d2" );
		}
	}

	[Serializable]
	public class BattleLoop
	{
		public int loops;
		public BattleWave[] battleWaves;

		public BattleLoop( int loopCount, int waveCount )
		{
			loops = loopCount;
			battleWaves = new BattleWave[ waveCount ];
		}

		/// <summary>
		/// A loop count of 0 writes its waves straight into the enclosing Waves array. Any other
		/// count, including the -1 set for Survival and Extraction, wraps them in an object that
		/// carries Loops and its own Wave array.
		/// </summary>
		public void ToJSON()
		{
			if( loops != 0 )
			{
				JSONWriter.StartObject();
				JSONWriter.AddValue( "Loops", loops );
				JSONWriter.StartArray( "Wave" );
			}

			for( int i = 0; i < battleWaves.Length; i++ )
			{
				battleWaves[ i ].ToJSON();
			}

			if( loops != 0 )
			{
				JSONWriter.EndArray();
				JSONWriter.EndObject();
			}
		}
	}

	[Serializable]
	public class AirDrop
	{
		public AirdropType airdropType;
		public AirdropSpawnType spawnType;
		public Vector2 spawnTypeValue;
		public float spawnChance;
		public Vector2 spawnOffset;

		public AirDrop( AirdropType myType, AirdropSpawnType dropSpawnType, Vector2 spawnVals, float chance, Vector2 offset )
		{
			airdropType = myType;
			spawnType = dropSpawnType;
			spawnTypeValue = spawnVals;
			spawnChance = chance;
			spawnOffset = offset;
		}

		/// <summary>
		/// The spawn range fractions are multiplied by scaleValue and written as truncated
		/// integers. Example: 100 enemies and (0.15, 0.3) give "15, 30".
		/// </summary>
		public void ToJSON( int scaleValue )
		{
			JSONWriter.StartObject();
			JSONWriter.AddValue( "Type", airdropType.ToString() );
			JSONWriter.AddValue( "SpawnType", spawnType.ToString() );
			JSONWriter.AddValue( "SpawnTypeValue", scaleValue * spawnTypeValue );

			// A zero chance or a zero offset is left out of the JSON, so the equipment drop, built
			// with chance 0, never writes SpawnChance.
			if( spawnChance != 0 )
			{
				JSONWriter.AddValue( "SpawnChance", spawnChance );
			}

			if( spawnOffset != Vector2.zero )
			{
				JSONWriter.AddValue( "SpawnOffset", spawnOffset );
			}

			JSONWriter.EndObject();
		}
	}

	[Serializable]
	public class OnComplete
	{
		public Node selectNode;
		public Node[] unlockNodes;

		public OnComplete( Node thisNode )
		{
			// NextNode is called twice, so the select target and the unlock entry are separate but
			// equal nodes.
			selectNode = thisNode.NextNode();
			unlockNodes = new Node[ 1 ];
			unlockNodes[ 0 ] = thisNode.NextNode();
		}

		public void ToJSON()
		{
			JSONWriter.StartObject( "OnCompletion" );

			// MoveToDepth is written only when the next node starts a new depth, and uses the
			// zero-based depth. A NULL next node has node 0 and skips it.
			if( selectNode.node == 1 )
			{
				JSONWriter.AddValue( "MoveToDepth", selectNode.depth - 1 );
			}
			
			JSONWriter.NewLine();

			JSONWriter.StartObject( "SelectNode" );
			selectNode.ToJSON();
			JSONWriter.EndObject();

			if( unlockNodes != null )
			{
				JSONWriter.StartArray( "UnlockNodes" );

				for( int i = 0; i < unlockNodes.Length; i++ )
				{
					JSONWriter.StartObject();
					unlockNodes[ i ].ToJSON();
					JSONWriter.EndObject();
				}

				JSONWriter.EndArray();
			}

			JSONWriter.EndObject();
		}
	}

	/// <summary>
	/// One spreadsheet row as typed fields; a BattleData reads it only through ConvertLevelData.
	/// </summary>
	public class LevelData
	{
		public string levelCode;
		public string battleType;
		public Vector2 spawnRateBounds;
		public float enemySpeed;
		public float speedMod;
		public int[] enemyCounts = new int[ 5 ];
		public bool hasRockets;
		public int xpReward;
		public int scReward;
		public int hcReward;
		public int levelReq;

		public LevelData( string csvLevelData )
		{
			// A plain split on commas, so at least 16 columns are needed and no field may contain
			// a comma. A short row throws when an index is out of range.
			string[] levelDataArray = csvLevelData.Split( ","[ 0 ] );
			
			levelCode = levelDataArray[ 0 ];
			battleType = levelDataArray[ 1 ];

			// The sheet's decimals are read with the invariant culture, as its columns are
			// comma-separated.
			spawnRateBounds.x = float.Parse( levelDataArray[ 2 ], CultureInfo.InvariantCulture );
			spawnRateBounds.y = float.Parse( levelDataArray[ 3 ], CultureInfo.InvariantCulture );
			enemySpeed = float.Parse( levelDataArray[ 4 ], CultureInfo.InvariantCulture );
			speedMod = float.Parse( levelDataArray[ 5 ], CultureInfo.InvariantCulture );

			enemyCounts[ 0 ] = Int32.Parse( levelDataArray[ 6 ] );
			enemyCounts[ 1 ] = Int32.Parse( levelDataArray[ 7 ] );
			enemyCounts[ 2 ] = Int32.Parse( levelDataArray[ 8 ] );
			enemyCounts[ 3 ] = Int32.Parse( levelDataArray[ 9 ] );
			enemyCounts[ 4 ] = Int32.Parse( levelDataArray[ 10 ] );

			// Only an exact 1 in this column turns rockets on; 0, 2 or any other number leaves
			// them off.
			hasRockets = Int32.Parse( levelDataArray[ 11 ] ) == 1;

			xpReward = Int32.Parse( levelDataArray[ 12 ] );
			scReward = Int32.Parse( levelDataArray[ 13 ] );
			hcReward = Int32.Parse( levelDataArray[ 14 ] );
			levelReq = Int32.Parse( levelDataArray[ 15 ] );
		}
	}

	[Serializable]
	public class BattleWave
	{
		public int enemy1Count;
		public int enemy2Count;
		public int enemy3Count;
		public int enemy4Count;
		public int enemy5Count;
		public int bossHits;
		public int rocketCount;
		public float enemyMinSpawnRate;
		public float enemyMaxSpawnRate;
		public Vector2 spawnOffset;
		public float duration;
		public string hudElement;

		public EnemyGroup[] enemyGroups;

		/// <summary>
		/// A null count array leaves all five enemy counts at 0, as used for pause, HUD, rocket and
		/// boss waves.
		/// </summary>
		public BattleWave( int[] enemyCounts, int boss, int rocket, float enemyMinSpawn, float enemyMaxSpawn, Vector2 offset, float time, string hudType )
		{
			if( enemyCounts != null )
			{
				enemy1Count = enemyCounts[ 0 ];
				enemy2Count = enemyCounts[ 1 ];
				enemy3Count = enemyCounts[ 2 ];
				enemy4Count = enemyCounts[ 3 ];
				enemy5Count = enemyCounts[ 4 ];
			}

			bossHits = boss;
			rocketCount = rocket;
			enemyMinSpawnRate = enemyMinSpawn;
			enemyMaxSpawnRate = enemyMaxSpawn;
			spawnOffset = offset;
			duration = time;
			hudElement = hudType;
		}

		/// <summary>
		/// With specials, a boss counts as one enemy whatever its hit total, while each rocket
		/// counts once. Example: a wave with 10 boss hits and nothing else gives 1.
		/// </summary>
		public int NumEnemies( bool includeSpecials = false )
		{
			return enemy1Count + enemy2Count + enemy3Count + enemy4Count + enemy5Count + ( includeSpecials ? ( bossHits > 0 ? 1 : 0 ) + rocketCount : 0 );
		}

		public void ToJSON()
		{
			JSONWriter.StartObject();
			// The written total includes specials, so rocket and boss waves report a non-zero
			// count.
			JSONWriter.AddValue( "NumEnemies", NumEnemies( true ) );
			
			if( enemyGroups != null )
			{
				JSONWriter.StartArray( "Enemies" );

				for( int i = 0; i < enemyGroups.Length; i++ )
				{
					enemyGroups[ i ].ToJSON();
				}

				JSONWriter.EndArray();
			}
			
			// Spawn rates are written as a pair, gated on the min rate alone, so pause waves built
			// with rate 0 omit both.
			if( enemyMinSpawnRate > 0 )
			{
				JSONWriter.AddValue( "EnemyMinSpawnRate", enemyMinSpawnRate );
				JSONWriter.AddValue( "EnemyMaxSpawnRate", enemyMaxSpawnRate );
			}
			
			if( spawnOffset != Vector2.zero )
			{
				JSONWriter.AddValue( "SpawnOffset", spawnOffset );
			}
			
			if( duration > 0 )
			{
				JSONWriter.AddValue( "Duration", duration );
			}
			
			if( hudElement != string.Empty )
			{
				JSONWriter.AddValue( "AddHudElement", hudElement );
			}

			JSONWriter.EndObject();
		}
	}

	public class EnemyGroup
	{
		public EnemyType enemyType;
		public float spawnChance;
		public HitSpec[] hitSpecs;

		/// <summary>
		/// Hit specs are left null when the count is 0, and then ToJSON omits the Hits array.
		/// </summary>
		public EnemyGroup( EnemyType myType, float myChance, int hitSpecCount )
		{
			enemyType = myType;
			spawnChance = myChance;

			if( hitSpecCount > 0 )
			{
				hitSpecs = new HitSpec[ hitSpecCount ];
			}
		}

		public void ToJSON()
		{
			JSONWriter.StartObject();
			JSONWriter.AddValue( "Type", enemyType.ToString() );
			JSONWriter.AddValue( "SpawnChance", spawnChance );
			
			if( hitSpecs != null )
			{
				JSONWriter.StartArray( "Hits" );

				for( int i = 0; i < hitSpecs.Length; i++ )
				{
					hitSpecs[ i ].ToJSON();
				}

				JSONWriter.EndArray();
			}
			
			JSONWriter.EndObject();
		}
	}

	public class HitSpec
	{
		/// <summary>
		/// Set to the enemy type number 2–5 for Spear and Brute groups, or to the wave's bossHits
		/// for the Boss group.
		/// </summary>
		public int num;
		public float chance;

		public HitSpec( int numHits, float spawnChance )
		{
			num = numHits;
			chance = spawnChance;
		}

		public void ToJSON()
		{
			JSONWriter.StartObject();
			JSONWriter.AddValue( "Num", num );
			JSONWriter.AddValue( "Chance", chance );
			JSONWriter.EndObject();
		}
	}

	/// <summary>
	/// Builds JSON text in one static string. Every value and every close appends a trailing comma
	/// and newline, and each close trims that trailing run off the text before it, so the last
	/// member of an object or array has no comma.
	/// </summary>
	public static class JSONWriter
	{
		private static string indentString = string.Empty;
		private static string outputString = string.Empty;
		private static string filePath = string.Empty;
		
		/// <summary>
		/// Resets the buffer and indent and opens the root brace, so starting again discards
		/// anything not yet written out with WriteFile.
		/// </summary>
		public static void StartFile( string path )
		{
			JSONWriter.filePath = path;
			JSONWriter.indentString = string.Empty;
			JSONWriter.outputString = "{\n";

			JSONWriter.IncreaseIndent();
		}

		public static void WriteFile()
		{
			// Writes the buffer as it stands, so EndFile has to run first for the root brace to be
			// closed.
			File.WriteAllText( JSONWriter.filePath, JSONWriter.outputString );
		}

		private static void IncreaseIndent()
		{
			JSONWriter.indentString += "\t";
		}

		private static void DecreaseIndent()
		{
			// The guard keeps unbalanced closes from failing; the indent just stays at zero.
			if( JSONWriter.indentString.Length > 0 )
			{
				JSONWriter.indentString = JSONWriter.indentString.Substring( 1 );
			}
		}

		public static void AddValue( string name, int value )
		{
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\": " + value + ",\n";
		}

		public static void AddValue( string name, float value )
		{
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\": " + value + ",\n";
		}

		public static void AddValue( string name, Vector2 value )
		{
			// A Vector2 is written as a quoted pair of truncated integers. Example: (-5.0, 5.0)
			// becomes "-5, 5".
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\": \"" + (int) value.x + ", " + (int) value.y + "\",\n";
		}

		public static void AddValue( string name, string value )
		{
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\": \"" + value + "\",\n";
		}

		public static void StartObject()
		{
			JSONWriter.outputString += JSONWriter.indentString + "{\n";
			JSONWriter.IncreaseIndent();
		}
		
		public static void StartObject( string name )
		{
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\":\n";
			JSONWriter.outputString += JSONWriter.indentString + "{\n";
			JSONWriter.IncreaseIndent();
		}
		
		public static void EndObject()
		{
			char[] trimChars = new char[ 2 ];
			trimChars[ 0 ] = ',';
			trimChars[ 1 ] = '\n';

			// TrimEnd strips every trailing comma and newline, which also removes blank lines left
			// by NewLine just before a close.
			JSONWriter.outputString = JSONWriter.outputString.TrimEnd( trimChars ) + "\n";

			JSONWriter.DecreaseIndent();
			// The close also takes a trailing comma; the next close, or EndFile, trims it if
			// nothing follows.
			JSONWriter.outputString += JSONWriter.indentString + "},\n";
		}

		public static void StartArray()
		{
			JSONWriter.outputString += JSONWriter.indentString + "[\n";
			JSONWriter.IncreaseIndent();
		}

		public static void StartArray( string name )
		{
			JSONWriter.outputString += JSONWriter.indentString + "\"" + name + "\":\n";
			JSONWriter.outputString += JSONWriter.indentString + "[\n";
			JSONWriter.IncreaseIndent();
		}

		public static void EndArray()
		{
			char[] trimChars = new char[ 2 ];
			trimChars[ 0 ] = ',';
			trimChars[ 1 ] = '\n';

			JSONWriter.outputString = JSONWriter.outputString.TrimEnd( trimChars ) + "\n";

			JSONWriter.DecreaseIndent();
			JSONWriter.outputString += JSONWriter.indentString + "],\n";
		}

		public static void NewLine()
		{
			JSONWriter.outputString += "\n";
		}

	    /// <summary>
	    /// Closes the root brace opened by StartFile after trimming the last trailing comma;
	    /// nothing is written to disk until WriteFile.
	    /// </summary>
	    public static void EndFile()
	    {
			char[] trimChars = new char[ 2 ];
			trimChars[ 0 ] = ',';
			trimChars[ 1 ] = '\n';

			JSONWriter.outputString = JSONWriter.outputString.TrimEnd( trimChars ) + "\n";

			JSONWriter.DecreaseIndent();
			JSONWriter.outputString += "}";
	    }
	}
}
