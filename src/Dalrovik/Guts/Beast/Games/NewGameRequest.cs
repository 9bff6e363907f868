// Its field ids are listed with the service in Games/GameService.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// What a new game is made with: the profile to make for it (required) and the names of the
  /// game objects to send back (optional; none means all).
  /// </summary>
  public class NewGameRequest : TAbstractBase, TBase
  {
    public NewGameRequest()
    {
    }

    /// <summary>
    /// Field 1, required: Read throws without it, and Write and GetHashCode use it with no null
    /// check.
    /// </summary>
    public NewProfileRequest ProfileRequest { get; set; }

    /// <summary>
    /// Field 2, optional: null leaves it off the wire, while an empty list is still written with a
    /// count of 0, so the two stay distinct for a reader.
    /// </summary>
    public List<string> IncludeObjects { get; set; }

    public void Read(TProtocol iprot)
    {
      // Only the required field needs a flag. A missing field 2 leaves IncludeObjects as it was,
      // which is null on a fresh instance.
      bool isset_profileRequest = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              ProfileRequest = new NewProfileRequest();
              ProfileRequest.Read(iprot);
              isset_profileRequest = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              // A fresh list for each occurrence means a repeated field 2 replaces the earlier
              // list rather than adding to it.
              IncludeObjects = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header, and each element is read as a string
              // in wire order.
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
      // Checked after ReadStructEnd, so the struct is fully consumed before INVALID_DATA is
      // thrown.
      if (!isset_profileRequest)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("NewGameRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "profileRequest";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      ProfileRequest.Write(oprot);
      oprot.WriteFieldEnd();
      if (IncludeObjects != null) {
        field.Name = "includeObjects";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The header carries the element type and count ahead of the strings, and the reader's
        // loop relies on that count.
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
      var other = that as NewGameRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // TCollections.Equals compares the lists element by element, so two separate lists with the
      // same names in the same order are equal, and two null lists are equal too.
      return System.Object.Equals(ProfileRequest, other.ProfileRequest) &&
        TCollections.Equals(IncludeObjects, other.IncludeObjects);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ProfileRequest.GetHashCode();
        // The list is hashed by its contents to agree with Equals, so equal requests give equal
        // hash codes.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(IncludeObjects);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("NewGameRequest(");
      __sb.Append(", ProfileRequest: ");
      __sb.Append(ProfileRequest == null ? "<null>" : ProfileRequest.ToString());
      if (IncludeObjects != null) {
        __sb.Append(", IncludeObjects: ");
        // The list object itself is appended, so its own ToString decides the text.
        __sb.Append(IncludeObjects);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
