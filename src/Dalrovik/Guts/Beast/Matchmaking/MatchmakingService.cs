// Wire choices (service name "match"; method names as below):
//   EnterMatchmakingAuthorized(1: list<AccountRefLoggedIn> auth, 2: PlayerRef player) -> void
//   LeaveMatchmakingAuthorized(1: list<AccountRefLoggedIn> auth, 2: PlayerRef player) -> void
//   UpdateRankAuthorized(1: list<AccountRefLoggedIn> auth, 2: PlayerRef player, 3: i32 rank) -> Player
//   GetPlayer(1: PlayerRef player) -> Player
//   FindMatches(1: MatchmakingRequest request) -> MatchmakingResponse
// Struct field ids: PlayerRef {1 key}; Player {1 ref, 2 rank, 3 objectReferences};
// MatchmakingRequest {1 rankStart, 2 rankEnd, 3 limit, 4 resultsCursor};
// MatchmakingResponse {1 matches, 2 nextResultsCursor}.
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Accounts;

namespace Dalrovik.Guts.Beast.Matchmaking
{
  /// <summary>
  /// The "match" service (matchmakingConstants.MatchmakingServiceName).
  /// </summary>
  public class MatchmakingService
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      /// <summary>
      /// Both protocols go straight to ServiceClient, which the Send and Receive calls below use.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Returns at once with the IAsyncResult from Send. Callback and state are passed on
      /// untouched, and the outcome is collected with End_EnterMatchmakingAuthorized.
      /// </summary>
      public System.IAsyncResult Begin_EnterMatchmakingAuthorized(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, PlayerRef player)
      {
        // The string is the method name on the wire, and the arguments travel as an
        // EnterMatchmakingAuthorized_args struct, so a null auth or player is simply left out.
        return Send("EnterMatchmakingAuthorized", new EnterMatchmakingAuthorized_args { Auth = auth, Player = player }, callback, state);
      }

      /// <summary>
      /// Takes the IAsyncResult that Begin_EnterMatchmakingAuthorized returned. The call has no
      /// value, so End only has Receive read the reply, and any exception from Receive reaches the
      /// caller, since nothing here catches it.
      /// </summary>
      public void End_EnterMatchmakingAuthorized(System.IAsyncResult asyncResult)
      {
        // The result struct has no fields, so any field the reply carries is skipped by its Read.
        EnterMatchmakingAuthorized_result result = new EnterMatchmakingAuthorized_result();
        Receive(asyncResult, result);
      }

      /// <summary>
      /// Built like Begin_EnterMatchmakingAuthorized; only the method name and args type differ, so
      /// the same rule for a null auth or player applies.
      /// </summary>
      public System.IAsyncResult Begin_LeaveMatchmakingAuthorized(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, PlayerRef player)
      {
        return Send("LeaveMatchmakingAuthorized", new LeaveMatchmakingAuthorized_args { Auth = auth, Player = player }, callback, state);
      }

      /// <summary>
      /// Returns nothing; as with EnterMatchmakingAuthorized, an exception from Receive is not
      /// caught here.
      /// </summary>
      public void End_LeaveMatchmakingAuthorized(System.IAsyncResult asyncResult)
      {
        LeaveMatchmakingAuthorized_result result = new LeaveMatchmakingAuthorized_result();
        Receive(asyncResult, result);
      }

      public System.IAsyncResult Begin_UpdateRankAuthorized(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, PlayerRef player, int rank)
      {
        // Auth, player and rank are packed together, and the Player the server sends back is
        // collected with End_UpdateRankAuthorized.
        return Send("UpdateRankAuthorized", new UpdateRankAuthorized_args { Auth = auth, Player = player, Rank = rank }, callback, state);
      }

      /// <summary>
      /// Unlike the two void calls, this one needs a value: a reply without field 0 ends in a
      /// MissingResult exception rather than a null return.
      /// </summary>
      public Player End_UpdateRankAuthorized(System.IAsyncResult asyncResult)
      {
        UpdateRankAuthorized_result result = new UpdateRankAuthorized_result();
        Receive(asyncResult, result);
        // Success stays null when Receive read a result struct holding only the stop field, and
        // the throw below handles that case.
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "UpdateRankAuthorized failed: unknown result");
      }

      /// <summary>
      /// GetPlayer takes no auth list, unlike the three Authorized calls.
      /// </summary>
      public System.IAsyncResult Begin_GetPlayer(System.AsyncCallback callback, object state, PlayerRef player)
      {
        return Send("GetPlayer", new GetPlayer_args { Player = player }, callback, state);
      }

      /// <summary>
      /// Returns the Player in field 0 of the reply; as with UpdateRankAuthorized, a reply without
      /// it throws MissingResult instead of returning null.
      /// </summary>
      public Player End_GetPlayer(System.IAsyncResult asyncResult)
      {
        GetPlayer_result result = new GetPlayer_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetPlayer failed: unknown result");
      }

      /// <summary>
      /// The request is sent as field 1 of FindMatches_args; a null request sends an args struct
      /// holding only the stop field.
      /// </summary>
      public System.IAsyncResult Begin_FindMatches(System.AsyncCallback callback, object state, MatchmakingRequest request)
      {
        return Send("FindMatches", new FindMatches_args { Request = request }, callback, state);
      }

      /// <summary>
      /// A reply with a MatchmakingResponse in field 0 is returned even if both of its own fields
      /// are absent; only a missing field 0 throws.
      /// </summary>
      public MatchmakingResponse End_FindMatches(System.IAsyncResult asyncResult)
      {
        FindMatches_result result = new FindMatches_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "FindMatches failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of EnterMatchmakingAuthorized; each field is written when set.
    /// </summary>
    public class EnterMatchmakingAuthorized_args : TBase
    {
      /// <summary>
      /// Field 1, a list of AccountRefLoggedIn. Read does not demand it, so it stays null on a
      /// fresh instance when absent.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// Field 2, also not demanded by Read.
      /// </summary>
      public PlayerRef Player { get; set; }

      /// <summary>
      /// There are no presence flags: neither field is checked after the loop, so a struct with no
      /// fields reads without error.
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
                // A repeated field 1 replaces the list, and each element is a new
                // AccountRefLoggedIn filled by its own Read.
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
                Player = new PlayerRef();
                Player.Read(iprot);
              } else {
                // A field 2 of the wrong wire type is skipped and leaves Player as it was.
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
        TStruct struc = new TStruct("EnterMatchmakingAuthorized_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // If both fields are null, the struct holds only the stop field.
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
        // Player is checked apart from Auth, so a call can carry either one alone.
        if (Player != null) {
          field.Name = "player";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Player.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of EnterMatchmakingAuthorized, which returns nothing: an empty struct.
    /// </summary>
    public class EnterMatchmakingAuthorized_result : TBase
    {
      /// <summary>
      /// Every field id falls to default and is skipped, so the reply's content is consumed and
      /// dropped.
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
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Only the stop marker is written, matching a Read that takes nothing.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("EnterMatchmakingAuthorized_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of LeaveMatchmakingAuthorized; each field is written when set.
    /// </summary>
    public class LeaveMatchmakingAuthorized_args : TBase
    {
      public List<AccountRefLoggedIn> Auth { get; set; }

      public PlayerRef Player { get; set; }

      /// <summary>
      /// Same shape and rules as EnterMatchmakingAuthorized_args.Read: nothing is demanded, and
      /// fields of the wrong type are skipped.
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
                Player = new PlayerRef();
                Player.Read(iprot);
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
      /// Field order and null skipping match EnterMatchmakingAuthorized_args.Write; only the struct
      /// name differs.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("LeaveMatchmakingAuthorized_args");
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
        if (Player != null) {
          field.Name = "player";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Player.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of LeaveMatchmakingAuthorized, which returns nothing: an empty struct.
    /// </summary>
    public class LeaveMatchmakingAuthorized_result : TBase
    {
      /// <summary>
      /// Every field is skipped, as in EnterMatchmakingAuthorized_result.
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
        TStruct struc = new TStruct("LeaveMatchmakingAuthorized_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Arguments of UpdateRankAuthorized; each field is written when set.
    /// </summary>
    public class UpdateRankAuthorized_args : TBase
    {
      /// <summary>
      /// Field 1. As in the other Authorized args, Read leaves it null when absent and Write leaves
      /// it out when null.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      public PlayerRef Player { get; set; }

      /// <summary>
      /// Field 3, an int, so it is written on every Write. Read leaves it at 0 on a fresh instance
      /// when absent, so a reader cannot tell a sent 0 from a missing rank.
      /// </summary>
      public int Rank { get; set; }

      /// <summary>
      /// There are no presence flags, so a struct missing any of the three fields still reads
      /// without error.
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
                // Each element is a new AccountRefLoggedIn, as many as the list header counts; a
                // repeated field 1 replaces the list.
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
                // A new PlayerRef is made for each occurrence and filled by its own Read.
                Player = new PlayerRef();
                Player.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Only an I32 is taken; a rank of any other wire type is skipped, and Rank keeps
                // its old value.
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

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("UpdateRankAuthorized_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Auth and player are skipped when null, but rank below is not, so the smallest args this
        // Write can send hold just the rank field.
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
        if (Player != null) {
          field.Name = "player";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Player.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Written outside any null check: a rank of 0 goes out as 0, never as an absent field.
        field.Name = "rank";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rank);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of UpdateRankAuthorized: field 0 holds the result.
    /// </summary>
    public class UpdateRankAuthorized_result : TBase
    {
      /// <summary>
      /// Field 0, the return value. It stays null when the reply lacks it, and
      /// End_UpdateRankAuthorized turns that into MissingResult.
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
          switch (field.ID) {
            // Field id 0 is the result slot, so it is the only case here; all other ids are
            // skipped.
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
        TStruct struc = new TStruct("UpdateRankAuthorized_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Success writes only the stop field, and End_UpdateRankAuthorized turns that into
        // MissingResult on the reading side.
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
    /// Arguments of GetPlayer; each field is written when set.
    /// </summary>
    public class GetPlayer_args : TBase
    {
      public PlayerRef Player { get; set; }

      /// <summary>
      /// The only field is 1; any other id, and a field 1 of the wrong type, is skipped, which
      /// leaves Player null on a fresh instance.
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
                Player = new PlayerRef();
                Player.Read(iprot);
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
        TStruct struc = new TStruct("GetPlayer_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null player gives an args struct with only the stop field.
        if (Player != null) {
          field.Name = "player";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Player.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of GetPlayer: field 0 holds the result.
    /// </summary>
    public class GetPlayer_result : TBase
    {
      /// <summary>
      /// Field 0. It stays null when absent, and End_GetPlayer reports that as MissingResult.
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
          switch (field.ID) {
            case 0:
              if (field.Type == TType.Struct) {
                // The Player is built fresh and filled by its own Read, so a repeated field 0
                // keeps the last one.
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

      /// <summary>
      /// Mirrors UpdateRankAuthorized_result.Write: success goes in field 0 only when set.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetPlayer_result");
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
    /// Arguments of FindMatches; each field is written when set.
    /// </summary>
    public class FindMatches_args : TBase
    {
      /// <summary>
      /// Field 1, the whole request struct; the ranks, limit and cursor live inside it.
      /// </summary>
      public MatchmakingRequest Request { get; set; }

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
                Request = new MatchmakingRequest();
                // MatchmakingRequest.Read throws INVALID_DATA when rankStart, rankEnd or limit is
                // missing, so this Read can fail through it.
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

      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("FindMatches_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Request != null) {
          field.Name = "request";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Request.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of FindMatches: field 0 holds the result.
    /// </summary>
    public class FindMatches_result : TBase
    {
      /// <summary>
      /// Field 0. It stays null when absent, and End_FindMatches reports that as MissingResult.
      /// </summary>
      public MatchmakingResponse Success { get; set; }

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
                Success = new MatchmakingResponse();
                // MatchmakingResponse.Read demands no fields, so any struct in field 0 yields a
                // Success, possibly with null Matches and a null cursor.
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
        TStruct struc = new TStruct("FindMatches_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Success leaves only the stop field, and End_FindMatches turns that into
        // MissingResult.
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
