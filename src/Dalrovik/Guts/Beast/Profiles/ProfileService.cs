// Written for the port in place of the missing Thrift-generated client (there is no IDL).
// Wire choices (service name "profiles", the same as ProfileServicePublic; method name as below):
//   ScanProfiles(1: ListProfilesRequest request) -> ListProfilesResponse
// Struct field ids: see ProfileServicePublic.cs.
using System.Collections.Generic;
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
    /// Begin_X writes the call message to oprot and returns what the transport's BeginFlush
    /// returns; End_X ends that flush, then reads the reply message from iprot.
    /// </summary>
    public class Client
    {
      private TProtocol iprot_;
      private TProtocol oprot_;

      public Client(TProtocol iprot, TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      public System.IAsyncResult Begin_ScanProfiles(System.AsyncCallback callback, object state, ListProfilesRequest request)
      {
        return Send("ScanProfiles", new ScanProfiles_args { Request = request }, callback, state);
      }

      public ListProfilesResponse End_ScanProfiles(System.IAsyncResult asyncResult)
      {
        ScanProfiles_result result = new ScanProfiles_result();
        Receive(asyncResult, result);
        if (result.Success != null)
          return result.Success;
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "ScanProfiles failed: unknown result");
      }

      /// <summary>
      /// Writes the call message (strict header, seqid 0) and starts the flush.
      /// </summary>
      private System.IAsyncResult Send(string name, TBase args, System.AsyncCallback callback, object state)
      {
        oprot_.WriteMessageBegin(new TMessage(name, TMessageType.Call, 0));
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Ends the flush and reads the reply into result; an Exception message is thrown as a
      /// TApplicationException. The reply's name and seqid are not checked.
      /// </summary>
      private void Receive(System.IAsyncResult asyncResult, TBase result)
      {
        oprot_.Transport.EndFlush(asyncResult);
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
      }
    }

    /// <summary>
    /// Arguments of ScanProfiles; each field is written when set.
    /// </summary>
    public class ScanProfiles_args : TBase
    {
      public ListProfilesRequest Request { get; set; }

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
