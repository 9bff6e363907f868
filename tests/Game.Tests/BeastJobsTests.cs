/*
 * Runs the online client end to end against a local Server on a loopback port. StartBeast starts
 * that server, then a GameObject carrying the chosen BeastBehavior aimed at it and a Coroutines
 * runner. Run and Wait add each service routine to that runner and step engine frames until it
 * ends. StartBeast must come before Wait or Run because it sets m_coroutines, and Dispose stops
 * the last server it started. The tests cover login and profiles, applying batched state changes
 * to a game, paging through games, matchmaking by rank, and failure when the server reports itself
 * unavailable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BeastServer;
using Dalrovik.Guts.Beast;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Platform.Coroutines;
using UnityEngine;
using Xunit;
using Action = Dalrovik.Guts.Beast.Action;
using SetStateChange = Dalrovik.Guts.Beast.SetStateChange;
using SetMultiStateChange = Dalrovik.Guts.Beast.SetMultiStateChange;
using AppendStateChange = Dalrovik.Guts.Beast.AppendStateChange;
using RemoveStateChange = Dalrovik.Guts.Beast.RemoveStateChange;
using PlayGame = Dalrovik.Guts.Beast.Game<Dalrovik.Guts.Beast.PTreeGameObject>;
using ViewGame = Dalrovik.Guts.Beast.ReadOnlyGame<Dalrovik.Guts.Beast.PTreeGameObject>;

namespace Game.Tests
{
	/// <summary>
	/// The online client's jobs, from a BeastBehavior stepped by the engine, against the Beast
	/// server stand-in (stubs/BeastServer) on 127.0.0.1 at a free port.
	/// </summary>
	public class BeastJobsTests : EngineTest
	{
		/// <summary>
		/// The client with the matchmaking service installed, as Matchmaker needs.
		/// </summary>
		public class MatchmakingBeastBehavior : BeastBehavior
		{
			/// <summary>
			/// The registry built by the base class is extended, not replaced, so the default
			/// services stay reachable alongside matchmaking.
			/// </summary>
			public override ServiceRegistry GetInstalledServices()
			{
				ServiceRegistry registry = base.GetInstalledServices();
				MatchmakingService.Install(registry);
				return registry;
			}
		}

		/// <summary>
		/// Matchmaker for one game (its Beast and Game are set by subclasses).
		/// </summary>
		class GameMatchmaker : Matchmaker
		{
			/// <summary>
			/// Fills the inherited Beast and Game, so each instance matches and ranks one game.
			/// </summary>
			public GameMatchmaker(Beast beast, GameBase game)
			{
				Beast = beast;
				Game = game;
			}
		}

		Server m_server;
		Coroutines m_coroutines;

		public override void Dispose()
		{
			// m_server stays null when a test never calls StartBeast, hence the check.
			if (m_server != null)
				m_server.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Starts the server stand-in, then the scene's objects: a BeastBehavior pointed at it and
		/// the project's Coroutines runner for the test's calls.
		/// </summary>
		Beast StartBeast<T>(bool unavailable = false) where T : BeastBehavior
		{
			// Binding port 0 lets the OS choose a free port, which is read back and released so
			// Server can listen on it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			m_server = new Server(port, unavailable);
			m_server.Start();

			GameObject go = new GameObject("Beast");
			T behavior = go.AddComponent<T>();
			behavior.DevServerURL = "127.0.0.1:" + port;
			m_coroutines = go.AddComponent<Coroutines>();
			// One frame is stepped before behavior.Beast is read.
			Step();
			return behavior.Beast;
		}

		/// <summary>
		/// Runs the routine on the engine's frames until it ends (the replies come over HTTP, so
		/// frames are paced in wall time too).
		/// </summary>
		R Wait<R>(R routine) where R : IRoutine
		{
			m_coroutines.Add(routine);
			// The 20-second wall-clock cap makes a stalled routine fail the assert below instead
			// of hanging the test, and the 1 ms sleep gives HTTP replies time to arrive between
			// frames.
			DateTime end = DateTime.UtcNow.AddSeconds(20);
			while (!routine.Done && DateTime.UtcNow < end)
			{
				Step();
				Thread.Sleep(1);
			}
			Assert.True(routine.Done, "routine still running");
			return routine;
		}

		/// <summary>
		/// Wait plus a check that the routine ended without an Exception; tests expecting a failure
		/// call Wait directly.
		/// </summary>
		R Run<R>(R routine) where R : IRoutine
		{
			Wait(routine);
			Assert.Null(routine.Exception);
			return routine;
		}

		[Fact]
		public void LoginWithTheDeviceAccountThenCreateAndStartAProfile()
		{
			Beast beast = StartBeast<BeastBehavior>();
			AccountsService accounts = beast.GetService<AccountsService>();
			List<AccountRefLoggedIn> auth = Run(accounts.Login()).Return.Value.AccountRefs;
			AccountRef device = Assert.Single(auth).AccountRef;
			// The only logged-in account is the device account: service name "d" and the device's
			// unique identifier.
			Assert.Equal(new[] { "d", SystemInfo.deviceUniqueIdentifier }, new[] { device.ServiceName, device.Id });
			Account account = Assert.Single(Run(accounts.GetAccounts(new List<AccountRef> { device })).Return.Value);
			Assert.Equal(SystemInfo.deviceName, account.DisplayName);

			ProfilesService profiles = beast.GetService<ProfilesService>();
			Profile created = Run(profiles.NewProfile(auth, new NewProfileRequest { ProfileDisplayName = "Hero", ClientVersion = beast.Environment.CurrentCoreClientVersion })).Return.Value.Profile;
			SessionResponse started = Run(profiles.StartProfile(auth, new StartProfileRequest(created.Ref, beast.Environment.CurrentCoreClientVersion))).Return.Value;
			Assert.Equal(created.Ref.Key, started.Profile.Ref.Key);
			Assert.Equal("Hero", Run(profiles.Authenticate(auth, created.Ref, started.Session.AuthToken)).Return.Value.Profile.DisplayName);
			Assert.Equal("Hero", Assert.Single(Run(profiles.GetLinkedProfiles(new List<AccountRef> { device })).Return.Value).DisplayName);
		}

		[Fact]
		public void CreateAGameApplyActionsAndReadItBack()
		{
			Beast beast = StartBeast<BeastBehavior>();
			GameServiceAdapter<PlayGame, ViewGame> adapter = new GameServiceAdapter<PlayGame, ViewGame>(beast);
			Run(adapter.Login());
			PlayGame game = Run(adapter.NewGame("Hero", new List<string>())).Return.Value;
			Assert.Empty(game.Objects);

			Action levelUp = new Action("level up");
			levelUp.AddChanges(
				new SetStateChange("player", "stats.level", 2),
				new SetMultiStateChange("player", "stats", "hp", 30, "name", "Ana"),
				new AppendStateChange("player", "items", "sword"),
				new AppendStateChange("player", "items", "shield"),
				new PopFrontStateChange("player", "items"),
				new RemoveStateChange("player", "stats.hp"));
			Action loot = new Action("loot", new AppendStateChange("chest", "gold", 5));
			List<Dalrovik.Guts.Beast.Games.Action> actions = new List<Dalrovik.Guts.Beast.Games.Action> { levelUp, loot };
			// The returned LastActionId is the id of the last action sent, loot.
			string lastActionId = Run(beast.GetService<GamesService>().ApplyActions(game.Auth, game.AuthToken, game.Ref, actions, game.LastActionId)).Return.Value.LastActionId;
			Assert.Equal(loot.Id, lastActionId);

			ViewGame read = Run(adapter.GetGame(game.Ref, new List<string> { "player" })).Return.Value;
			Assert.Equal(new[] { "player" }, read.Objects.Keys);
			// Trace: level becomes 2; set-multi adds hp 30 and name "Ana" under stats; items
			// becomes [sword, shield], pop front leaves [shield]; removing stats.hp drops it
			// again. Only "player" was asked for, so chest is absent.
			Assert.Equal("{\"stats\":{\"level\":2,\"name\":\"Ana\"},\"items\":[\"shield\"]}", read.Objects["player"].Data.ToJson());
			// game was read before the actions were applied, so it needs Refresh to see them;
			// appending 5 to chest's missing gold yields a one-element list.
			Run(game.Refresh());
			Assert.Equal("{\"gold\":[5]}", game.Objects["chest"].Data.ToJson());
		}

		[Fact]
		public void ListLinkedGamesAndScanGamesPageByPage()
		{
			Beast beast = StartBeast<BeastBehavior>();
			GameServiceAdapter<PlayGame, ViewGame> adapter = new GameServiceAdapter<PlayGame, ViewGame>(beast);
			Run(adapter.Login());
			foreach (string name in new[] { "A", "B", "C" })
				Run(adapter.NewGame(name, new List<string>()));

			Assert.Equal(new[] { "A", "B", "C" }, Run(adapter.GetLinkedGames(new List<string>())).Return.Value.Select(g => g.DisplayName));
			// With pages of 2, the three games come back as [A, B] then [C].
			GamesScanner<ViewGame> scanner = adapter.CreateGameScanner(2);
			Assert.Equal(new[] { "A", "B" }, Run(scanner.NextPage()).Return.Value.Select(g => g.DisplayName));
			Assert.Equal(new[] { "C" }, Run(scanner.NextPage()).Return.Value.Select(g => g.DisplayName));
			// Once every page has been handed out, NextPage returns null rather than a routine.
			Assert.Null(scanner.NextPage());
		}

		[Fact]
		public void MatchmakingFindsEnteredPlayersInTheRankRangePageByPage()
		{
			Beast beast = StartBeast<MatchmakingBeastBehavior>();
			GameServiceAdapter<PlayGame, ViewGame> adapter = new GameServiceAdapter<PlayGame, ViewGame>(beast);
			Run(adapter.Login());
			Dictionary<string, GameMatchmaker> players = new Dictionary<string, GameMatchmaker>();
			// Each name is paired with the rank it logs in with; the assert below checks the rank
			// is kept.
			foreach (var entry in new[] { ("low", 5), ("a", 10), ("b", 20), ("c", 30), ("high", 50) })
			{
				GameMatchmaker matchmaker = new GameMatchmaker(beast, Run(adapter.NewGame(entry.Item1, new List<string>())).Return.Value);
				Run(matchmaker.Login(entry.Item2));
				Assert.Equal(entry.Item2, matchmaker.Rank);
				Run(matchmaker.EnterMatchmaking());
				players[entry.Item1] = matchmaker;
			}
			// b, ranked 20, leaves, so it must not be found even though 20 lies between 10 and 40.
			Run(players["b"].LeaveMatchmaking());

			// low (5) and high (50) fall outside 10 to 40 and b has left, leaving a and c; with
			// the last argument 1, each page holds exactly one game.
			MatchmakingResults<ViewGame> results = players["a"].FindMatches<ViewGame>(10, 40, 1);
			List<string> found = new List<string>();
			// Pages are fetched until NextPage returns null.
			for (IReturnRoutine<List<ViewGame>> page = results.NextPage(); page != null; page = results.NextPage())
				found.Add(Assert.Single(Run(page).Return.Value).DisplayName);
			Assert.Equal(new[] { "a", "c" }, found);
		}

		[Fact]
		public void AnUnavailableServerMakesTheClientBackOffThenFail()
		{
			// The unavailable flag goes to Server, which makes the client's calls fail with
			// ErrorCode.Unavailable.
			Beast beast = StartBeast<BeastBehavior>(unavailable: true);
			// Wait, not Run, because this routine is expected to end with an exception.
			IReturnRoutine<AuthResponse> login = Wait(beast.GetService<AccountsService>().Login());

			UnrecoverableError error = Assert.IsType<UnrecoverableError>(login.Exception);
			Assert.Equal(ErrorCode.Unavailable, error.Code);
			// Five waits of 0.2 s growing 2.45 times each: about 12 s of the client's clock.
			Assert.True(Time.realtimeSinceStartup > 12f, Time.realtimeSinceStartup + " s");
		}
	}
}
