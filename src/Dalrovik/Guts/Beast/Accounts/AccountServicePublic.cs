// Wire choices (service name "accounts"; method names as below):
//   Login(1: LoginRequest request) -> AuthResponse
//   Authenticate(1: AuthenticateRequest request) -> AuthResponse
//   GetAccounts(1: list<AccountRef> accountRefs) -> list<Account>
// Struct field ids: AccountRef {1 serviceName, 2 id}; AccountMetadata {1 displayName, 2 deviceInfo,
// 3 localeInfo}; AccountRefWithValidation {1 accountRef, 2 authToken, 3 metadata};
// LoginRequest {1 accountRefs}; AuthenticateRequest {1 accountRefs: list<AccountRefLoggedIn>}.
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Accounts
{
  /// <summary>
  /// The "accounts" service.
  /// </summary>
  public class AccountServicePublic
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      /// <summary>
      /// iprot and oprot go to ServiceClient; the methods shown only build argument and result
      /// structs and hand them to its Send and Receive.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Wraps the request in Login_args under the method name "Login" and starts the call; the
      /// returned IAsyncResult must be passed to End_Login to obtain the reply.
      /// </summary>
      public System.IAsyncResult Begin_Login(System.AsyncCallback callback, object state, LoginRequest request)
      {
        return Send("Login", new Login_args { Request = request }, callback, state);
      }

      /// <summary>
      /// Receive fills a fresh Login_result from the reply. A reply without field 0 leaves Success
      /// null, and that is turned into a MissingResult TApplicationException.
      /// </summary>
      public AuthResponse End_Login(System.IAsyncResult asyncResult)
      {
        Login_result result = new Login_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Login failed: unknown result");
      }

      /// <summary>
      /// Same pattern as Begin_Login under the method name "Authenticate"; pair it with
      /// End_Authenticate.
      /// </summary>
      public System.IAsyncResult Begin_Authenticate(System.AsyncCallback callback, object state, AuthenticateRequest request)
      {
        return Send("Authenticate", new Authenticate_args { Request = request }, callback, state);
      }

      /// <summary>
      /// Same check as End_Login: a reply missing field 0 throws MissingResult.
      /// </summary>
      public AuthResponse End_Authenticate(System.IAsyncResult asyncResult)
      {
        Authenticate_result result = new Authenticate_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "Authenticate failed: unknown result");
      }

      /// <summary>
      /// The list travels as field 1 of GetAccounts_args; a null list is left off the wire
      /// entirely.
      /// </summary>
      public System.IAsyncResult Begin_GetAccounts(System.AsyncCallback callback, object state, List<AccountRef> accountRefs)
      {
        return Send("GetAccounts", new GetAccounts_args { AccountRefs = accountRefs }, callback, state);
      }

      /// <summary>
      /// An empty list in field 0 still counts as a result and is returned; only a reply without
      /// field 0 throws.
      /// </summary>
      public List<Account> End_GetAccounts(System.IAsyncResult asyncResult)
      {
        GetAccounts_result result = new GetAccounts_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetAccounts failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of Login; each field is written when set.
    /// </summary>
    public class Login_args : TBase
    {
      /// <summary>
      /// Stays null after Read when field 1 is absent or is not a struct.
      /// </summary>
      public LoginRequest Request { get; set; }

      /// <summary>
      /// Reads only field 1, as a LoginRequest, and skips anything else. Nothing is required, so an
      /// empty argument struct reads without error.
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
                Request = new LoginRequest();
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
      /// A null Request writes an empty struct holding only the stop marker.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("Login_args");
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
    /// Reply of Login: field 0 holds the result.
    /// </summary>
    public class Login_result : TBase
    {
      /// <summary>
      /// Null until Read finds field 0 as a struct; End_Login relies on that null to detect a
      /// missing result.
      /// </summary>
      public AuthResponse Success { get; set; }

      /// <summary>
      /// Field id 0 is the result slot; any other id in the reply is skipped.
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
                Success = new AuthResponse();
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
      /// Writes field 0 only when Success is set, so a reader of this output sees the same null.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("Login_result");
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
    /// Arguments of Authenticate; each field is written when set.
    /// </summary>
    public class Authenticate_args : TBase
    {
      /// <summary>
      /// Filled by Read from field 1 when it is a struct; otherwise it stays null.
      /// </summary>
      public AuthenticateRequest Request { get; set; }

      /// <summary>
      /// Mirrors Login_args.Read, with field 1 parsed as an AuthenticateRequest.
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
                Request = new AuthenticateRequest();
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
      /// As in Login_args.Write, a null Request yields a struct holding only the stop marker.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("Authenticate_args");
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
    /// Reply of Authenticate: field 0 holds the result.
    /// </summary>
    public class Authenticate_result : TBase
    {
      /// <summary>
      /// Null until Read finds field 0 as a struct, which is what End_Authenticate tests.
      /// </summary>
      public AuthResponse Success { get; set; }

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
                Success = new AuthResponse();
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
      /// Field 0 is written only when Success is non-null.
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
    /// Arguments of GetAccounts; each field is written when set.
    /// </summary>
    public class GetAccounts_args : TBase
    {
      /// <summary>
      /// Each element is written and read as a nested AccountRef struct.
      /// </summary>
      public List<AccountRef> AccountRefs { get; set; }

      /// <summary>
      /// For field 1 of list type, a new list replaces any earlier value, and the list header's
      /// Count decides how many AccountRef structs follow. Each element's Read enforces that ref's
      /// required fields, so a single incomplete ref aborts the whole read.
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
                AccountRefs = new List<AccountRef>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  // Each element gets its own new AccountRef, so no two list entries share an
                  // instance.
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
      /// Omits field 1 when AccountRefs is null, so the reading side gets null rather than an empty
      /// list.
      /// </summary>
      public void Write(TProtocol oprot)
      {
        TStruct struc = new TStruct("GetAccounts_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (AccountRefs != null) {
          field.Name = "accountRefs";
          field.Type = TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The list header states the element type (Struct) and the count before the elements,
          // and the reader's loop relies on that count. For example, two refs give a header with
          // count 2 followed by two structs.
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
    /// Reply of GetAccounts: field 0 holds the result.
    /// </summary>
    public class GetAccounts_result : TBase
    {
      /// <summary>
      /// Null until Read finds field 0 as a list; an empty list still leaves it non-null.
      /// </summary>
      public List<Account> Success { get; set; }

      /// <summary>
      /// Same shape as GetAccounts_args.Read, but with result slot 0 and Account elements.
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
                Success = new List<Account>();
                // The header's count bounds the loop; a count of 0 gives an empty, non-null
                // Success.
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                  Account _elem1 = new Account();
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
        TStruct struc = new TStruct("GetAccounts_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // An empty list still writes field 0 with a zero count, so End_GetAccounts reading this
          // reply returns an empty list rather than throwing.
          oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
          foreach (Account _iter1 in Success) {
            _iter1.Write(oprot);
          }
          oprot.WriteListEnd();
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }
  }
}
