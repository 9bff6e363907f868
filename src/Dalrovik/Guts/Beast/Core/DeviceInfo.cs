// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The device an account was made on: name, advertising id and OS; all optional.
  /// </summary>
  public class DeviceInfo : TAbstractBase, TBase
  {
    public DeviceInfo()
    {
    }

    /// <summary>
    /// All three strings are optional. Null means absent: Write leaves a null property out, and
    /// Read leaves a property null when its field is missing.
    /// </summary>
    public string Name { get; set; }

    public string Idfa { get; set; }

    public string Os { get; set; }

    /// <summary>
    /// There are no isset flags. A stream holding only the stop field yields a DeviceInfo with all
    /// three properties null, and no exception.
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
            // A field 1 of the wrong type is skipped rather than rejected, and Name keeps whatever
            // value it had.
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Idfa = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Os = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Unknown ids are skipped, so extra fields from the sender are ignored.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("DeviceInfo");
      oprot.WriteStructBegin(struc);
      // One TField object is reused. Each block below overwrites its name, type and id before
      // WriteFieldBegin.
      TField field = new TField();
      // The null checks make every field optional on the wire, so a new DeviceInfo writes only the
      // stop field.
      if (Name != null) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Idfa != null) {
        field.Name = "idfa";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Idfa);
        oprot.WriteFieldEnd();
      }
      if (Os != null) {
        field.Name = "os";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Os);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as DeviceInfo;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals treats two nulls as equal and a null against a string as unequal, so unset
      // fields compare cleanly.
      return System.Object.Equals(Name, other.Name) &&
        System.Object.Equals(Idfa, other.Idfa) &&
        System.Object.Equals(Os, other.Os);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Each step multiplies by 397 and XORs in the next hash, with null counting as 0. For
        // string hashes a, b and c the result is ((a*397)^b)*397^c, and unchecked lets the
        // products wrap on overflow.
        hashcode = (hashcode * 397) ^ (Name == null ? 0 : Name.GetHashCode());
        hashcode = (hashcode * 397) ^ (Idfa == null ? 0 : Idfa.GetHashCode());
        hashcode = (hashcode * 397) ^ (Os == null ? 0 : Os.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("DeviceInfo(");
      // Null properties are left out of the text, so a new DeviceInfo prints as "DeviceInfo()".
      if (Name != null) {
        __sb.Append(", Name: ");
        __sb.Append(Name);
      }
      if (Idfa != null) {
        __sb.Append(", Idfa: ");
        __sb.Append(Idfa);
      }
      if (Os != null) {
        __sb.Append(", Os: ");
        __sb.Append(Os);
      }
      // The closing parenthesis is appended whichever fields were present.
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
