// Its field ids are listed with the service in Accounts/AccountServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Accounts
{
  /// <summary>
  /// What a new account is made with: display name, device and locale; all optional.
  /// </summary>
  public class AccountMetadata : TAbstractBase, TBase
  {
    public AccountMetadata()
    {
    }

    public string DisplayName { get; set; }

    public DeviceInfo DeviceInfo { get; set; }

    public LocaleInfo LocaleInfo { get; set; }

    /// <summary>
    /// Reads fields in whatever order they arrive until the Stop marker, matching each by id (1
    /// display name, 2 device, 3 locale) and by type. A known id with the wrong type, or an unknown
    /// id, is skipped, so the stream stays aligned for the next field. No field is required, so an
    /// empty struct reads without error and leaves every property null.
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
              DisplayName = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              // A fresh DeviceInfo is made for each occurrence, so a repeated field 2 replaces the
              // earlier value rather than merging into it.
              DeviceInfo = new DeviceInfo();
              DeviceInfo.Read(iprot);
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              LocaleInfo = new LocaleInfo();
              LocaleInfo.Read(iprot);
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
    /// Writes only non-null properties, in id order, reusing one TField for every header; a
    /// default-constructed instance writes just the struct begin, the stop marker and the struct
    /// end.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("AccountMetadata");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (DisplayName != null) {
        field.Name = "displayName";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DisplayName);
        oprot.WriteFieldEnd();
      }
      if (DeviceInfo != null) {
        field.Name = "deviceInfo";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        DeviceInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (LocaleInfo != null) {
        field.Name = "localeInfo";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        LocaleInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as AccountMetadata;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(DisplayName, other.DisplayName) &&
        System.Object.Equals(DeviceInfo, other.DeviceInfo) &&
        System.Object.Equals(LocaleInfo, other.LocaleInfo);
    }

    /// <summary>
    /// Combines the same three properties Equals compares, so equal instances hash alike, and
    /// unchecked lets the multiply wrap. Example: with only DisplayName set to a string hashing to
    /// h, the steps give h, then h*397, then h*397*397; with none set the result stays 0.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (DisplayName == null ? 0 : DisplayName.GetHashCode());
        hashcode = (hashcode * 397) ^ (DeviceInfo == null ? 0 : DeviceInfo.GetHashCode());
        hashcode = (hashcode * 397) ^ (LocaleInfo == null ? 0 : LocaleInfo.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Only non-null properties are appended, each preceded by a comma separator.
    /// </summary>
    public override string ToString()
    {
      var __sb = new StringBuilder("AccountMetadata(");
      if (DisplayName != null) {
        __sb.Append(", DisplayName: ");
        __sb.Append(DisplayName);
      }
      if (DeviceInfo != null) {
        __sb.Append(", DeviceInfo: ");
        __sb.Append(DeviceInfo == null ? "<null>" : DeviceInfo.ToString());
      }
      if (LocaleInfo != null) {
        __sb.Append(", LocaleInfo: ");
        __sb.Append(LocaleInfo == null ? "<null>" : LocaleInfo.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
