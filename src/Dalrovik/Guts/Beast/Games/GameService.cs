// Wire choices (service name "games"; method names as below):
//   GetLinkedGames(1: list<AccountRef> accountRefs, 2: Version clientVersion, 3: list<string> includeObjects) -> list<Game>
//   GetGame(1: Version clientVersion, 2: GameRef game, 3: list<string> includeObjects) -> Game
//   GetGames(1: Version clientVersion, 2: list<GameRef> games, 3: list<string> includeObjects) -> list<Game>
//   GetGamesFromProfiles(1: Version clientVersion, 2: list<ProfileRef> profileRefs, 3: list<string> includeObjects) -> list<Game>
//   NewGame(1: list<AccountRefLoggedIn> auth, 2: NewGameRequest request) -> GameSessionResponse
//   StartGame(1: list<AccountRefLoggedIn> auth, 2: StartGameRequest request) -> GameSessionResponse
//   ApplyActions(1: list<AccountRefLoggedIn> auth, 2: string authToken, 3: GameRef game, 4: list<Action> actions,
//                5: string lastActionId) -> ApplyActionsResponse
//   CreateOrUpdateMatchmaking(1: list<AccountRefLoggedIn> auth, 2: string authToken, 3: GameRef game, 4: i32 rank) -> Player
// Struct field ids: GameRef {1 key, 2 profile}; NewGameRequest {1 profileRequest, 2 includeObjects};
// StartGameRequest {1 ref, 2 clientVersion, 3 includeObjects}; GameSessionResponse {1 game, 2 profileSession}.
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Matchmaking;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// The "games" service.
  /// </summary>
  public class GameService
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      /// <summary>
      /// Both protocols go to ServiceClient. Each Begin_ call sends a request through it, and each
      /// End_ call reads the reply into that call's own result type. End_X is therefore paired with
      /// the IAsyncResult that Begin_X of the same call returned.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Send gets the wire method name, an args object built from the parameters, and the caller's
      /// callback and state. A null parameter is simply left out of the message, because the args
      /// Write skips null fields.
      /// </summary>
      public System.IAsyncResult Begin_GetLinkedGames(System.AsyncCallback callback, object state, List<AccountRef> accountRefs, Version clientVersion, List<string> includeObjects)
      {
        return Send("GetLinkedGames", new GetLinkedGames_args { AccountRefs = accountRefs, ClientVersion = clientVersion, IncludeObjects = includeObjects }, callback, state);
      }

      /// <summary>
      /// A null Success after Receive means the reply had no field 0, or had one with the wrong
      /// type that Read skipped. That case becomes a MissingResult TApplicationException. An empty
      /// list is non-null, so zero linked games is returned normally.
      /// </summary>
      public List<Game> End_GetLinkedGames(System.IAsyncResult asyncResult)
      {
        GetLinkedGames_result result = new GetLinkedGames_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetLinkedGames failed: unknown result");
      }

      /// <summary>
      /// Unlike GetLinkedGames, where clientVersion is field 2, here clientVersion is field 1 and
      /// the game ref is field 2.
      /// </summary>
      public System.IAsyncResult Begin_GetGame(System.AsyncCallback callback, object state, Version clientVersion, GameRef game, List<string> includeObjects)
      {
        return Send("GetGame", new GetGame_args { ClientVersion = clientVersion, Game = game, IncludeObjects = includeObjects }, callback, state);
      }

      /// <summary>
      /// A single Game is expected. Any reply without one, including an empty success struct, ends
      /// in the MissingResult exception.
      /// </summary>
      public Game End_GetGame(System.IAsyncResult asyncResult)
      {
        GetGame_result result = new GetGame_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetGame failed: unknown result");
      }

      /// <summary>
      /// Fetches several games in one call. The GameRef list is sent in the given order as field 2,
      /// and a null list leaves the field out altogether.
      /// </summary>
      public System.IAsyncResult Begin_GetGames(System.AsyncCallback callback, object state, Version clientVersion, List<GameRef> games, List<string> includeObjects)
      {
        return Send("GetGames", new GetGames_args { ClientVersion = clientVersion, Games = games, IncludeObjects = includeObjects }, callback, state);
      }

      /// <summary>
      /// The returned list is whatever the server put in field 0. This method does not check it
      /// against the number or order of the requested refs.
      /// </summary>
      public List<Game> End_GetGames(System.IAsyncResult asyncResult)
      {
        GetGames_result result = new GetGames_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetGames failed: unknown result");
      }

      /// <summary>
      /// Same layout as GetGames, except that field 2 carries ProfileRefs instead of GameRefs.
      /// </summary>
      public System.IAsyncResult Begin_GetGamesFromProfiles(System.AsyncCallback callback, object state, Version clientVersion, List<ProfileRef> profileRefs, List<string> includeObjects)
      {
        return Send("GetGamesFromProfiles", new GetGamesFromProfiles_args { ClientVersion = clientVersion, ProfileRefs = profileRefs, IncludeObjects = includeObjects }, callback, state);
      }

      /// <summary>
      /// An empty list of games counts as success. Only a missing or mistyped field 0 raises the
      /// exception.
      /// </summary>
      public List<Game> End_GetGamesFromProfiles(System.IAsyncResult asyncResult)
      {
        GetGamesFromProfiles_result result = new GetGamesFromProfiles_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetGamesFromProfiles failed: unknown result");
      }

      /// <summary>
      /// Unlike the Get calls, this one takes no separate client version. It sends the logged-in
      /// accounts as field 1 and the NewGameRequest as field 2.
      /// </summary>
      public System.IAsyncResult Begin_NewGame(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, NewGameRequest request)
      {
        return Send("NewGame", new NewGame_args { Auth = auth, Request = request }, callback, state);
      }

      /// <summary>
      /// NewGame and StartGame both yield a GameSessionResponse, and the same null check guards
      /// each of them.
      /// </summary>
      public GameSessionResponse End_NewGame(System.IAsyncResult asyncResult)
      {
        NewGame_result result = new NewGame_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "NewGame failed: unknown result");
      }

      /// <summary>
      /// Sends the same two fields as NewGame, but field 2 holds a StartGameRequest.
      /// </summary>
      public System.IAsyncResult Begin_StartGame(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, StartGameRequest request)
      {
        return Send("StartGame", new StartGame_args { Auth = auth, Request = request }, callback, state);
      }

      public GameSessionResponse End_StartGame(System.IAsyncResult asyncResult)
      {
        StartGame_result result = new StartGame_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "StartGame failed: unknown result");
      }

      /// <summary>
      /// Carries five fields in id order: accounts, session token, game ref, the actions to apply,
      /// and the id of the last action known to the caller. GameBase holds values of the same kinds
      /// under the names Auth, AuthToken and LastActionId.
      /// </summary>
      public System.IAsyncResult Begin_ApplyActions(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, string authToken, GameRef game, List<Action> actions, string lastActionId)
      {
        return Send("ApplyActions", new ApplyActions_args { Auth = auth, AuthToken = authToken, Game = game, Actions = actions, LastActionId = lastActionId }, callback, state);
      }

      /// <summary>
      /// The ApplyActionsResponse is returned as read. A reply that lacks it raises MissingResult,
      /// just as for the other calls.
      /// </summary>
      public ApplyActionsResponse End_ApplyActions(System.IAsyncResult asyncResult)
      {
        ApplyActions_result result = new ApplyActions_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "ApplyActions failed: unknown result");
      }

      /// <summary>
      /// Rank is an int, so it is always sent, even when it is 0. The other three arguments are
      /// left out when they are null.
      /// </summary>
      public System.IAsyncResult Begin_CreateOrUpdateMatchmaking(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, string authToken, GameRef game, int rank)
      {
        return Send("CreateOrUpdateMatchmaking", new CreateOrUpdateMatchmaking_args { Auth = auth, AuthToken = authToken, Game = game, Rank = rank }, callback, state);
      }

      /// <summary>
      /// A reply without a Player in field 0 raises MissingResult, even if the server wrote nothing
      /// else.
      /// </summary>
      public Player End_CreateOrUpdateMatchmaking(System.IAsyncResult asyncResult)
      {
        CreateOrUpdateMatchmaking_result result = new CreateOrUpdateMatchmaking_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "CreateOrUpdateMatchmaking failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of GetLinkedGames; each field is written when set.
    /// </summary>
    public class GetLinkedGames_args : TBase
    {
      /// <summary>
      /// None of the three fields is enforced on read, so any of them may be null after Read. The
      /// server side decides what is mandatory.
      /// </summary>
      public List<AccountRef> AccountRefs { get; set; }

      public Version ClientVersion { get; set; }

      public List<string> IncludeObjects { get; set; }

      /// <summary>
      /// Accepts fields in any order. Ids other than 1 to 3, and known ids with the wrong type, are
      /// skipped, and no absent field causes an exception.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.List) {
                // Each AccountRef reads its own struct. A repeated field 1 replaces the list
                // instead of extending it.
                AccountRefs = new List<AccountRef>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  AccountRef _elem1 = new AccountRef();
                  _elem1.Read(iprot);
                  AccountRefs.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                ClientVersion = new Version();
                ClientVersion.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                // The strings are read one per list element, with ReadString, in the order they
                // were sent.
                IncludeObjects = new List<string>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2) {
                  string _elem2;
                  _elem2 = iprot.ReadString();
                  IncludeObjects.Add(_elem2);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Each field is guarded by a null check, so this Write cannot fail on an unset property. It
      /// only omits that field from the message.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetLinkedGames_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (AccountRefs != null) {
          field.Name = "accountRefs";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The count comes from AccountRefs.Count before iteration. The list must not change
          // while it is being written, or the header and the elements would disagree.
          oprot.WriteListBegin(new TList(TType.Struct, AccountRefs.Count));
          foreach (AccountRef _iter1 in AccountRefs) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (ClientVersion != null) {
          field.Name = "clientVersion";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          ClientVersion.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (IncludeObjects != null) {
          field.Name = "includeObjects";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          // The element type is String, which matches the ReadString loop on the reading side.
          oprot.WriteListBegin(new TList(TType.String, IncludeObjects.Count));
          foreach (string _iter2 in IncludeObjects) {
            oprot.WriteString(_iter2);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of GetLinkedGames: field 0 holds the result.
    /// </summary>
    public class GetLinkedGames_result : TBase
    {
      /// <summary>
      /// Field 0 is the conventional success slot of a Thrift reply struct, and End_GetLinkedGames
      /// tests only this property.
      /// </summary>
      public List<Game> Success { get; set; }

      /// <summary>
      /// Only id 0 is recognised. Anything else, including the wrong type under id 0, is skipped,
      /// and Success stays null.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.List) {
                // A new list is made per occurrence of field 0, and each Game reads its own struct
                // from the stream.
                Success = new List<Game>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  Game _elem1 = new Game();
                  _elem1.Read(iprot);
                  Success.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Omits field 0 when Success is null. Reading that back gives the null Success that
      /// End_GetLinkedGames turns into an exception.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetLinkedGames_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
          foreach (Game _iter1 in Success) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of GetGame; each field is written when set.
    /// </summary>
    public class GetGame_args : TBase
    {
      /// <summary>
      /// Field 1 here, whereas GetLinkedGames_args sends the client version as field 2.
      /// </summary>
      public Version ClientVersion { get; set; }

      public GameRef Game { get; set; }

      public List<string> IncludeObjects { get; set; }

      /// <summary>
      /// Lenient like the other args readers: nothing is required, and unknown or mistyped fields
      /// are skipped.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.Struct) {
                ClientVersion = new Version();
                ClientVersion.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // GameRef.Read itself throws INVALID_DATA when its key or profile is absent. A
                // partial game ref therefore fails the whole read.
                Game = new GameRef();
                Game.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                IncludeObjects = new List<string>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  string _elem1;
                  _elem1 = iprot.ReadString();
                  IncludeObjects.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only the non-null fields, in id order 1, 2, 3.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGame_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (ClientVersion != null) {
          field.Name = "clientVersion";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          ClientVersion.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Game != null) {
          field.Name = "game";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Game.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (IncludeObjects != null) {
          field.Name = "includeObjects";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.String, IncludeObjects.Count));
          foreach (string _iter1 in IncludeObjects) {
            oprot.WriteString(_iter1);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of GetGame: field 0 holds the result.
    /// </summary>
    public class GetGame_result : TBase
    {
      /// <summary>
      /// Holds a single Game rather than a list. Null means the reply carried no usable field 0.
      /// </summary>
      public Game Success { get; set; }

      /// <summary>
      /// Recognises only a Struct under id 0. A list or other type there is skipped, leaving
      /// Success null.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                // The Game is created only when field 0 is present with the Struct type. Success
                // is never a half-initialised placeholder.
                Success = new Game();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes nothing but the Stop marker when Success is null.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGame_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of GetGames; each field is written when set.
    /// </summary>
    public class GetGames_args : TBase
    {
      public Version ClientVersion { get; set; }

      /// <summary>
      /// The refs are sent as a list of structs. Each GameRef still requires its own key and
      /// profile when it is written.
      /// </summary>
      public List<GameRef> Games { get; set; }

      public List<string> IncludeObjects { get; set; }

      /// <summary>
      /// Field ids follow GetGame_args, except that field 2 is a list here instead of a single
      /// struct.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.Struct) {
                ClientVersion = new Version();
                ClientVersion.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // A repeated field 2 replaces the list. An empty list yields an empty, non-null
                // Games.
                Games = new List<GameRef>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  GameRef _elem1 = new GameRef();
                  _elem1.Read(iprot);
                  Games.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                IncludeObjects = new List<string>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2) {
                  string _elem2;
                  _elem2 = iprot.ReadString();
                  IncludeObjects.Add(_elem2);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Each GameRef in Games must have Key and Profile set, because GameRef.Write dereferences
      /// both.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGames_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (ClientVersion != null) {
          field.Name = "clientVersion";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          ClientVersion.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Games != null) {
          field.Name = "games";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // The header count is Games.Count, taken before the elements are written.
          oprot.WriteListBegin(new TList(TType.Struct, Games.Count));
          foreach (GameRef _iter1 in Games) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (IncludeObjects != null) {
          field.Name = "includeObjects";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.String, IncludeObjects.Count));
          foreach (string _iter2 in IncludeObjects) {
            oprot.WriteString(_iter2);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of GetGames: field 0 holds the result.
    /// </summary>
    public class GetGames_result : TBase
    {
      /// <summary>
      /// Has the same shape as GetLinkedGames_result: a list of Game under id 0.
      /// </summary>
      public List<Game> Success { get; set; }

      /// <summary>
      /// Unknown ids and a non-list field 0 are both skipped, which leaves Success null.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.List) {
                Success = new List<Game>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  Game _elem1 = new Game();
                  _elem1.Read(iprot);
                  Success.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// A null Success is omitted. An empty list is written with a count of 0.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGames_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
          foreach (Game _iter1 in Success) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of GetGamesFromProfiles; each field is written when set.
    /// </summary>
    public class GetGamesFromProfiles_args : TBase
    {
      public Version ClientVersion { get; set; }

      /// <summary>
      /// ProfileRef elements are written and read through their own Write and Read.
      /// </summary>
      public List<ProfileRef> ProfileRefs { get; set; }

      public List<string> IncludeObjects { get; set; }

      /// <summary>
      /// As for GetGames_args, nothing here is required. Field 2 is the only place where the
      /// element type differs.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.Struct) {
                ClientVersion = new Version();
                ClientVersion.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.List) {
                // A new list replaces any earlier field 2. Each ProfileRef reads itself in turn.
                ProfileRefs = new List<ProfileRef>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  ProfileRef _elem1 = new ProfileRef();
                  _elem1.Read(iprot);
                  ProfileRefs.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                IncludeObjects = new List<string>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2) {
                  string _elem2;
                  _elem2 = iprot.ReadString();
                  IncludeObjects.Add(_elem2);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Null fields are omitted, so a caller may send just the version, just the profiles, or
      /// neither.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGamesFromProfiles_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (ClientVersion != null) {
          field.Name = "clientVersion";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          ClientVersion.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (ProfileRefs != null) {
          field.Name = "profileRefs";
          field.Type = TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // The element type is Struct, and the count is ProfileRefs.Count at the moment the
          // header is written.
          oprot.WriteListBegin(new TList(TType.Struct, ProfileRefs.Count));
          foreach (ProfileRef _iter1 in ProfileRefs) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (IncludeObjects != null) {
          field.Name = "includeObjects";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.String, IncludeObjects.Count));
          foreach (string _iter2 in IncludeObjects) {
            oprot.WriteString(_iter2);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of GetGamesFromProfiles: field 0 holds the result.
    /// </summary>
    public class GetGamesFromProfiles_result : TBase
    {
      /// <summary>
      /// A list of Game in field 0. An empty list is a normal reply here.
      /// </summary>
      public List<Game> Success { get; set; }

      /// <summary>
      /// Only a list under id 0 sets Success. Any other shape leaves it null for the End_ method to
      /// report.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.List) {
                Success = new List<Game>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  Game _elem1 = new Game();
                  _elem1.Read(iprot);
                  Success.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetGamesFromProfiles_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
          foreach (Game _iter1 in Success) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of NewGame; each field is written when set.
    /// </summary>
    public class NewGame_args : TBase
    {
      /// <summary>
      /// The logged-in accounts go first, as field 1. The same list type appears as field 1 in
      /// StartGame, ApplyActions and CreateOrUpdateMatchmaking.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// NewGameRequest carries its own fields, profileRequest and includeObjects, as listed at the
      /// top of this file.
      /// </summary>
      public NewGameRequest Request { get; set; }

      /// <summary>
      /// Neither field is enforced. A mistyped auth or request field is skipped and stays null.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.List) {
                Auth = new List<AccountRefLoggedIn>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  AccountRefLoggedIn _elem1 = new AccountRefLoggedIn();
                  _elem1.Read(iprot);
                  Auth.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                Request = new NewGameRequest();
                Request.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Each AccountRefLoggedIn in Auth writes its own struct. A null Auth or Request is simply
      /// left out.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("NewGame_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Auth != null) {
          field.Name = "auth";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Auth.Count));
          foreach (AccountRefLoggedIn _iter1 in Auth) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (Request != null) {
          field.Name = "request";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Request.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of NewGame: field 0 holds the result.
    /// </summary>
    public class NewGame_result : TBase
    {
      /// <summary>
      /// GameSessionResponse holds the game and the profile session, field ids 1 and 2 as listed at
      /// the top of the file.
      /// </summary>
      public GameSessionResponse Success { get; set; }

      /// <summary>
      /// Only a Struct under id 0 fills Success. Every other field is skipped.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                Success = new GameSessionResponse();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Omits field 0 when Success is null, which the client side reports as a missing result.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("NewGame_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of StartGame; each field is written when set.
    /// </summary>
    public class StartGame_args : TBase
    {
      /// <summary>
      /// Laid out like NewGame_args: accounts as field 1 and the request as field 2.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// StartGameRequest names an existing game, with fields ref, clientVersion and
      /// includeObjects, instead of asking for a new one.
      /// </summary>
      public StartGameRequest Request { get; set; }

      /// <summary>
      /// Lenient reading: no field is required, and unknown ids are skipped.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.List) {
                Auth = new List<AccountRefLoggedIn>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  AccountRefLoggedIn _elem1 = new AccountRefLoggedIn();
                  _elem1.Read(iprot);
                  Auth.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                Request = new StartGameRequest();
                Request.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes the non-null fields in id order. With both fields null, only the Stop marker is
      /// sent.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("StartGame_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Auth != null) {
          field.Name = "auth";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Auth.Count));
          foreach (AccountRefLoggedIn _iter1 in Auth) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (Request != null) {
          field.Name = "request";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Request.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of StartGame: field 0 holds the result.
    /// </summary>
    public class StartGame_result : TBase
    {
      /// <summary>
      /// Shares its result type with NewGame, so both calls give the caller a game and a profile
      /// session.
      /// </summary>
      public GameSessionResponse Success { get; set; }

      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                Success = new GameSessionResponse();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("StartGame_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of ApplyActions; each field is written when set.
    /// </summary>
    public class ApplyActions_args : TBase
    {
      /// <summary>
      /// Logged-in accounts, field 1.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// The session token, field 2, sent as a plain string.
      /// </summary>
      public string AuthToken { get; set; }

      /// <summary>
      /// The game the actions apply to, field 3. Its Key and Profile must be set when it is
      /// written.
      /// </summary>
      public GameRef Game { get; set; }

      /// <summary>
      /// The actions, field 4, kept in the order given. The element type is the Action read and
      /// written below.
      /// </summary>
      public List<Action> Actions { get; set; }

      /// <summary>
      /// Field 5 is the last action id the caller knows of. It is a plain string with no format
      /// check in this class.
      /// </summary>
      public string LastActionId { get; set; }

      /// <summary>
      /// Handles five ids. Strings are accepted only with the String type and lists only with the
      /// List type, and any mismatch is skipped rather than thrown.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.List) {
                Auth = new List<AccountRefLoggedIn>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  AccountRefLoggedIn _elem1 = new AccountRefLoggedIn();
                  _elem1.Read(iprot);
                  Auth.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // A mistyped token is skipped, so AuthToken stays null rather than holding partial
              // data.
              if (field.Type == TType.String) {
                AuthToken = iprot.ReadString();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                Game = new GameRef();
                Game.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.List) {
                // A repeated field 4 replaces the earlier list of actions. Zero actions yields an
                // empty, non-null list.
                Actions = new List<Action>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2) {
                  Action _elem2 = new Action();
                  _elem2.Read(iprot);
                  Actions.Add(_elem2);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              // Like AuthToken, this stays null when field 5 is absent or has the wrong type.
              if (field.Type == TType.String) {
                LastActionId = iprot.ReadString();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Each of the five fields is written only when non-null, so this Write never fails on an
      /// unset property.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("ApplyActions_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Auth != null) {
          field.Name = "auth";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Auth.Count));
          foreach (AccountRefLoggedIn _iter1 in Auth) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        // A null token is left out entirely. An empty string is still sent as field 2.
        if (AuthToken != null) {
          field.Name = "authToken";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AuthToken);
          oprot.WriteFieldEnd();
        }
        if (Game != null) {
          field.Name = "game";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          Game.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (Actions != null) {
          field.Name = "actions";
          field.Type = TType.List;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          // The header count comes from Actions.Count. Each Action then writes its own struct.
          oprot.WriteListBegin(new TList(TType.Struct, Actions.Count));
          foreach (Action _iter2 in Actions) {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        // An empty string is sent as given; only a null value omits field 5.
        if (LastActionId != null) {
          field.Name = "lastActionId";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(LastActionId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of ApplyActions: field 0 holds the result.
    /// </summary>
    public class ApplyActions_result : TBase
    {
      /// <summary>
      /// The ApplyActionsResponse in field 0 is the whole success value of the call.
      /// </summary>
      public ApplyActionsResponse Success { get; set; }

      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          // Only id 0 with the Struct type is read. Every other field is skipped, leaving Success
          // null.
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                Success = new ApplyActionsResponse();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("ApplyActions_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of CreateOrUpdateMatchmaking; each field is written when set.
    /// </summary>
    public class CreateOrUpdateMatchmaking_args : TBase
    {
      public List<AccountRefLoggedIn> Auth { get; set; }

      public string AuthToken { get; set; }

      public GameRef Game { get; set; }

      /// <summary>
      /// Rank is an int, so after a Read without field 4 it stays at its default of 0. There is no
      /// flag to tell that apart from an explicit 0.
      /// </summary>
      public int Rank { get; set; }

      /// <summary>
      /// None of the four fields is checked for presence after the struct end.
      /// </summary>
      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            case 1:
              if (field.Type == TType.List) {
                Auth = new List<AccountRefLoggedIn>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  AccountRefLoggedIn _elem1 = new AccountRefLoggedIn();
                  _elem1.Read(iprot);
                  Auth.Add(_elem1);
                }
                iprot.ReadListEnd();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                AuthToken = iprot.ReadString();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                Game = new GameRef();
                Game.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                // Accepted only as I32. Any other type is skipped, and Rank keeps its earlier
                // value.
                Rank = iprot.ReadI32();
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Auth, AuthToken and Game are written only when non-null, but rank has no such guard.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("CreateOrUpdateMatchmaking_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Auth != null) {
          field.Name = "auth";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Auth.Count));
          foreach (AccountRefLoggedIn _iter1 in Auth) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (AuthToken != null) {
          field.Name = "authToken";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AuthToken);
          oprot.WriteFieldEnd();
        }
        if (Game != null) {
          field.Name = "game";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          Game.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Always written, because an int cannot be null. A rank of 0 goes on the wire as 0.
        field.Name = "rank";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rank);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of CreateOrUpdateMatchmaking: field 0 holds the result.
    /// </summary>
    public class CreateOrUpdateMatchmaking_result : TBase
    {
      /// <summary>
      /// The Player returned by the matchmaking call. It is null when the reply has no usable field
      /// 0.
      /// </summary>
      public Player Success { get; set; }

      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          // Id 0 with the Struct type fills Success. All other ids are skipped.
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                Success = new Player();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("CreateOrUpdateMatchmaking_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omits field 0 when Success is null, and End_CreateOrUpdateMatchmaking turns that case
        // into a MissingResult exception.
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }
  }
}
