// Its field ids are listed with the service in Matchmaking/MatchmakingService.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Matchmaking
{
  /// <summary>
  /// Names a matchmaking player by key (required).
  /// </summary>
  public class PlayerRef : TAbstractBase, TBase
  {
    public PlayerRef()
    {
    }

    /// <summary>
    /// The only field, id 1, required on read; GetHashCode dereferences it, so an unset Key cannot
    /// be hashed.
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// Reads field 1 only when it arrives as a string, skips any other type or id, and throws
    /// INVALID_DATA after the struct ends if no key was read.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_key = false;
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
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_key)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Always writes the key as field 1 followed by the Stop marker; there is no optional field to
    /// leave out.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("PlayerRef");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "key";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Key);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as PlayerRef;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals returns true for two null keys and false when only one is null, so unread
      // refs still compare.
      return System.Object.Equals(Key, other.Key);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // With a start of 0 the product is 0, so the result is simply Key's own hash code.
        hashcode = (hashcode * 397) ^ Key.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("PlayerRef(");
      __sb.Append(", Key: ");
      __sb.Append(Key);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
