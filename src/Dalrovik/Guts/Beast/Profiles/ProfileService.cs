// Wire choices (service name "profiles", the same as ProfileServicePublic; method name as below):
//   ScanProfiles(1: ListProfilesRequest request) -> ListProfilesResponse
// Struct field ids: see ProfileServicePublic.cs.
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// The scanning call of the "profiles" service.
  /// </summary>
  public class ProfileService
  {
    /// <summary>
    /// A Begin_X/End_X pair for each call X; the message framing is ServiceClient's.
    /// </summary>
    public class Client : ServiceClient
    {
      /// <summary>
      /// The input and output protocols are handed to ServiceClient, which frames the outgoing call
      /// and the incoming reply.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Wraps the request as field 1 of the args struct and sends it as the "ScanProfiles"
      /// message; the returned IAsyncResult is what End_ScanProfiles needs.
      /// </summary>
      public System.IAsyncResult Begin_ScanProfiles(System.AsyncCallback callback, object state, ListProfilesRequest request)
      {
        return Send("ScanProfiles", new ScanProfiles_args { Request = request }, callback, state);
      }

      /// <summary>
      /// Pairs with Begin_ScanProfiles: the reply is read into a fresh result struct, and its field
      /// 0 is returned when present.
      /// </summary>
      public ListProfilesResponse End_ScanProfiles(System.IAsyncResult asyncResult)
      {
        ScanProfiles_result result = new ScanProfiles_result();
        Receive(asyncResult, result);
        // A reply without field 0 leaves Success null, which ends in a MissingResult
        // TApplicationException rather than a null return.
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "ScanProfiles failed: unknown result");
      }
    }

    /// <summary>
    /// Arguments of ScanProfiles; each field is written when set.
    /// </summary>
    public class ScanProfiles_args : TBase
    {
      /// <summary>
      /// Unlike the request's own fields, this argument is not required: Read accepts args with no
      /// field 1, and Write omits it when null.
      /// </summary>
      public ListProfilesRequest Request { get; set; }

      /// <summary>
      /// Records no field presence and throws nothing itself; a missing request simply leaves
      /// Request null.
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
                Request = new ListProfilesRequest();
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
        TStruct struc = new TStruct("ScanProfiles_args");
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
    /// Reply of ScanProfiles: field 0 holds the result.
    /// </summary>
    public class ScanProfiles_result : TBase
    {
      /// <summary>
      /// The only reply field, id 0; the client treats null as a missing result.
      /// </summary>
      public ListProfilesResponse Success { get; set; }

      public void Read(TProtocol iprot)
      {
        iprot.ReadStructBegin();
        while (true) {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID) {
            // Id 0 is the result slot; any other id, or a non-struct type in slot 0, is skipped.
            case 0:
              if (field.Type == TType.Struct) {
                Success = new ListProfilesResponse();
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
        TStruct struc = new TStruct("ScanProfiles_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Writes field 0 only when a result exists, so a null Success produces a reply that
        // End_ScanProfiles rejects.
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
