// Its field ids are listed with the service in Profiles/ProfileServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// A started profile session and the profile it is for; both required.
  /// </summary>
  public class SessionResponse : TAbstractBase, TBase
  {
    public SessionResponse()
    {
    }

    public Session Session { get; set; }

    public Profile Profile { get; set; }

    public void Read(TProtocol iprot)
    {
      // Each flag is set only when its field arrives as a struct and reads fully. After the loop a
      // missing session or profile throws INVALID_DATA, with session checked first.
      bool isset_session = false;
      bool isset_profile = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              Session = new Session();
              // Session.Read throws if the nested session lacks its token, so a session without a
              // token fails this whole read.
              Session.Read(iprot);
              isset_session = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              Profile = new Profile();
              Profile.Read(iprot);
              isset_profile = true;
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
      if (!isset_session)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_profile)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Both fields are always written, with no null check, so Session and Profile must be set
    /// before calling this.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SessionResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "session";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Session.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "profile";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Profile.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as SessionResponse;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals handles null on either side, then defers to Session.Equals, which compares
      // tokens, and to Profile.Equals.
      return System.Object.Equals(Session, other.Session) &&
        System.Object.Equals(Profile, other.Profile);
    }

    /// <summary>
    /// Combines both hashes as (s*397)^p, where s and p are the Session and Profile hashes;
    /// unchecked lets the multiplication wrap instead of throwing. Both members must be non-null.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Session.GetHashCode();
        hashcode = (hashcode * 397) ^ Profile.GetHashCode();
      }
      return hashcode;
    }

    /// <summary>
    /// Unlike GetHashCode, this prints "&lt;null&gt;" for a missing member, so it also works on a
    /// partly filled instance.
    /// </summary>
    public override string ToString()
    {
      var __sb = new StringBuilder("SessionResponse(");
      __sb.Append(", Session: ");
      __sb.Append(Session == null ? "<null>" : Session.ToString());
      __sb.Append(", Profile: ");
      __sb.Append(Profile == null ? "<null>" : Profile.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
