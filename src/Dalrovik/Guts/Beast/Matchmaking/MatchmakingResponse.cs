// Its field ids are listed with the service in Matchmaking/MatchmakingService.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Matchmaking
{
  /// <summary>
  /// A page of matches and the cursor of the next page; no cursor means this was the last page.
  /// Both optional.
  /// </summary>
  public class MatchmakingResponse : TAbstractBase, TBase
  {
    public MatchmakingResponse()
    {
    }

    /// <summary>
    /// Field 1, optional: after Read it stays null when the reply had no matches field, so callers
    /// must allow null as well as an empty list.
    /// </summary>
    public List<Player> Matches { get; set; }

    /// <summary>
    /// Binary field 2, read under the String wire type; it stays null on a fresh instance when
    /// absent.
    /// </summary>
    public byte[] NextResultsCursor { get; set; }

    /// <summary>
    /// No field is required, so Read keeps no presence flags and never throws INVALID_DATA itself.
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
            if (field.Type == TType.List) {
              // Each element is a new Player filled by its own Read, and there are as many as the
              // list header counts.
              Matches = new List<Player>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                Player _elem1 = new Player();
                _elem1.Read(iprot);
                Matches.Add(_elem1);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              NextResultsCursor = iprot.ReadBinary();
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

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("MatchmakingResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An empty Matches list is still written with a count of 0; only null leaves the field out,
      // so a reader gets an empty list rather than null.
      if (Matches != null) {
        field.Name = "matches";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, Matches.Count));
        foreach (Player _iter1 in Matches) {
          _iter1.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // A null cursor leaves field 2 off the wire, so a reader finds NextResultsCursor null.
      if (NextResultsCursor != null) {
        field.Name = "nextResultsCursor";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(NextResultsCursor);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as MatchmakingResponse;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Both fields compare element by element through TCollections, so separately built lists and
      // cursor arrays with equal contents compare equal.
      return TCollections.Equals(Matches, other.Matches) &&
        TCollections.Equals(NextResultsCursor, other.NextResultsCursor);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Hashing by contents keeps GetHashCode in step with Equals.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Matches);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(NextResultsCursor);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("MatchmakingResponse(");
      if (Matches != null) {
        __sb.Append(", Matches: ");
        __sb.Append(Matches);
      }
      if (NextResultsCursor != null) {
        __sb.Append(", NextResultsCursor: ");
        __sb.Append(NextResultsCursor);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
