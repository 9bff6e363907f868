/*
 * Wires up a battle scene. InstallBindings reuses or adds the battle controllers on this object
 * and binds them, then binds a LevelSpline found under the multi-scene root if none was injected.
 * Setup binds an input controller, choosing AI input when the debug controller has AutoPlay on.
 * Begin places an extraction point from the injected battle data, then spawns the player prefab
 * and binds the new Player.
 */
using Dalrovik;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;
using Dortatec.Battle;
using UnityEngine;

namespace Dortatec
{
	public class BattleContext : MessageContext
	{
		[Inject]
		public Settings Defaults { get; set; }

		[Inject]
		public LevelSpline LevelSpline { get; set; }

		[Inject]
		public FolderManager FolderManager { get; set; }

		[Inject]
		public DebugController DebugController { get; set; }

		public Player player;

		public ExtractionPoint extractionPointPrefab;

		public TimeDilationData defaultEnemyOnHitTimeDilationData;

		public override void InstallBindings()
		{
			base.InstallBindings();

			FolderManager folderManager = gameObject.GetOrAddComponent<FolderManager>();
			Bind<FolderManager>(folderManager);

			EnemyController enemyController = gameObject.GetOrAddComponent<EnemyController>();
			enemyController.DefaultOnHitTimeDilationData = defaultEnemyOnHitTimeDilationData;
			// Bound under its interface so consumers depend on IEnemyController, not the concrete
			// component. The default hit time dilation is copied from the inspector field first.
			Bind<IEnemyController>(enemyController);

			AirDropController airDropController = gameObject.GetOrAddComponent<AirDropController>();
			Bind<AirDropController>(airDropController);

			SpellController spellController = gameObject.GetOrAddComponent<SpellController>();
			Bind<SpellController>(spellController);

			ScoreController scoreController = gameObject.GetOrAddComponent<ScoreController>();
			Bind<ScoreController>(scoreController);

			WinConditionController winConditionController = gameObject.GetOrAddComponent<WinConditionController>();
			Bind<WinConditionController>(winConditionController);

			// Bind existing LevelSpline from scene
			if (LevelSpline == null)
			{
				GameObject g = GameObject.Find(MultiSceneController.RootPath);
				if(g != null)
				{
					LevelSpline s = g.GetComponentInChildren<LevelSpline>();
					if(s != null)
					{
						// If neither the root nor a spline is found, nothing is bound.
						// LoadFromBattleData checks LevelSpline for null before using it.
						Bind<LevelSpline>(s);
					}
				}
			}
		}

		public override void Setup()
		{
			base.Setup();

			// DebugController may not be present, hence the null check. Both branches bind
			// IInputController, so consumers never see which one was chosen.
			if (DebugController != null && DebugController.AutoPlay)
			{
				AIInputController inputController = gameObject.GetOrAddComponent<AIInputController>();
				Bind<IInputController>(inputController);
			}
			else
			{
				DortatecInputController inputController = gameObject.GetOrAddComponent<DortatecInputController>();
				Bind<IInputController>(inputController);
			}
		}

		public override void Begin()
		{
			base.Begin();

			// The extraction point is placed before the player is spawned and bound.
			LoadFromBattleData();
			LoadPlayer();
		}

		private void LoadPlayer()
		{
			if (player == null)
			{
				Debug.LogError("No player specified!", this);
				return;
			}

			// The player field is a prefab. The copy is parented under this transform, then moved
			// into the Friendlies folder with its transform reset (Folder's default). The Player
			// bound afterwards is the instance's component, not the prefab's.
			GameObject playerInstance = player.gameObject.InstantiatePrefab(transform);
			if (playerInstance == null)
			{
				Debug.LogError(string.Format("Player \"{0}\" could not be loaded!", player.name), player);
				return;
			}

			FolderManager.Folder(playerInstance, Folder.Friendlies);

			Bind<Player>(playerInstance.GetComponent<Player>());
		}

		private void LoadFromBattleData()
		{
			// Without settings or battle data, no extraction point is spawned.
			if(Defaults == null || Defaults.battleData == null)
			{
				return;
			}

			BattleData bd = Defaults.battleData;
			if (bd.BattleType == BattleType.Extraction && extractionPointPrefab != null && LevelSpline != null)
			{
				// Converts the stored percentage to a 0..1 fraction, so 40 becomes 0.4 before it
				// is passed to the spline lookup.
				float percentage = Mathf.Clamp(bd.BattleTypeValue * 0.01f, 0f, 1f);
				Vector3 pos = LevelSpline.GetSplinePosFromPercentage(percentage);

				GameObject ep = extractionPointPrefab.gameObject.InstantiatePrefab(transform);
				ep.transform.position = pos;
			}
		}

		/// <summary>
		/// Injected holder for the battle currently being played, read through Defaults.
		/// </summary>
		public class Settings
		{
			public BattleData battleData;
		}
	}
}
