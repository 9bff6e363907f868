// Its field ids are listed with the service in Games/GameService.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// Names a game: its key and the profile it belongs to; both required.
  /// </summary>
  public class GameRef : TAbstractBase, TBase
  {
    public GameRef()
    {
    }

    /// <summary>
    /// Together with Profile, this is required on the wire, and Write sends it unconditionally.
    /// </summary>
    public string Key { get; set; }

    public ProfileRef Profile { get; set; }

    /// <summary>
    /// Both fields are required. A Key that arrives with any type other than String, or a Profile
    /// that is not a Struct, is skipped. The missing field is then reported as INVALID_DATA after
    /// the struct end.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_key = false;
      bool isset_profile = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.String) {
              Key = iprot.ReadString();
              isset_key = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              // ProfileRef reads its own fields from the same protocol, so any exception it raises
              // propagates out of this Read.
              Profile = new ProfileRef();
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
      if (!isset_key)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_profile)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Key and Profile must both be non-null, because WriteString and Profile.Write are reached
    /// without any check.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("GameRef");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "key";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Key);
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
      var other = that as GameRef;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Key is compared by string value, and Profile by ProfileRef's own Equals. Two refs match
      // only when both the key and the profile agree.
      return System.Object.Equals(Key, other.Key) &&
        System.Object.Equals(Profile, other.Profile);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Both properties must be non-null here. The result is Key's string hash multiplied by
        // 397, XORed with Profile's hash.
        hashcode = (hashcode * 397) ^ Key.GetHashCode();
        hashcode = (hashcode * 397) ^ Profile.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("GameRef(");
      __sb.Append(", Key: ");
      __sb.Append(Key);
      __sb.Append(", Profile: ");
      __sb.Append(Profile == null ? "<null>" : Profile.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
