// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The answer to one ServiceRequest: the payload, a complete Thrift reply message, or the
  /// error that fails only this request. Both optional.
  /// </summary>
  public class ServiceResponse : TAbstractBase, TBase
  {
    /// <summary>
    /// Both properties start null, and either may stay null. With both null, Write emits only the
    /// Stop marker, and reading that struct back leaves both null again.
    /// </summary>
    public ServiceResponse()
    {
    }

    public byte[] Payload { get; set; }

    public ServiceError Err { get; set; }

    /// <summary>
    /// No field is required, so unlike the other Core structs this Read never throws because a
    /// field is absent. Unknown or mistyped fields are skipped.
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
            if (field.Type == TType.String) {
              // Payload travels as Thrift binary under the String wire type. ReadBinary keeps the
              // raw bytes of the nested reply message without any text decoding.
              Payload = iprot.ReadBinary();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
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
      TStruct struc = new TStruct("ServiceResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Each field is written only when it is non-null. A null payload or error is therefore
      // absent from the wire rather than sent empty.
      if (Payload != null) {
        field.Name = "payload";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Payload);
        oprot.WriteFieldEnd();
      }
      if (Err != null) {
        field.Name = "err";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        Err.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ServiceResponse;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // TCollections.Equals compares the payload arrays by content. Two responses read separately
      // from identical bytes therefore compare equal.
      return TCollections.Equals(Payload, other.Payload) &&
        System.Object.Equals(Err, other.Err);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Payload);
        // A null Err contributes 0, so a response with only a payload hashes from the payload
        // alone.
        hashcode = (hashcode * 397) ^ (Err == null ? 0 : Err.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ServiceResponse(");
      if (Payload != null) {
        __sb.Append(", Payload: ");
        // Appending a byte array writes its type name, not the bytes.
        __sb.Append(Payload);
      }
      if (Err != null) {
        __sb.Append(", Err: ");
        __sb.Append(Err == null ? "<null>" : Err.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
