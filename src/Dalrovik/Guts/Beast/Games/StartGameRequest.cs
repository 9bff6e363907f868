// Its field ids are listed with the service in Games/GameService.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// Which game to start (required), with which client version (required), and the names of
  /// the game objects to send back (optional).
  /// </summary>
  public class StartGameRequest : TAbstractBase, TBase
  {
    public StartGameRequest()
    {
    }

    /// <summary>
    /// Field 1, required: Read throws if it is absent, and Write and GetHashCode call into it with
    /// no null check.
    /// </summary>
    public GameRef Ref { get; set; }

    /// <summary>
    /// Field 2, required under the same rules as Ref.
    /// </summary>
    public Version ClientVersion { get; set; }

    /// <summary>
    /// Field 3, optional: left off the wire when null, but written with a count of 0 when empty.
    /// </summary>
    public List<string> IncludeObjects { get; set; }

    public void Read(TProtocol iprot)
    {
      // There is one flag for each required field; IncludeObjects needs none because its absence
      // is allowed.
      bool isset_ref = false;
      bool isset_clientVersion = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              // Each occurrence of field 1 builds a new GameRef, so a repeated field keeps the
              // last value.
              Ref = new GameRef();
              Ref.Read(iprot);
              isset_ref = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              ClientVersion = new Version();
              ClientVersion.Read(iprot);
              isset_clientVersion = true;
            } else {
              // A field 2 with a non-struct wire type is skipped and counts as missing, so Read
              // throws below.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              // A new list is made for each occurrence, so a repeated field 3 replaces rather than
              // extends the earlier list.
              IncludeObjects = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                string _elem1;
                _elem1 = iprot.ReadString();
                IncludeObjects.Add(_elem1);
              }
              iprot.ReadListEnd();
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
      // Both checks run after ReadStructEnd, so the struct is fully consumed even when one of them
      // throws. A struct lacking both fields fails at the Ref check.
      if (!isset_ref)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_clientVersion)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("StartGameRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "ref";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Fields go out in id order 1, 2, 3, with the optional list last and only when non-null.
      Ref.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "clientVersion";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ClientVersion.Write(oprot);
      oprot.WriteFieldEnd();
      if (IncludeObjects != null) {
        field.Name = "includeObjects";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.String, IncludeObjects.Count));
        foreach (string _iter1 in IncludeObjects) {
          oprot.WriteString(_iter1);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as StartGameRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The structs compare with their own Equals, and null equals null. The list compares element
      // by element.
      return System.Object.Equals(Ref, other.Ref) &&
        System.Object.Equals(ClientVersion, other.ClientVersion) &&
        TCollections.Equals(IncludeObjects, other.IncludeObjects);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is ((h1 * 397) ^ h2) * 397 ^ h3. For hashes 1, 2 and 3 that
        // is 399 * 397 ^ 3 = 158403 ^ 3 = 158400.
        hashcode = (hashcode * 397) ^ Ref.GetHashCode();
        hashcode = (hashcode * 397) ^ ClientVersion.GetHashCode();
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(IncludeObjects);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("StartGameRequest(");
      __sb.Append(", Ref: ");
      // Null required fields print as "<null>" rather than throwing, so ToString works on a
      // half-filled request.
      __sb.Append(Ref == null ? "<null>" : Ref.ToString());
      __sb.Append(", ClientVersion: ");
      __sb.Append(ClientVersion == null ? "<null>" : ClientVersion.ToString());
      if (IncludeObjects != null) {
        __sb.Append(", IncludeObjects: ");
        __sb.Append(IncludeObjects);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
