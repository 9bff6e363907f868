// Its field ids are listed with the service in Profiles/ProfileServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// A profile session: the token that authorizes calls made for the profile (required).
  /// </summary>
  public class Session : TAbstractBase, TBase
  {
    public Session()
    {
    }

    /// <summary>
    /// Field 1. It is required on read, and Write and GetHashCode both use it without a null check.
    /// </summary>
    public string AuthToken { get; set; }

    public void Read(TProtocol iprot)
    {
      // Set only when field 1 arrives as a string. A field 1 of another type is skipped and still
      // counts as missing, so the check after the loop throws INVALID_DATA.
      bool isset_authToken = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.String) {
              AuthToken = iprot.ReadString();
              isset_authToken = true;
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
      if (!isset_authToken)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Field 1 is always written, with no null check, because the field is required.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Session");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "authToken";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AuthToken);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as Session;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals treats two null tokens as equal and a single null token as unequal.
      return System.Object.Equals(AuthToken, other.AuthToken);
    }

    /// <summary>
    /// The hash depends on AuthToken alone, matching Equals. Starting from 0, the step gives
    /// (0*397)^h, which is just h, the token's own hash. AuthToken.GetHashCode is called directly,
    /// so the token must be set.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ AuthToken.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("Session(");
      __sb.Append(", AuthToken: ");
      __sb.Append(AuthToken);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
