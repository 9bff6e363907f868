// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The exception a Beast service throws: a code (required) and a message (optional). It is
  /// also the bare body of a failed HTTP reply.
  /// </summary>
  public class ServiceError : TException, TBase
  {
    public ServiceError()
    {
    }

    /// <summary>
    /// Required field 1. As an enum it can't be null, so an unset Code holds the enum's zero value
    /// and Write still sends it.
    /// </summary>
    public ServiceErrorCode Code { get; set; }

    /// <summary>
    /// The new keyword hides Exception.Message. Code holding this object as a ServiceError sees
    /// this property, while code holding it as an Exception reads the base message.
    /// </summary>
    public new string Message { get; set; }

    public void Read(TProtocol iprot)
    {
      // Only Code is tracked. Message is optional, so a reply without it still reads.
      bool isset_code = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.I32) {
              // The cast from i32 to the enum does no range check, so an undefined number is kept
              // as it is.
              Code = (ServiceErrorCode)iprot.ReadI32();
              isset_code = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Message = iprot.ReadString();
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
      // Thrown after ReadStructEnd, so the whole struct has been consumed.
      if (!isset_code)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ServiceError");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Code is written unconditionally and before the optional message, since a ServiceError
      // without a code fails to read back.
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
      // Message is omitted when null, and the reader then leaves its property null.
      if (Message != null) {
        field.Name = "message";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Message);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ServiceError;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Compares Code and Message only. The state inherited from the exception base class plays no
      // part.
      return System.Object.Equals(Code, other.Code) &&
        System.Object.Equals(Message, other.Message);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Seed 0 with two steps: for code hash c and message hash m the result is (c*397)^m, with
        // a null message adding 0.
        hashcode = (hashcode * 397) ^ Code.GetHashCode();
        hashcode = (hashcode * 397) ^ (Message == null ? 0 : Message.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ServiceError(");
      // An enum appends as its member name, or as its number when the value is undefined.
      __sb.Append(", Code: ");
      __sb.Append(Code);
      if (Message != null) {
        __sb.Append(", Message: ");
        __sb.Append(Message);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
