using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.MultiScenes;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Boot to the main menu, the profile saved and read back, and errors in a dialog, through the
	/// host's own start: Host.Program.Boot with the data in data/.
	/// </summary>
	public class BootTests : GameTest
	{
		/// <summary>
		/// Registers the main menu's scene (named by MainMenuMultiScene in data/) as an empty root
		/// object, sends the stand-in's lines to a file, and boots as the host does.
		/// </summary>
		GameObject Boot()
		{
			RegisterEmptyLevels("MainMenu");
			NativeStandIn.LogToFile(TempDir);
			return Host.Program.Boot();
		}

		/// <summary>
		/// Offline, the boot opens the multi-scene DefaultData names at once: its root under the
		/// root object, with the bridge holding ViewSettings and the scene moved under it; APP_START
		/// reaches the stand-in and nothing is logged as an error. The profile the boot writes, and
		/// a change made afterwards, are saved on quit and read back by the game's own load.
		/// </summary>
		[Fact]
		public void BootOpensTheMainMenuAndTheProfileIsSavedAndReadBack()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			GameObject multiSceneRoot = StepUntilScene("MainMenu", 30).transform.parent.gameObject;
			Assert.Same(root.transform, multiSceneRoot.transform.parent);
			var view = multiSceneRoot.GetComponent<Context>().GetValue(typeof(ExtendedRootView.ViewSettings)) as ExtendedRootView.ViewSettings;
			Assert.Equal("MainMenuMultiScene", view.currentMultiscene);

			string[] lines = NativeStandIn.LogLines();
			Assert.Contains(lines, l => l.StartsWith("[game] analytics event APP_START {"));
			Assert.DoesNotContain(lines, l => l.Contains("interstitial"));
			Assert.DoesNotContain(lines, l => l.StartsWith("[game] ui dialog"));
			Assert.True(File.Exists(Path.Combine(EngineLoop.PersistentDataPath, "userdata")));

			root.GetComponent<CurrencyController>().AddCurrency(new Currency(CurrencyType.Gold, 7));
			EngineLoop.SendApplicationQuit();

			Userdata saved = SavedProfile.Read(root);
			Assert.Equal(507UL, saved.currency.currency["Gold"]);
			Assert.Equal("Jungle-0-0", saved.battles.currentBattle);
		}

		/// <summary>
		/// On a network the startup interstitial is asked for first; the main menu opens after it.
		/// </summary>
		[Fact]
		public void OnANetworkTheStartupInterstitialComesFirst()
		{
			if (FreshGame.Run(this)) return;

			NativeStandIn.SetConnectionType("wifi");
			Boot();
			StepUntilScene("MainMenu", 30);

			Assert.Contains(NativeStandIn.LogLines(), l => l.StartsWith("[game] ads interstitial startup_interstitial"));
		}

		class Thrower : MonoBehaviour
		{
			void Update()
			{
				throw new System.InvalidOperationException("thrown in Update");
			}
		}

		/// <summary>
		/// RootContext shows a logged error in a native dialog, at most one every 10 seconds of
		/// real time; other log types show none. An exception thrown by a behaviour shows as
		/// "Type: message" with its stack trace once.
		/// </summary>
		[Fact]
		public void ErrorsLoggedAfterBootShowADialogAtMostEveryTenSeconds()
		{
			if (FreshGame.Run(this)) return;

			Boot();
			Debug.LogWarning("a warning");
			Debug.LogError("first error");
			Debug.LogError("second error");
			EngineLoop.FrameStep = 10.5f;
			Step();
			Debug.LogError("third error");
			Step();
			new GameObject("Thrower").AddComponent<Thrower>();
			Step();

			string[] dialogs = NativeStandIn.LogLines().Where(l => l.StartsWith("[game] ui dialog")).ToArray();
			Assert.Equal(3, dialogs.Length);
			Assert.StartsWith("[game] ui dialog \"Error\" \"first error", dialogs[0]);
			Assert.StartsWith("[game] ui dialog \"Error\" \"third error", dialogs[1]);
			Assert.StartsWith("[game] ui dialog \"Exception\" \"InvalidOperationException: thrown in Update\\n", dialogs[2]);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(dialogs[2], "Thrower.Update"));
		}

		/// <summary>
		/// TestGameContext plays the battle of its battle file from the same data, and the
		/// GameController of the battle multi-scene starts with that battle.
		/// </summary>
		[Fact]
		public void TestGameContextStartsTheBattleOfItsFile()
		{
			if (FreshGame.Run(this)) return;

			var errors = new List<string>();
			Application.RegisterLogCallback((text, stackTrace, type) =>
			{
				if (type == LogType.Error || type == LogType.Exception)
					errors.Add(text);
			});
			RegisterEmptyLevels("Jungle", "HUD");

			DataSet data = Host.GameData.Load();
			var go = new GameObject("TestGame");
			var context = go.AddComponent<TestGameContext>();
			context.allData = data;
			context.battleDataFile = data.items.OfType<ZoneData>().Single().battles[1].battleFile;
			go.AddComponent<MultiSceneController>();
			Loader.StartPrefab(go);

			GameController game = null;
			StepUntil(() => (game = go.GetComponentInChildren<GameController>()) != null, 30);
			Assert.Empty(errors);
			Assert.Equal("Jungle-0-1", game.Defaults.battle.Key);
		}
	}
}
