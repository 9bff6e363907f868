using System.Linq;
using Dortatec;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// What the battle's scene files and prefabs hold, built as objects (the engine assets are not
	/// written): the levels "Jungle" and "HUD" of JungleBattleMultiScene, and the battle screen's
	/// dialog prefabs, which a test gives to ModalData. Only what the code reads is built; art
	/// stays null. Prefabs are templates under an inactive top-level holder, so they neither wake
	/// nor start, and their clones come out active.
	/// </summary>
	public static class BattleScene
	{
		/// <summary>
		/// Registers the levels "Jungle" and "HUD"; the data set gives the assets the prefabs refer
		/// to (AnimationData, MultihitData, TimeDilationData).
		/// </summary>
		public static void Register(DataSet data)
		{
			EngineLoop.RegisterLevel("Jungle", () => Jungle(data));
			EngineLoop.RegisterLevel("HUD", () => Hud());
		}

		/// <summary>
		/// The battle level: "Jungle" with BattleContext (the player prefab, the enemies' hit time
		/// dilation), DataControlledSpawner (Grunt and Spear prefabs), AirDropController (an air drop
		/// prefab per type) and the level spline of <see cref="LevelSplineScene"/>.
		/// </summary>
		public static GameObject Jungle(DataSet data)
		{
			GameObject holder = Holder("JunglePrefabs");

			GameObject jungle = new GameObject("Jungle");
			BattleContext context = jungle.AddComponent<BattleContext>();
			context.player = Player(holder, data.items.OfType<AnimationData>().First());
			context.defaultEnemyOnHitTimeDilationData = data.items.OfType<TimeDilationData>().First();

			MultihitData multihit = data.items.OfType<MultihitData>().First();
			DataControlledSpawner spawner = jungle.AddComponent<DataControlledSpawner>();
			spawner.enemyPrefabs = new[] { Enemy(holder, Dortatec.Battle.EnemyType.Grunt, multihit), Enemy(holder, Dortatec.Battle.EnemyType.Spear, multihit) };

			AirDropController airDrops = jungle.AddComponent<AirDropController>();
			airDrops.lootAirDropPrefab = AirDrop<LootAirDrop>(holder);
			airDrops.epicKeyAirDropPrefab = AirDrop<EpicKeyAirDrop>(holder);
			airDrops.collectibleAirDropPrefab = AirDrop<CollectibleAirDrop>(holder);
			airDrops.playerEquipmentAirDropPrefab = AirDrop<PlayerEquipmentAirDrop>(holder);

			LevelSplineScene.Build(jungle.transform);
			return jungle;
		}

		/// <summary>
		/// The player prefab: Player with SplineFollower, PlayerAnimationController (its rotation
		/// object holds the Animator), and PlayerAttackableManager in level mode with a Left and a
		/// Right TestPlayerRegion, each with its two edge followers.
		/// </summary>
		static Player Player(GameObject holder, AnimationData animation)
		{
			GameObject go = Child(holder, "Player");
			Player player = go.AddComponent<Player>();
			go.AddComponent<SplineFollower>();
			PlayerAnimationController animator = go.AddComponent<PlayerAnimationController>();
			animator.animationData = animation;
			animator.rotationObject = Child(go, "Rotation");
			animator.rotationObject.AddComponent<Animator>();

			PlayerAttackableManager attackables = go.AddComponent<PlayerAttackableManager>();
			attackables.testInLevel = true;
			Region(go, player, TestPlayerRegion.TestSetup.Left);
			Region(go, player, TestPlayerRegion.TestSetup.Right);

			player.animationData = animation;
			player.attackableManager = attackables;
			player.pistol = Child(go, "Pistol");
			player.pistol.SetActive(false);
			GameObject sword = Child(go, "Sword");
			sword.SetActive(false);
			player.swords = new[] { sword };
			return player;
		}

		static void Region(GameObject player, Player owner, TestPlayerRegion.TestSetup setup)
		{
			GameObject go = Child(player, setup + "Region");
			TestPlayerRegion region = go.AddComponent<TestPlayerRegion>();
			region.testSetup = setup;
			region.testPlayer = owner;
			region.leftFollower = Child(go, "LeftEdge").AddComponent<SplineFollower>();
			region.rightFollower = Child(go, "RightEdge").AddComponent<SplineFollower>();
		}

		/// <summary>
		/// An enemy prefab: SimpleEnemy (melee reach 1.5) with SplineFollower and ScoreMessenger, a
		/// rotation object holding the Animator, an empty physics object and a MultihitDisplay with
		/// its two bars.
		/// </summary>
		static SimpleEnemy Enemy(GameObject holder, Dortatec.Battle.EnemyType type, MultihitData multihit)
		{
			GameObject go = Child(holder, type.ToString());
			SimpleEnemy enemy = go.AddComponent<SimpleEnemy>();
			go.AddComponent<SplineFollower>();
			go.AddComponent<ScoreMessenger>();
			enemy.enemyType = type;
			enemy.attackRange = 1.5f;
			enemy.deathFadeTime = 0.5f;
			enemy.multihitData = multihit;
			enemy.rotationObject = Child(go, "Rotation");
			enemy.rotationObject.AddComponent<Animator>();
			enemy.physicsObject = Child(go, "Physics");

			MultihitDisplay display = Child(go, "Hits").AddComponent<MultihitDisplay>();
			display.leftBarPrefab = Child(holder, "LeftBar");
			display.rightBarPrefab = Child(holder, "RightBar");
			return enemy;
		}

		static T AirDrop<T>(GameObject holder) where T : Dortatec.AirDrop
		{
			GameObject go = Child(holder, typeof(T).Name);
			T airDrop = go.AddComponent<T>();
			airDrop.visuals = Child(go, "Visuals");
			return airDrop;
		}

		/// <summary>
		/// The HUD level: "HUD" with HUDView (its labels, pause button, combo, objective, goal,
		/// extraction point and tutorial elements, epic key display), set up as a root view
		/// (MenuScenes.RootViewParts: canvas, UI camera, overlay prefab).
		/// </summary>
		public static GameObject Hud()
		{
			GameObject hud = new GameObject("HUD");
			HUDView view = hud.AddComponent<HUDView>();
			MenuScenes.RootViewParts(view, Holder("HudPrefabs"));

			view.pauseButton = Button(hud, "PauseButton");
			view.scoreLabel = Label(hud, "Score");
			view.comboDisplay = Child(hud, "Combo");
			view.comboDisplay.SetActive(false);
			view.comboLabel = Label(view.comboDisplay, "ComboLabel");
			view.timeLabel = Label(hud, "Time");
			view.objectiveContainer = Child(hud, "Objective");
			view.objectiveLabel = Label(view.objectiveContainer, "ObjectiveLabel");
			view.goalContainer = Child(hud, "Goal");
			view.scoreGoalLabel = Label(view.goalContainer, "GoalLabel");
			view.extractionPointPanelLeft = ExtractionPanel(hud, "ExtractionLeft");
			view.extractionPointPanelRight = ExtractionPanel(hud, "ExtractionRight");
			view.tutorialElement = new HUDView.TutorialElement();
			view.tutorialElement.element = Child(hud, "Tutorial");
			view.tutorialElement.label = Label(hud, "TutorialLabel");
			view.epicKeyDisplay = Child(hud, "EpicKey");
			view.epicKeyDisplay.SetActive(false);
			return hud;
		}

		static ExtractionPointWidget ExtractionPanel(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			ExtractionPointWidget widget = go.AddComponent<ExtractionPointWidget>();
			widget.label = Label(go, "Distance");
			return widget;
		}

		/// <summary>
		/// The prefab for ModalData.missionObjectiveView: MissionObjectiveView with its resume
		/// button, objective and plus labels and extra enemies image.
		/// </summary>
		public static GameObject MissionObjectiveView()
		{
			GameObject go = Child(Holder("MissionObjectiveViewPrefab"), "MissionObjectiveView");
			MissionObjectiveView view = go.AddComponent<MissionObjectiveView>();
			view.resumeButton = Button(go, "Resume");
			view.objectiveLabel = Label(go, "Objective");
			view.plusLabel = Label(go, "Plus");
			view.extraEnemiesImage = Child(go, "ExtraEnemies").AddComponent<Image>();
			return go;
		}

		/// <summary>
		/// The prefab for ModalData.pauseView: PauseView with its resume and quit buttons,
		/// objective label, music and sound sliders.
		/// </summary>
		public static GameObject PauseView()
		{
			GameObject go = Child(Holder("PauseViewPrefab"), "PauseView");
			PauseView view = go.AddComponent<PauseView>();
			view.resumeButton = Button(go, "Resume");
			view.quitButton = Button(go, "Quit");
			view.objectiveLabel = Label(go, "Objective");
			view.musicSlider = Child(go, "Music").AddComponent<Slider>();
			view.SFXSlider = Child(go, "SFX").AddComponent<Slider>();
			return go;
		}

		/// <summary>
		/// The prefab for ModalData.continueDialogView: ContinueDialogView with the Animator its
		/// countdown runs on (see stubs/UnityEngine/Animator.cs: "CountdownFinished" comes one
		/// second after the dialog opens), the continue button (CurrencyButtonWidget with its icon
		/// and cost label), cancel and medals buttons, epic key display, the continues-used text
		/// and the free-continues text (a format string).
		/// </summary>
		public static GameObject ContinueDialogView()
		{
			GameObject go = Child(Holder("ContinueDialogViewPrefab"), "ContinueDialogView");
			ContinueDialogView view = go.AddComponent<ContinueDialogView>();
			go.AddComponent<Animator>();
			Button continueButton = Button(go, "Continue");
			view.continueButton = continueButton.gameObject.AddComponent<CurrencyButtonWidget>();
			view.continueButton.currencyIcon = Child(continueButton.gameObject, "Icon").AddComponent<Image>();
			view.continueButton.costLabel = Label(continueButton.gameObject, "Cost");
			view.cancelButton = Button(go, "Cancel");
			view.medalsButton = Button(go, "Medals");
			view.epicKeyDisplay = Child(go, "EpicKey");
			view.epicKeyDisplay.SetActive(false);
			view.continuesUsedText = Label(go, "ContinuesUsed");
			view.freeContinuesText = Label(go, "FreeContinues");
			view.freeContinuesText.text = "FREE UNTIL LEVEL {0}";
			view.freeContinuesText.gameObject.SetActive(false);
			return go;
		}

		static GameObject Holder(string name)
		{
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			return holder;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static Button Button(GameObject parent, string name)
		{
			return MenuScenes.Button(parent.transform, name);
		}

		static Text Label(GameObject parent, string name)
		{
			return MenuScenes.Text(parent.transform, name);
		}
	}
}
