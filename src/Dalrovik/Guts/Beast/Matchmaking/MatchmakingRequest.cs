// Its field ids are listed with the service in Matchmaking/MatchmakingService.cs.
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Matchmaking
{
  /// <summary>
  /// One page of matches: players ranked rankStart to rankEnd, at most limit of them (all
  /// required), from the cursor of the previous page (optional; none for the first).
  /// </summary>
  public class MatchmakingRequest : TAbstractBase, TBase
  {
    public MatchmakingRequest()
    {
    }

    /// <summary>
    /// Field 1, required; it is written as a 32-bit integer on every Write.
    /// </summary>
    public int RankStart { get; set; }

    public int RankEnd { get; set; }

    public int Limit { get; set; }

    /// <summary>
    /// Binary field 4. It travels under the String wire type, which Read checks for before calling
    /// ReadBinary.
    /// </summary>
    public byte[] ResultsCursor { get; set; }

    public void Read(TProtocol iprot)
    {
      // Ints default to 0, so the value alone cannot tell a sent 0 from an absent field. These
      // three flags make that distinction; ResultsCursor is optional and needs none.
      bool isset_rankStart = false;
      bool isset_rankEnd = false;
      bool isset_limit = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            // A field 1 of any type other than I32 is skipped, which leaves its flag false and
            // makes Read throw below.
            if (field.Type == TType.I32) {
              RankStart = iprot.ReadI32();
              isset_rankStart = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RankEnd = iprot.ReadI32();
              isset_rankEnd = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Limit = iprot.ReadI32();
              isset_limit = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              // ReadBinary gives the raw bytes. An absent field 4 leaves ResultsCursor unchanged,
              // which is null on a fresh instance.
              ResultsCursor = iprot.ReadBinary();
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
      // Each required int is checked in id order after ReadStructEnd. A struct carrying only
      // rankStart and limit fails at the rankEnd check.
      if (!isset_rankStart)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_rankEnd)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_limit)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("MatchmakingRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "rankStart";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The three ints are always written, even when 0, because an int property cannot be unset;
      // only the cursor is skipped when null.
      oprot.WriteI32(RankStart);
      oprot.WriteFieldEnd();
      field.Name = "rankEnd";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RankEnd);
      oprot.WriteFieldEnd();
      field.Name = "limit";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Limit);
      oprot.WriteFieldEnd();
      if (ResultsCursor != null) {
        field.Name = "resultsCursor";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(ResultsCursor);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as MatchmakingRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The ints compare by value. The cursor compares byte by byte through TCollections.Equals,
      // so two arrays with the same bytes count as equal.
      return System.Object.Equals(RankStart, other.RankStart) &&
        System.Object.Equals(RankEnd, other.RankEnd) &&
        System.Object.Equals(Limit, other.Limit) &&
        TCollections.Equals(ResultsCursor, other.ResultsCursor);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // An int's hash is its value. For RankStart 1, RankEnd 10 and Limit 5 the steps give 1,
        // then 397 ^ 10 = 391, then 391 * 397 ^ 5 = 155227 ^ 5 = 155230, before the cursor's hash
        // is folded in the same way.
        hashcode = (hashcode * 397) ^ RankStart.GetHashCode();
        hashcode = (hashcode * 397) ^ RankEnd.GetHashCode();
        hashcode = (hashcode * 397) ^ Limit.GetHashCode();
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ResultsCursor);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("MatchmakingRequest(");
      __sb.Append(", RankStart: ");
      __sb.Append(RankStart);
      __sb.Append(", RankEnd: ");
      __sb.Append(RankEnd);
      __sb.Append(", Limit: ");
      __sb.Append(Limit);
      if (ResultsCursor != null) {
        __sb.Append(", ResultsCursor: ");
        // The byte array object is appended as is, so its own ToString decides the text.
        __sb.Append(ResultsCursor);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
