// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// One call inside a DispatchToServices batch: the service it is for, a request id, the
  /// payload format and the payload, a complete Thrift call message. All required.
  /// </summary>
  public class ServiceRequest : TAbstractBase, TBase
  {
    public ServiceRequest()
    {
    }

    /// <summary>
    /// Field 1: the id of the service the payload is for. Required by Read, and always written by
    /// Write.
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// Field 2: the request id. It is required, and Write sends it without a null check.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Sent as i32. Read casts the number to the enum with no range check.
    /// </summary>
    public PayloadFormat PayloadFormat { get; set; }

    /// <summary>
    /// Field 4: a complete Thrift call message. On the wire it uses TType.String, which Thrift also
    /// uses for binary, and it is read with ReadBinary and written with WriteBinary.
    /// </summary>
    public byte[] Payload { get; set; }

    /// <summary>
    /// One isset flag per field. Each is set only when its field arrives with the expected type; a
    /// wrong-typed field is skipped and its flag stays false.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_serviceName = false;
      bool isset_id = false;
      bool isset_payloadFormat = false;
      bool isset_payload = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.String) {
              ServiceName = iprot.ReadString();
              isset_serviceName = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
              isset_id = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              PayloadFormat = (PayloadFormat)iprot.ReadI32();
              isset_payloadFormat = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              // A field 4 of type String is taken as raw bytes here, not decoded as text.
              Payload = iprot.ReadBinary();
              isset_payload = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids outside 1 to 4 are skipped without error.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // All four fields are required. The checks run in field order after the struct is consumed,
      // and any missing field throws the same INVALID_DATA.
      if (!isset_serviceName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_payloadFormat)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_payload)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// There are no null checks: all four fields are always written in id order, so ServiceName, Id
    /// and Payload must be set first.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ServiceRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "serviceName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ServiceName);
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      field.Name = "payloadFormat";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)PayloadFormat);
      oprot.WriteFieldEnd();
      field.Name = "payload";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      // WriteBinary sends the bytes under the String wire type set just above, matching ReadBinary
      // in Read.
      oprot.WriteBinary(Payload);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ServiceRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Payload is compared through TCollections.Equals, so two separate arrays holding the same
      // bytes are equal.
      return System.Object.Equals(ServiceName, other.ServiceName) &&
        System.Object.Equals(Id, other.Id) &&
        System.Object.Equals(PayloadFormat, other.PayloadFormat) &&
        TCollections.Equals(Payload, other.Payload);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // ServiceName and Id are dereferenced directly, so hashing a request with either one null
        // throws NullReferenceException.
        hashcode = (hashcode * 397) ^ ServiceName.GetHashCode();
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        hashcode = (hashcode * 397) ^ PayloadFormat.GetHashCode();
        // The byte array is hashed by its contents through TCollections, which keeps the hash in
        // step with Equals.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Payload);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ServiceRequest(");
      __sb.Append(", ServiceName: ");
      __sb.Append(ServiceName);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", PayloadFormat: ");
      __sb.Append(PayloadFormat);
      __sb.Append(", Payload: ");
      // Append(object) on a byte array prints its type name, System.Byte[], and not the bytes.
      __sb.Append(Payload);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
