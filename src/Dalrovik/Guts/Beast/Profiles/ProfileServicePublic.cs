// Wire choices (service name "profiles"; method names as below):
//   Authenticate(1: list<AccountRefLoggedIn> auth, 2: ProfileRef profile, 3: string authToken) -> SessionResponse
//   GetLinkedProfiles(1: list<AccountRef> accountRefs) -> list<Profile>
//   NewProfile(1: list<AccountRefLoggedIn> auth, 2: NewProfileRequest request) -> SessionResponse
//   StartProfile(1: list<AccountRefLoggedIn> auth, 2: StartProfileRequest request) -> SessionResponse
// Struct field ids: Session {1 authToken}; SessionResponse {1 session, 2 profile};
// NewProfileRequest {1 profileDisplayName, 2 clientVersion}; ListProfilesRequest {1 limit,
// 2 requireRefOfType, 3 pageCursor} (ScanProfiles, in ProfileService.cs).
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Accounts;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// The public calls of the "profiles" service.
  /// </summary>
  public class ProfileServicePublic
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      /// <summary>
      /// Both protocols go straight to ServiceClient, which writes every call message to oprot and
      /// reads every reply from iprot; this client keeps no state of its own.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Packs the three arguments into an Authenticate_args and sends it as a call named
      /// "Authenticate". A null argument is left out of the message, since Authenticate_args.Write
      /// skips null fields. The IAsyncResult returned comes from the transport's flush, and
      /// End_Authenticate needs it.
      /// </summary>
      public System.IAsyncResult Begin_Authenticate(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, ProfileRef profile, string authToken)
      {
        return Send("Authenticate", new Authenticate_args { Auth = auth, Profile = profile, AuthToken = authToken }, callback, state);
      }

      /// <summary>
      /// Receive first ends the flush begun by Begin_Authenticate, then fills result from the
      /// reply. An Exception reply surfaces as the TApplicationException that Receive throws,
      /// before the check below runs.
      /// </summary>
      public SessionResponse End_Authenticate(System.IAsyncResult asyncResult)
      {
        Authenticate_result result = new Authenticate_result();
        Receive(asyncResult, result);
        // Success is set only when the reply carried field 0 as a struct. A reply with just the
        // stop field, or with a field 0 of another wire type (skipped by Read), leaves it null and
        // ends in the MissingResult exception.
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Authenticate failed: unknown result");
      }

      /// <summary>
      /// A null accountRefs leaves field 1 out of the message, while an empty list is sent as a
      /// list of count 0.
      /// </summary>
      public System.IAsyncResult Begin_GetLinkedProfiles(System.AsyncCallback callback, object state, List<AccountRef> accountRefs)
      {
        return Send("GetLinkedProfiles", new GetLinkedProfiles_args { AccountRefs = accountRefs }, callback, state);
      }

      public List<Profile> End_GetLinkedProfiles(System.IAsyncResult asyncResult)
      {
        GetLinkedProfiles_result result = new GetLinkedProfiles_result();
        Receive(asyncResult, result);
        // An empty list in the reply is non-null and is returned as is; only a reply without a
        // list-typed field 0 reaches the throw.
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetLinkedProfiles failed: unknown result");
      }

      /// <summary>
      /// Same flow as Begin_Authenticate with the two NewProfile arguments; null ones are left out
      /// of the message.
      /// </summary>
      public System.IAsyncResult Begin_NewProfile(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, NewProfileRequest request)
      {
        return Send("NewProfile", new NewProfile_args { Auth = auth, Request = request }, callback, state);
      }

      public SessionResponse End_NewProfile(System.IAsyncResult asyncResult)
      {
        // A fresh result object is made for each call, so nothing from an earlier reply can leak
        // into this one's Success.
        NewProfile_result result = new NewProfile_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "NewProfile failed: unknown result");
      }

      /// <summary>
      /// Sends auth and request as fields 1 and 2 of StartProfile_args; pass the returned
      /// IAsyncResult to End_StartProfile.
      /// </summary>
      public System.IAsyncResult Begin_StartProfile(System.AsyncCallback callback, object state, List<AccountRefLoggedIn> auth, StartProfileRequest request)
      {
        return Send("StartProfile", new StartProfile_args { Auth = auth, Request = request }, callback, state);
      }

      public SessionResponse End_StartProfile(System.IAsyncResult asyncResult)
      {
        // Like the other End methods: a remote Exception comes out of Receive, and a reply that
        // lacks a struct field 0 becomes MissingResult.
        StartProfile_result result = new StartProfile_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "StartProfile failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of Authenticate; each field is written when set.
    /// </summary>
    public class Authenticate_args : TBase
    {
      /// <summary>
      /// Field 1, a list of structs; null means the field is not sent at all.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// Field 2, a struct; null means it is not sent.
      /// </summary>
      public ProfileRef Profile { get; set; }

      /// <summary>
      /// Field 3, a string; null means it is not sent.
      /// </summary>
      public string AuthToken { get; set; }

      /// <summary>
      /// Reads fields until the stop field and matches each by id and wire type. An unknown id, or
      /// a known id with an unexpected type, is skipped whole, so a message carrying extra fields
      /// still reads. A property whose field is absent keeps whatever value it had, which is null
      /// on a new instance.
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
                // A new list replaces any earlier one, so if field 1 came twice only the elements
                // of the last occurrence remain.
                Auth = new List<AccountRefLoggedIn>();
                TList _list1 = iprot.ReadListBegin();
                // Reads exactly the count from the list header, each element as an
                // AccountRefLoggedIn struct; a count of 0 leaves Auth as an empty, non-null list.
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
                Profile = new ProfileRef();
                Profile.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                AuthToken = iprot.ReadString();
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
      /// Writes the fields in id order 1, 2, 3, each only when it is non-null, then the stop field
      /// that ends Read's loop on the other side.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("Authenticate_args");
        oprot.WriteStructBegin(struc);
        // One TField is reused for all fields; each block sets Name, Type and ID together before
        // WriteFieldBegin, so no value from the previous field carries over.
        TField field = new TField();
        if (Auth != null) {
          field.Name = "auth";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The list header records the element type and count before the elements. For two
          // accounts it is (Struct, 2) followed by two structs, and Read relies on that count to
          // know how many elements to read.
          oprot.WriteListBegin(new TList(TType.Struct, Auth.Count));
          foreach (AccountRefLoggedIn _iter1 in Auth) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        if (Profile != null) {
          field.Name = "profile";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          Profile.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (AuthToken != null) {
          field.Name = "authToken";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AuthToken);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of Authenticate: field 0 holds the result.
    /// </summary>
    public class Authenticate_result : TBase
    {
      /// <summary>
      /// Field 0 of the reply; End_Authenticate treats null here as a missing result.
      /// </summary>
      public SessionResponse Success { get; set; }

      /// <summary>
      /// Only a field 0 of struct type fills Success; every other field is skipped, so Success
      /// stays null when the reply lacks it.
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
                Success = new SessionResponse();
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
      /// Writes field 0 only when Success is set. With Success null the struct is just the stop
      /// field, which a reading client turns into MissingResult.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("Authenticate_result");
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
    /// Arguments of GetLinkedProfiles; each field is written when set.
    /// </summary>
    public class GetLinkedProfiles_args : TBase
    {
      /// <summary>
      /// Field 1, a list of AccountRef structs; null means it is not sent.
      /// </summary>
      public List<AccountRef> AccountRefs { get; set; }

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
                // Replaced each time field 1 is read, so a repeated field keeps only the last
                // list; a header count of 0 yields an empty list.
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
            default:
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes field 1 as a list whose header count is AccountRefs.Count, then each element, then
      /// the stop field. A null list writes only the stop field.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetLinkedProfiles_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (AccountRefs != null) {
          field.Name = "accountRefs";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, AccountRefs.Count));
          foreach (AccountRef _iter1 in AccountRefs) {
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
    /// Reply of GetLinkedProfiles: field 0 holds the result.
    /// </summary>
    public class GetLinkedProfiles_result : TBase
    {
      /// <summary>
      /// Field 0 of the reply, a list of Profile structs; null means the server sent no result.
      /// </summary>
      public List<Profile> Success { get; set; }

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
              // Only a list-typed field 0 is taken. An empty list still counts as a result,
              // because Success becomes non-null.
              if (field.Type == TType.List) {
                Success = new List<Profile>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  Profile _elem1 = new Profile();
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
      /// A null Success writes only the stop field, while an empty list is written as a list of
      /// count 0; End_GetLinkedProfiles tells these two apart.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetLinkedProfiles_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
          foreach (Profile _iter1 in Success) {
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
    /// Arguments of NewProfile; each field is written when set.
    /// </summary>
    public class NewProfile_args : TBase
    {
      /// <summary>
      /// Field 1, in the same form as in Authenticate_args; null means it is not sent.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// Field 2, a NewProfileRequest struct; null means it is not sent.
      /// </summary>
      public NewProfileRequest Request { get; set; }

      /// <summary>
      /// Same reading rules as Authenticate_args.Read, here with fields 1 and 2: wrong types and
      /// unknown ids are skipped, and absent fields keep their prior values.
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
                // The nested struct reads its own fields up to its own stop field, which leaves
                // the stream at this struct's next field.
                Request = new NewProfileRequest();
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
      /// Writes auth and then request, each only when it is non-null, then the stop field.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("NewProfile_args");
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
    /// Reply of NewProfile: field 0 holds the result.
    /// </summary>
    public class NewProfile_result : TBase
    {
      /// <summary>
      /// Field 0 of the NewProfile reply; null leads End_NewProfile to throw MissingResult.
      /// </summary>
      public SessionResponse Success { get; set; }

      /// <summary>
      /// Takes only a struct-typed field 0. A SessionResponse read this way must hold both session
      /// and profile, or its Read throws.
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
                Success = new SessionResponse();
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
      /// Leaves field 0 out when Success is null, so only the stop field is written.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("NewProfile_result");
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
    /// Arguments of StartProfile; each field is written when set.
    /// </summary>
    public class StartProfile_args : TBase
    {
      /// <summary>
      /// Field 1, in the same list form as in the other args classes.
      /// </summary>
      public List<AccountRefLoggedIn> Auth { get; set; }

      /// <summary>
      /// Field 2, a StartProfileRequest struct; null means it is not sent.
      /// </summary>
      public StartProfileRequest Request { get; set; }

      /// <summary>
      /// Same reading rules as NewProfile_args.Read, with field 2 read as a StartProfileRequest.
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
                Request = new StartProfileRequest();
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
      /// Writes fields 1 and 2 in order, each only when it is non-null, then the stop field.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("StartProfile_args");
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
    /// Reply of StartProfile: field 0 holds the result.
    /// </summary>
    public class StartProfile_result : TBase
    {
      /// <summary>
      /// Field 0 of the StartProfile reply; null leads End_StartProfile to throw MissingResult.
      /// </summary>
      public SessionResponse Success { get; set; }

      /// <summary>
      /// As in the other result classes, only a struct-typed field 0 sets Success, and
      /// SessionResponse.Read throws if its session or profile is absent.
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
                Success = new SessionResponse();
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
      /// With Success null, only the stop field is written.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("StartProfile_result");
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
  }
}
