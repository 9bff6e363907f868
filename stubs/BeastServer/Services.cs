// Stand-in for the services of the Beast game server ("accounts", "profiles", "games", "match");
// not the server's own code. Wire choices: the comments at the top of the client files under
// src/Dalrovik/Guts/Beast/{Accounts,Profiles,Games,Matchmaking}.
using System;
using System.Collections.Generic;
using System.Text;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Matchmaking;
using Dalrovik.Guts.Beast.Profiles;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Local = Dalrovik.Guts.Beast;
using PTree = Dalrovik.Guts.PTree.PTree;

namespace BeastServer
{
	/// <summary>
	/// The calls behind the envelope, keyed "service.Method". A handler reads the call's X_args (the
	/// classes nested in the project's service clients), changes the state and returns the X_result;
	/// a ServiceError it throws becomes that request's err. State, all computed from the requests:
	/// accounts (made at their first login), login tokens, profiles (linked to their accounts and
	/// games by object references), profile sessions, games with their objects (JSON PTrees), and
	/// matchmaking players with their rank and whether they are searching.
	/// </summary>
	internal class Services
	{
		private readonly Dictionary<string, Func<TProtocol, TBase>> m_handlers = new Dictionary<string, Func<TProtocol, TBase>>();
		private readonly List<Account> m_accounts = new List<Account>();
		private readonly Dictionary<string, string> m_logins = new Dictionary<string, string>();
		private readonly List<Profile> m_profiles = new List<Profile>();
		private readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
		private readonly List<Game> m_games = new List<Game>();
		private readonly List<Player> m_players = new List<Player>();
		private readonly HashSet<string> m_searching = new HashSet<string>();

		public Services()
		{
			On<AccountServicePublic.Login_args>("accounts.Login", a => new AccountServicePublic.Login_result { Success = Login(a.Request.AccountRefs) });
			On<AccountServicePublic.Authenticate_args>("accounts.Authenticate", a =>
			{
				Authorize(a.Request.AccountRefs);
				return new AccountServicePublic.Authenticate_result { Success = new AuthResponse { AccountRefs = a.Request.AccountRefs } };
			});
			On<AccountServicePublic.GetAccounts_args>("accounts.GetAccounts", a => new AccountServicePublic.GetAccounts_result { Success = m_accounts.FindAll(x => a.AccountRefs.Exists(r => Key(r) == Key(x.Ref))) });

			On<ProfileServicePublic.NewProfile_args>("profiles.NewProfile", a => new ProfileServicePublic.NewProfile_result { Success = StartSession(NewProfile(Authorize(a.Auth), a.Request.ProfileDisplayName)) });
			On<ProfileServicePublic.StartProfile_args>("profiles.StartProfile", a => new ProfileServicePublic.StartProfile_result { Success = StartSession(OwnProfile(a.Request.Ref, Authorize(a.Auth))) });
			On<ProfileServicePublic.Authenticate_args>("profiles.Authenticate", a =>
			{
				Profile profile = OwnProfile(a.Profile, Authorize(a.Auth));
				CheckSession(a.AuthToken, profile.Ref);
				return new ProfileServicePublic.Authenticate_result { Success = new SessionResponse { Session = new Session { AuthToken = a.AuthToken }, Profile = profile } };
			});
			On<ProfileServicePublic.GetLinkedProfiles_args>("profiles.GetLinkedProfiles", a => new ProfileServicePublic.GetLinkedProfiles_result { Success = Linked(a.AccountRefs) });
			On<ProfileService.ScanProfiles_args>("profiles.ScanProfiles", a =>
			{
				ServiceObjectRef template = a.Request.RequireRefOfType;
				List<Profile> found = m_profiles.FindAll(p => template == null || p.ObjectReferences.Exists(r => r.ServiceName == template.ServiceName && r.Tag == template.Tag && (string.IsNullOrEmpty(template.Id) || r.Id == template.Id)));
				ListProfilesResponse page = new ListProfilesResponse();
				byte[] next;
				page.Profiles = Page(found, a.Request.PageCursor, a.Request.Limit, profilesConstants.MaxProfilesPerListRequest, out next);
				page.NextPageCursor = next;
				return new ProfileService.ScanProfiles_result { Success = page };
			});

			On<GameService.NewGame_args>("games.NewGame", a =>
			{
				Profile profile = NewProfile(Authorize(a.Auth), a.Request.ProfileRequest.ProfileDisplayName);
				Game game = new Game(new GameRef { Key = NewId(), Profile = profile.Ref }, profile.Ref, a.Request.ProfileRequest.ClientVersion, new List<ServiceObjectRef>(), profile.DisplayName, Now());
				game.GameObjects = new List<GameObject>();
				m_games.Add(game);
				profile.ObjectReferences.Add(GameObjectRef(game.Ref));
				return new GameService.NewGame_result { Success = new GameSessionResponse { Game = View(game, a.Request.IncludeObjects), ProfileSession = StartSession(profile) } };
			});
			On<GameService.StartGame_args>("games.StartGame", a =>
			{
				Game game = FindGame(a.Request.Ref);
				Profile profile = OwnProfile(game.ProfileRef, Authorize(a.Auth));
				game.LastPlayed = Now();
				return new GameService.StartGame_result { Success = new GameSessionResponse { Game = View(game, a.Request.IncludeObjects), ProfileSession = StartSession(profile) } };
			});
			On<GameService.GetGame_args>("games.GetGame", a => new GameService.GetGame_result { Success = View(FindGame(a.Game), a.IncludeObjects) });
			On<GameService.GetGames_args>("games.GetGames", a => new GameService.GetGames_result { Success = a.Games.ConvertAll(r => View(FindGame(r), a.IncludeObjects)) });
			On<GameService.GetGamesFromProfiles_args>("games.GetGamesFromProfiles", a => new GameService.GetGamesFromProfiles_result
			{
				Success = m_games.FindAll(g => a.ProfileRefs.Exists(p => p.Key == g.ProfileRef.Key)).ConvertAll(g => View(g, a.IncludeObjects))
			});
			On<GameService.GetLinkedGames_args>("games.GetLinkedGames", a =>
			{
				List<Profile> linked = Linked(a.AccountRefs);
				return new GameService.GetLinkedGames_result { Success = m_games.FindAll(g => linked.Exists(p => p.Ref.Key == g.ProfileRef.Key)).ConvertAll(g => View(g, a.IncludeObjects)) };
			});
			On<GameService.ApplyActions_args>("games.ApplyActions", a =>
			{
				Game game = SessionGame(a.Auth, a.AuthToken, a.Game);
				Apply(game, a.Actions);
				return new GameService.ApplyActions_result { Success = new ApplyActionsResponse { LastActionId = game.LastActionId } };
			});
			On<GameService.CreateOrUpdateMatchmaking_args>("games.CreateOrUpdateMatchmaking", a =>
			{
				Game game = SessionGame(a.Auth, a.AuthToken, a.Game);
				Player player = m_players.Find(p => p.ObjectReferences[0].Id == game.Ref.Key);
				if (player == null)
				{
					player = new Player { Ref = new PlayerRef { Key = NewId() }, ObjectReferences = new List<ServiceObjectRef> { GameObjectRef(game.Ref) } };
					m_players.Add(player);
				}
				player.Rank = a.Rank;
				return new GameService.CreateOrUpdateMatchmaking_result { Success = player };
			});

			On<MatchmakingService.EnterMatchmakingAuthorized_args>("match.EnterMatchmakingAuthorized", a =>
			{
				Authorize(a.Auth);
				m_searching.Add(FindPlayer(a.Player).Ref.Key);
				return new MatchmakingService.EnterMatchmakingAuthorized_result();
			});
			On<MatchmakingService.LeaveMatchmakingAuthorized_args>("match.LeaveMatchmakingAuthorized", a =>
			{
				Authorize(a.Auth);
				m_searching.Remove(FindPlayer(a.Player).Ref.Key);
				return new MatchmakingService.LeaveMatchmakingAuthorized_result();
			});
			On<MatchmakingService.UpdateRankAuthorized_args>("match.UpdateRankAuthorized", a =>
			{
				Authorize(a.Auth);
				Player player = FindPlayer(a.Player);
				player.Rank = a.Rank;
				return new MatchmakingService.UpdateRankAuthorized_result { Success = player };
			});
			On<MatchmakingService.GetPlayer_args>("match.GetPlayer", a => new MatchmakingService.GetPlayer_result { Success = FindPlayer(a.Player) });
			On<MatchmakingService.FindMatches_args>("match.FindMatches", a =>
			{
				MatchmakingRequest request = a.Request;
				List<Player> found = m_players.FindAll(p => m_searching.Contains(p.Ref.Key) && p.Rank >= request.RankStart && p.Rank <= request.RankEnd);
				found.Sort((x, y) => x.Rank.CompareTo(y.Rank));
				MatchmakingResponse page = new MatchmakingResponse();
				byte[] next;
				page.Matches = Page(found, request.ResultsCursor, request.Limit, matchmakingConstants.MatchmakingRequestMaxLimit, out next);
				page.NextResultsCursor = next;
				return new MatchmakingService.FindMatches_result { Success = page };
			});
		}

		/// <summary>
		/// Answers one inner request: its payload is a complete call message, the answer a complete
		/// reply message, or err.
		/// </summary>
		public ServiceResponse Answer(ServiceRequest request)
		{
			try
			{
				if (request.PayloadFormat != PayloadFormat.BINARY)
				{
					throw Error(ServiceErrorCode.ServiceRequestError, "only binary payloads are served");
				}
				TBinaryProtocol iprot = new TBinaryProtocol(new TMemoryBuffer(request.Payload));
				TMessage call = iprot.ReadMessageBegin();
				Func<TProtocol, TBase> handler;
				if (!m_handlers.TryGetValue(request.ServiceName + "." + call.Name, out handler))
				{
					throw Error(ServiceErrorCode.NoSuchServiceError, "no method " + request.ServiceName + "." + call.Name);
				}
				return new ServiceResponse { Payload = Server.Reply(call, handler(iprot)) };
			}
			catch (ServiceError e)
			{
				return new ServiceResponse { Err = e };
			}
			catch (TException e)
			{
				return new ServiceResponse { Err = Error(ServiceErrorCode.ServiceRequestError, e.Message) };
			}
		}

		private void On<A>(string name, Func<A, TBase> handler) where A : TBase, new()
		{
			m_handlers[name] = iprot =>
			{
				A args = new A();
				args.Read(iprot);
				iprot.ReadMessageEnd();
				return handler(args);
			};
		}

		/// <summary>
		/// A device ("d") proves nothing, so every ref is taken; an account is made from the first
		/// login's metadata, and each login gets a new token.
		/// </summary>
		private AuthResponse Login(List<AccountRefWithValidation> refs)
		{
			AuthResponse response = new AuthResponse { AccountRefs = new List<AccountRefLoggedIn>() };
			foreach (AccountRefWithValidation login in refs)
			{
				if (m_accounts.Find(x => Key(x.Ref) == Key(login.AccountRef)) == null)
				{
					AccountMetadata metadata = login.Metadata ?? new AccountMetadata();
					m_accounts.Add(new Account
					{
						Ref = login.AccountRef,
						Created = Now(),
						LastModified = Now(),
						DisplayName = metadata.DisplayName ?? login.AccountRef.Id,
						DeviceInfo = metadata.DeviceInfo ?? new DeviceInfo { Name = "", Idfa = "", Os = "" },
						LocaleInfo = metadata.LocaleInfo ?? new LocaleInfo { TimeZone = "UTC", CountryCode = "", LanguageCode = "" }
					});
				}
				string token = NewId();
				m_logins[token] = Key(login.AccountRef);
				response.AccountRefs.Add(new AccountRefLoggedIn(login.AccountRef, token));
			}
			return response;
		}

		/// <summary>
		/// The account keys of logged-in refs; a ref without its login token is not authorized.
		/// </summary>
		private List<string> Authorize(List<AccountRefLoggedIn> auth)
		{
			List<string> keys = new List<string>();
			foreach (AccountRefLoggedIn loggedIn in auth ?? new List<AccountRefLoggedIn>())
			{
				string key;
				if (loggedIn.AuthToken == null || !m_logins.TryGetValue(loggedIn.AuthToken, out key) || key != Key(loggedIn.AccountRef))
				{
					throw Error(ServiceErrorCode.NotAuthorizedError, "account not logged in");
				}
				keys.Add(key);
			}
			if (keys.Count == 0)
			{
				throw Error(ServiceErrorCode.NotAuthorizedError, "no logged-in account");
			}
			return keys;
		}

		/// <summary>
		/// A profile linked to the given accounts by "accounts"/"a" object references.
		/// </summary>
		private Profile NewProfile(List<string> accountKeys, string displayName)
		{
			Account first = m_accounts.Find(x => Key(x.Ref) == accountKeys[0]);
			Profile profile = new Profile
			{
				Ref = new ProfileRef { Key = NewId() },
				Created = Now(),
				LastModified = Now(),
				DisplayName = displayName ?? first.DisplayName,
				LocaleInfo = first.LocaleInfo,
				ObjectReferences = accountKeys.ConvertAll(k => new ServiceObjectRef(accountsConstants.AccountsServiceName, accountsConstants.AccountServiceObjectReferenceTag, k))
			};
			m_profiles.Add(profile);
			return profile;
		}

		private List<Profile> Linked(List<AccountRef> accountRefs)
		{
			return m_profiles.FindAll(p => p.ObjectReferences.Exists(r => r.ServiceName == accountsConstants.AccountsServiceName && accountRefs.Exists(a => Key(a) == r.Id)));
		}

		private Profile OwnProfile(ProfileRef profileRef, List<string> accountKeys)
		{
			Profile profile = m_profiles.Find(p => p.Ref.Key == profileRef.Key);
			if (profile == null)
			{
				throw Error(ServiceErrorCode.ResourceDoesNotExistError, "no profile " + profileRef.Key);
			}
			if (!profile.ObjectReferences.Exists(r => r.ServiceName == accountsConstants.AccountsServiceName && accountKeys.Contains(r.Id)))
			{
				throw Error(ServiceErrorCode.NotAuthorizedError, "profile not linked to the account");
			}
			return profile;
		}

		/// <summary>
		/// Starts a session on the profile: a new token that authorizes calls for its games.
		/// </summary>
		private SessionResponse StartSession(Profile profile)
		{
			string token = NewId();
			m_sessions[token] = profile.Ref.Key;
			return new SessionResponse { Session = new Session { AuthToken = token }, Profile = profile };
		}

		private void CheckSession(string token, ProfileRef profileRef)
		{
			string key;
			if (token == null || !m_sessions.TryGetValue(token, out key) || key != profileRef.Key)
			{
				throw Error(ServiceErrorCode.NotAuthorizedError, "no session for the profile");
			}
		}

		private Game FindGame(GameRef gameRef)
		{
			Game game = m_games.Find(g => g.Ref.Key == gameRef.Key);
			if (game == null)
			{
				throw Error(ServiceErrorCode.ResourceDoesNotExistError, "no game " + gameRef.Key);
			}
			return game;
		}

		/// <summary>
		/// The game, when the accounts are logged in and own it and the token is a session of its
		/// profile.
		/// </summary>
		private Game SessionGame(List<AccountRefLoggedIn> auth, string token, GameRef gameRef)
		{
			Game game = FindGame(gameRef);
			OwnProfile(game.ProfileRef, Authorize(auth));
			CheckSession(token, game.ProfileRef);
			return game;
		}

		private Player FindPlayer(PlayerRef playerRef)
		{
			Player player = m_players.Find(p => p.Ref.Key == playerRef.Key);
			if (player == null)
			{
				throw Error(ServiceErrorCode.ResourceDoesNotExistError, "no player " + playerRef.Key);
			}
			return player;
		}

		/// <summary>
		/// The game as sent: the objects named in include, or all of them when include is empty.
		/// </summary>
		private static Game View(Game game, List<string> include)
		{
			Game view = new Game(game.Ref, game.ProfileRef, game.ClientVersion, game.ObjectReferences, game.DisplayName, game.LastPlayed);
			view.LastActionId = game.LastActionId;
			view.GameObjects = game.GameObjects.FindAll(o => include == null || include.Count == 0 || include.Contains(o.Name));
			return view;
		}

		/// <summary>
		/// Applies every change of every action, in order, with the project's own state changes
		/// (Dalrovik.Guts.Beast.SetStateChange and the others) to the named objects' trees; the
		/// objects are stored only when all changes apply.
		/// </summary>
		private static void Apply(Game game, List<Dalrovik.Guts.Beast.Games.Action> actions)
		{
			Dictionary<string, PTree> trees = new Dictionary<string, PTree>();
			try
			{
				foreach (Dalrovik.Guts.Beast.Games.Action action in actions)
				{
					foreach (StateChange change in action.Changes)
					{
						string name;
						Local.BaseStateChange local = ToLocal(change, out name);
						PTree tree;
						if (!trees.TryGetValue(name, out tree))
						{
							GameObject stored = game.GameObjects.Find(o => o.Name == name);
							tree = stored == null ? new PTree() : PTree.Parse(Encoding.UTF8.GetString(stored.EncodedPTree));
							trees[name] = tree;
						}
						local.Apply(tree);
					}
					game.LastActionId = action.Id;
				}
			}
			catch (Exception e) when (!(e is ServiceError))
			{
				throw Error(ServiceErrorCode.InvalidOperationError, e.Message);
			}
			foreach (KeyValuePair<string, PTree> pair in trees)
			{
				game.GameObjects.RemoveAll(o => o.Name == pair.Key);
				game.GameObjects.Add(new GameObject { Name = pair.Key, EncodedPTree = Encoding.UTF8.GetBytes(pair.Value.ToJson()) });
			}
		}

		/// <summary>
		/// The project's state change for a wire change, with its JSON data decoded as the client's
		/// Actions.Serialize wrote it.
		/// </summary>
		private static Local.BaseStateChange ToLocal(StateChange change, out string name)
		{
			if (change.Set_ != null)
			{
				name = change.Set_.ObjectName;
				return new Local.SetStateChange(name, change.Set_.KeyPath, Local.Actions.Deserialize<object>(change.Set_.Data));
			}
			if (change.SetMulti != null)
			{
				List<object> pairs = new List<object>();
				foreach (SetMultiArg arg in change.SetMulti.Changes)
				{
					pairs.Add(arg.KeyPath);
					pairs.Add(Local.Actions.Deserialize<object>(arg.Data));
				}
				name = change.SetMulti.ObjectName;
				return new Local.SetMultiStateChange(name, change.SetMulti.BaseKeyPath, pairs.ToArray());
			}
			if (change.Append != null)
			{
				name = change.Append.ObjectName;
				return new Local.AppendStateChange(name, change.Append.KeyPath, Local.Actions.Deserialize<object>(change.Append.Data));
			}
			if (change.PopFront != null)
			{
				name = change.PopFront.ObjectName;
				return new Local.PopFrontStateChange(name, change.PopFront.KeyPath);
			}
			if (change.PopBack != null)
			{
				name = change.PopBack.ObjectName;
				return new Local.PopBackStateChange(name, change.PopBack.KeyPath);
			}
			if (change.Remove != null)
			{
				name = change.Remove.ObjectName;
				return new Local.RemoveStateChange(name, change.Remove.KeyPaths.ToArray());
			}
			if (change.RemoveSafe != null)
			{
				name = change.RemoveSafe.ObjectName;
				return new Local.RemoveSafeStateChange(name, change.RemoveSafe.KeyPaths.ToArray());
			}
			throw Error(ServiceErrorCode.BadClientInputError, "empty state change");
		}

		/// <summary>
		/// One page of at most limit (1 to max) items; the cursor is the next item's index as text,
		/// null after the last page.
		/// </summary>
		private static List<T> Page<T>(List<T> items, byte[] cursor, int limit, int max, out byte[] next)
		{
			int start = cursor == null ? 0 : int.Parse(Encoding.UTF8.GetString(cursor));
			int count = Math.Max(0, Math.Min(Math.Min(Math.Max(limit, 1), max), items.Count - start));
			next = start + count < items.Count ? Encoding.UTF8.GetBytes((start + count).ToString()) : null;
			return items.GetRange(start, count);
		}

		/// <summary>
		/// A "games"/"g" reference whose payload is the game's ProfileRef, as GamesService.GameRefOrNil
		/// reads it.
		/// </summary>
		private static ServiceObjectRef GameObjectRef(GameRef gameRef)
		{
			return new ServiceObjectRef(gamesConstants.GameServiceName, gamesConstants.GameServiceObjectReferenceTag, gameRef.Key) { Payload = TMemoryBuffer.Serialize(gameRef.Profile) };
		}

		private static string Key(AccountRef accountRef)
		{
			return accountRef.ServiceName + ":" + accountRef.Id;
		}

		private static string NewId()
		{
			return Guid.NewGuid().ToString("N");
		}

		private static Timestamp Now()
		{
			DateTime now = DateTime.UtcNow;
			return new Timestamp { Year = now.Year, Month = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second, Nanosecond = now.Millisecond * 1000000 };
		}

		private static ServiceError Error(ServiceErrorCode code, string message)
		{
			return new ServiceError { Code = code, Message = message };
		}
	}
}
