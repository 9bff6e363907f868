// Wire choices (core service, the envelope every POST carries):
//   DispatchToServices(1: ServiceRequests requests) -> ServiceResponses, throws (1: ServiceError err)
// ServiceRequest.serviceName is the service id ("accounts", "profiles", "games", "match") and the payload
// is that service's complete call message (strict header, method name, seqid 0, X_args); the matching
// ServiceResponse.payload is the complete reply message (type Reply, X_result with field 0 = result).
// Struct field ids: Version {1 major, 2 minor, 3 build}; LocaleInfo {1 timeZone, 2 countryCode,
// 3 languageCode}; DeviceInfo {1 name, 2 idfa, 3 os}; ServiceRequest {1 serviceName, 2 id,
// 3 payloadFormat (i32), 4 payload}; ServiceRequests {1 clientVersion, 2 serviceRequests};
// ServiceResponse {1 payload, 2 err}; ServiceResponses {1 serviceResponses}; ServiceError {1 code (i32),
// 2 message}. Arguments take ids 1, 2, ... in parameter order; results put the value in field 0.
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The "core" service: it takes a batch of calls to the other services and answers them all.
  /// </summary>
  public class CoreServicePublic
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      public System.IAsyncResult Begin_DispatchToServices(System.AsyncCallback callback, object state, ServiceRequests requests)
      {
        return Send("DispatchToServices", new DispatchToServices_args { Requests = requests }, callback, state);
      }

      public ServiceResponses End_DispatchToServices(System.IAsyncResult asyncResult)
      {
        DispatchToServices_result result = new DispatchToServices_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        if (result.Err != null)
          throw result.Err;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "DispatchToServices failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of DispatchToServices; each field is written when set.
    /// </summary>
    public class DispatchToServices_args : TBase
    {
      public ServiceRequests Requests { get; set; }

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
                Requests = new ServiceRequests();
                Requests.Read(iprot);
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
        TStruct struc = new TStruct("DispatchToServices_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Requests != null) {
          field.Name = "requests";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Requests.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }

    /// <summary>
    /// Reply of DispatchToServices: field 0 holds the result, field 1 the service error.
    /// </summary>
    public class DispatchToServices_result : TBase
    {
      public ServiceResponses Success { get; set; }

      public ServiceError Err { get; set; }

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
                Success = new ServiceResponses();
                Success.Read(iprot);
              } else {
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Err = new ServiceError();
                Err.Read(iprot);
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
        TStruct struc = new TStruct("DispatchToServices_result");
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
        if (Err != null) {
          field.Name = "err";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Err.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
    }
  }
}
