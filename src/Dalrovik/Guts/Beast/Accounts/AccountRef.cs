// Its field ids are listed with the service in Accounts/AccountServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Accounts
{
  /// <summary>
  /// Names an account: the provider that vouches for it ("d" for a device, see accountsConstants)
  /// and its id at that provider. Both required.
  /// </summary>
  public class AccountRef : TAbstractBase, TBase
  {
    public AccountRef()
    {
    }

    /// <summary>
    /// Sets both required fields at once; the parameterless constructor leaves them null for Read
    /// to fill.
    /// </summary>
    public AccountRef(string serviceName, string id) : this()
    {
      this.ServiceName = serviceName;
      this.Id = id;
    }

    public string ServiceName { get; set; }

    public string Id { get; set; }

    /// <summary>
    /// Tracks whether fields 1 and 2 each arrived with the String type; a field with another type
    /// or another id is skipped and does not count. After the struct ends, a missing one throws
    /// TProtocolException with INVALID_DATA, so a Read that returns normally has received both
    /// fields.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_serviceName = false;
      bool isset_id = false;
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
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Checked only after ReadStructEnd, so the whole struct is consumed first, whatever order
      // the fields came in.
      if (!isset_serviceName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes both fields unconditionally, since both are required: id 1, then id 2, then the stop
    /// marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("AccountRef");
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
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as AccountRef;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(ServiceName, other.ServiceName) &&
        System.Object.Equals(Id, other.Id);
    }

    /// <summary>
    /// Hashes the two required fields directly, in the order Equals compares them. Example: with
    /// hashes a for ServiceName and b for Id, the result is (a*397)^b, wrapping on overflow under
    /// unchecked.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ServiceName.GetHashCode();
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("AccountRef(");
      __sb.Append(", ServiceName: ");
      __sb.Append(ServiceName);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
