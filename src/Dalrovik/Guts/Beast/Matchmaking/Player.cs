// Its field ids are listed with the service in Matchmaking/MatchmakingService.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Matchmaking
{
  /// <summary>
  /// A matchmaking player: ref, rank and the objects it stands for (a game among them); all
  /// required.
  /// </summary>
  public class Player : TAbstractBase, TBase
  {
    public Player()
    {
    }

    /// <summary>
    /// Field 1 and required on read; Write and GetHashCode dereference it without a null check, so
    /// it must be set before either is called.
    /// </summary>
    public PlayerRef Ref { get; set; }

    public int Rank { get; set; }

    public List<ServiceObjectRef> ObjectReferences { get; set; }

    /// <summary>
    /// Reads fields until the Stop marker, taking each known id only when its wire type matches and
    /// skipping it otherwise, as with unknown ids; then throws INVALID_DATA if any of the three
    /// fields never arrived.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      // These flags record presence, because a Rank of 0 or a default property cannot show whether
      // its field was on the wire.
      bool isset_ref = false;
      bool isset_rank = false;
      bool isset_objectReferences = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              Ref = new PlayerRef();
              Ref.Read(iprot);
              isset_ref = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Rank = iprot.ReadI32();
              isset_rank = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              // A repeated field 3 builds a new list, so the last occurrence wins instead of the
              // lists being merged.
              ObjectReferences = new List<ServiceObjectRef>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                ServiceObjectRef _elem1 = new ServiceObjectRef();
                _elem1.Read(iprot);
                ObjectReferences.Add(_elem1);
              }
              // Presence is set only after ReadListEnd, so a list cut short by a protocol error
              // never counts as read.
              iprot.ReadListEnd();
              isset_objectReferences = true;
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
      // The checks run after ReadStructEnd, so the whole struct is consumed first; properties
      // already read stay set on the instance when the exception is thrown.
      if (!isset_ref)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_rank)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_objectReferences)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes all three fields unconditionally, in id order 1, 2, 3, so Ref and ObjectReferences
    /// must be non-null beforehand.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Player");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "ref";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Ref.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
      field.Name = "objectReferences";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // The list header carries the element type and the count taken from ObjectReferences.Count,
      // and the elements follow in list order.
      oprot.WriteListBegin(new TList(TType.Struct, ObjectReferences.Count));
      foreach (ServiceObjectRef _iter1 in ObjectReferences) {
        _iter1.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as Player;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Ref is compared through its own Equals and Rank by value, while the lists go through
      // TCollections.Equals.
      return System.Object.Equals(Ref, other.Ref) &&
        System.Object.Equals(Rank, other.Rank) &&
        TCollections.Equals(ObjectReferences, other.ObjectReferences);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Each step multiplies by 397 and XORs in the next hash, wrapping on overflow inside
        // unchecked; for Ref hash h and Rank 5 the sum after two steps is (h * 397) ^ 5.
        hashcode = (hashcode * 397) ^ Ref.GetHashCode();
        hashcode = (hashcode * 397) ^ Rank.GetHashCode();
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ObjectReferences);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("Player(");
      __sb.Append(", Ref: ");
      __sb.Append(Ref == null ? "<null>" : Ref.ToString());
      __sb.Append(", Rank: ");
      __sb.Append(Rank);
      __sb.Append(", ObjectReferences: ");
      __sb.Append(ObjectReferences);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
