using System;
using System.Text;


namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The ServiceObjectRef struct acts as a named pointer to a service-specific object.
  /// service_name and tag together identify the service that should understand the id and behavior of 
  /// object.
  /// </summary>
  public class ServiceObjectRef : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public ServiceObjectRef()
    {
    }

    /// <summary>
    /// Sets the three fields that Read requires. Payload stays null, so Write omits field 4 for an
    /// instance built this way.
    /// </summary>
    public ServiceObjectRef(
      string serviceName,
      string tag,
      string id) : this()
    {
      this.ServiceName = serviceName;
      this.Tag = tag;
      this.Id = id;
    }

    /// <summary>
    /// service_name is a cannonical identifier for a service.
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// tag is a phantom type that can be applied to profiles to disambiguate different data of
    /// the same type.
    /// 
    /// The tag can be thought of as a 'type ascription', allowing for many
    /// different 'types' that are actually all just the same bag of bytes.
    /// </summary>
    public string Tag { get; set; }

    /// <summary>
    /// id is an encoded service-specific token
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Optional payload, some services will use this to return an object in the same call
    /// </summary>
    public byte[] Payload { get; set; }

    
    /// <summary>
    /// Fields 1 to 3 are required and field 4 is optional. Fields may arrive in any order, and
    /// unknown ids are skipped.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_serviceName = false;
      bool isset_tag = false;
      bool isset_id = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.String) {
              ServiceName = iprot.ReadString();
              isset_serviceName = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.String) {
              Tag = iprot.ReadString();
              isset_tag = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.String) {
              Id = iprot.ReadString();
              isset_id = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Payload has no required flag. It uses the String wire type and is read as raw bytes.
          // If it is absent, the property keeps its previous value.
          case 4:
            if (field.Type == Thrift.Protocol.TType.String) {
              Payload = iprot.ReadBinary();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after ReadStructEnd, so the struct has been fully consumed even when Read
      // throws.
      if (!isset_serviceName)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_tag)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// ServiceName, Tag and Id are written unconditionally and must be non-null.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceObjectRef");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "serviceName";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ServiceName);
      oprot.WriteFieldEnd();
      field.Name = "tag";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Tag);
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      // Only a null Payload is omitted. An empty array is still written as a zero-length binary
      // field.
      if (Payload != null) {
        field.Name = "payload";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Payload);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ServiceObjectRef;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(ServiceName, other.ServiceName)
        && System.Object.Equals(Tag, other.Tag)
        && System.Object.Equals(Id, other.Id)
        && Thrift.Collections.TCollections.Equals(Payload, other.Payload);
    }

    /// <summary>
    /// Requires ServiceName, Tag and Id to be non-null. A null Payload contributes 0.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (ServiceName.GetHashCode());
        hashcode = (hashcode * 397) ^ (Tag.GetHashCode());
        hashcode = (hashcode * 397) ^ (Id.GetHashCode());
        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(Payload));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ServiceObjectRef(");
      __sb.Append(", ServiceName: ");
      __sb.Append(ServiceName);
      __sb.Append(", Tag: ");
      __sb.Append(Tag);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      // A null Payload is left out of the text entirely, matching Write.
      if (Payload != null) {
        __sb.Append(", Payload: ");
        __sb.Append(Payload);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
