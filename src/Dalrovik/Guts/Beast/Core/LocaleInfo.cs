// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// Where the player is: time zone, country and language codes; all optional.
  /// </summary>
  public class LocaleInfo : TAbstractBase, TBase
  {
    public LocaleInfo()
    {
    }

    /// <summary>
    /// Field 1. Like the other two codes, it is optional: null means it was not sent, and Write
    /// skips it.
    /// </summary>
    public string TimeZone { get; set; }

    public string CountryCode { get; set; }

    public string LanguageCode { get; set; }

    /// <summary>
    /// No field is required, so an empty struct reads without error and every property stays null.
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
            // Only a string-typed field 1 is taken. Any other type for id 1 is skipped, and
            // TimeZone is left as it was.
            if (field.Type == TType.String) {
              TimeZone = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // A repeated field 2 overwrites CountryCode, so the last value in the stream wins.
            if (field.Type == TType.String) {
              CountryCode = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              LanguageCode = iprot.ReadString();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids beyond 3 are skipped, so a struct with extra fields still parses.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("LocaleInfo");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for each written field, with its name, type and id set again
      // each time.
      TField field = new TField();
      // Each field is written only when non-null. A LocaleInfo with only LanguageCode set writes
      // field 3 and the stop field.
      if (TimeZone != null) {
        field.Name = "timeZone";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TimeZone);
        oprot.WriteFieldEnd();
      }
      if (CountryCode != null) {
        field.Name = "countryCode";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CountryCode);
        oprot.WriteFieldEnd();
      }
      if (LanguageCode != null) {
        field.Name = "languageCode";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LanguageCode);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as LocaleInfo;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // All three strings must match. Object.Equals makes null equal null and unequal to any
      // string.
      return System.Object.Equals(TimeZone, other.TimeZone) &&
        System.Object.Equals(CountryCode, other.CountryCode) &&
        System.Object.Equals(LanguageCode, other.LanguageCode);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Nulls add 0. Example: if only LanguageCode is set, with hash h, the first two steps
        // leave 0, and the last gives (0*397)^h = h.
        hashcode = (hashcode * 397) ^ (TimeZone == null ? 0 : TimeZone.GetHashCode());
        hashcode = (hashcode * 397) ^ (CountryCode == null ? 0 : CountryCode.GetHashCode());
        hashcode = (hashcode * 397) ^ (LanguageCode == null ? 0 : LanguageCode.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("LocaleInfo(");
      // Null fields are omitted, so a LocaleInfo with only CountryCode "US" prints "LocaleInfo(,
      // CountryCode: US)".
      if (TimeZone != null) {
        __sb.Append(", TimeZone: ");
        __sb.Append(TimeZone);
      }
      if (CountryCode != null) {
        __sb.Append(", CountryCode: ");
        __sb.Append(CountryCode);
      }
      if (LanguageCode != null) {
        __sb.Append(", LanguageCode: ");
        __sb.Append(LanguageCode);
      }
      // Closes the text, even when no field was printed.
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
