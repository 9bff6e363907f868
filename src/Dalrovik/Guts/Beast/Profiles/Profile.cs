/*
 * Describes one profile as a Thrift struct: a ProfileRef key, creation and last-modified
 * Timestamps, a display name, locale data and an optional list of ServiceObjectRef entries. Read
 * builds each nested struct by constructing it and handing the same protocol to its own Read, so a
 * failure inside any of them, such as a Timestamp missing a field, surfaces from this call. Fields
 * 1 to 5 are required on both sides, while the list under ID 6 is written only when non-null and
 * may be absent after Read. Equals, GetHashCode and ToString lean on the nested types' own
 * overrides.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// Profile represents a single profile, a named container for data.
  /// Profiles contain no interesting data themselves. The value of a profile is
  /// the objects associated with it.
  /// 
  /// Profiles are immutable once created.
  /// </summary>
  public class Profile : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public Profile()
    {
    }

    /// <summary>
    /// Sets the five required fields; ObjectReferences stays null, so Write omits field 6 until a
    /// list is assigned.
    /// </summary>
    public Profile(
      ProfileRef _ref,
      Dalrovik.Guts.Beast.Core.Timestamp created,
      Dalrovik.Guts.Beast.Core.Timestamp lastModified,
      string displayName,
      Dalrovik.Guts.Beast.Core.LocaleInfo localeInfo) : this()
    {
      this.Ref = _ref;
      this.Created = created;
      this.LastModified = lastModified;
      this.DisplayName = displayName;
      this.LocaleInfo = localeInfo;
    }

    public ProfileRef Ref { get; set; }

    public Dalrovik.Guts.Beast.Core.Timestamp Created { get; set; }

    public Dalrovik.Guts.Beast.Core.Timestamp LastModified { get; set; }

    public string DisplayName { get; set; }

    public Dalrovik.Guts.Beast.Core.LocaleInfo LocaleInfo { get; set; }

    /// <summary>
    /// Null and empty differ on the wire: null omits field 6, while an empty list writes a
    /// zero-count list that Read turns back into an empty list.
    /// </summary>
    public List<Dalrovik.Guts.Beast.Core.ServiceObjectRef> ObjectReferences { get; set; }

    
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
      // Five flags for five required fields; there is no flag for ObjectReferences, so its absence
      // never makes Read throw.
      bool isset_ref = false;
      bool isset_created = false;
      bool isset_lastModified = false;
      bool isset_displayName = false;
      bool isset_localeInfo = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A fresh instance is created per occurrence, so a repeated field 1 replaces the
              // earlier ProfileRef instead of merging into it.
              Ref = new ProfileRef();
              Ref.Read(iprot);
              isset_ref = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              Created = new Dalrovik.Guts.Beast.Core.Timestamp();
              Created.Read(iprot);
              isset_created = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              LastModified = new Dalrovik.Guts.Beast.Core.Timestamp();
              LastModified.Read(iprot);
              isset_lastModified = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.String) {
              DisplayName = iprot.ReadString();
              isset_displayName = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              LocaleInfo = new Dalrovik.Guts.Beast.Core.LocaleInfo();
              LocaleInfo.Read(iprot);
              isset_localeInfo = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // The list is created before its header is read, so a list field with a count of
                // zero still yields an empty, non-null list.
                ObjectReferences = new List<Dalrovik.Guts.Beast.Core.ServiceObjectRef>();
                Thrift.Protocol.TList _list7 = iprot.ReadListBegin();
                // Each element is read as a full ServiceObjectRef struct, which throws if that
                // element lacks its service name, tag or id.
                for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
                {
                  Dalrovik.Guts.Beast.Core.ServiceObjectRef _elem9;
                  _elem9 = new Dalrovik.Guts.Beast.Core.ServiceObjectRef();
                  _elem9.Read(iprot);
                  ObjectReferences.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after the whole struct, including any object list, has been consumed; the
      // first missing field in ID order raises INVALID_DATA.
      if (!isset_ref)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_created)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_lastModified)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_displayName)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_localeInfo)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Profile");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "ref";
      field.Type = Thrift.Protocol.TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Nested structs are written by calling their own Write directly, so Ref, Created,
      // LastModified and LocaleInfo need to be non-null beforehand.
      Ref.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "created";
      field.Type = Thrift.Protocol.TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Created.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "lastModified";
      field.Type = Thrift.Protocol.TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      LastModified.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "displayName";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayName);
      oprot.WriteFieldEnd();
      field.Name = "localeInfo";
      field.Type = Thrift.Protocol.TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      LocaleInfo.Write(oprot);
      oprot.WriteFieldEnd();
      if (ObjectReferences != null && true) {
        field.Name = "objectReferences";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // Declares Struct elements with the list's current count, matching the per-element
          // ServiceObjectRef.Read loop on the reading side.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ObjectReferences.Count));
          foreach (Dalrovik.Guts.Beast.Core.ServiceObjectRef _iter10 in ObjectReferences)
          {
            _iter10.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Profile;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Nested structs are compared through their Equals overrides, so two Timestamps match field
      // by field; the lists go through TCollections to compare elements rather than list
      // references.
      return System.Object.Equals(Ref, other.Ref)
        && System.Object.Equals(Created, other.Created)
        && System.Object.Equals(LastModified, other.LastModified)
        && System.Object.Equals(DisplayName, other.DisplayName)
        && System.Object.Equals(LocaleInfo, other.LocaleInfo)
        && Thrift.Collections.TCollections.Equals(ObjectReferences, other.ObjectReferences);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each nested hash comes from that type's own GetHashCode, folded in with the 397
        // multiply-and-XOR step in the same order Equals checks them, and TCollections hashes the
        // list.
        hashcode = (hashcode * 397) ^ (Ref.GetHashCode());
        hashcode = (hashcode * 397) ^ (Created.GetHashCode());
        hashcode = (hashcode * 397) ^ (LastModified.GetHashCode());
        hashcode = (hashcode * 397) ^ (DisplayName.GetHashCode());
        hashcode = (hashcode * 397) ^ (LocaleInfo.GetHashCode());
        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(ObjectReferences));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Profile(");
      __sb.Append(", Ref: ");
      // Null nested structs print as "<null>" instead of failing on ToString.
      __sb.Append(this.Ref== null ? "<null>" : Ref.ToString());
      __sb.Append(", Created: ");
      __sb.Append(this.Created== null ? "<null>" : Created.ToString());
      __sb.Append(", LastModified: ");
      __sb.Append(this.LastModified== null ? "<null>" : LastModified.ToString());
      __sb.Append(", DisplayName: ");
      __sb.Append(this.DisplayName);
      __sb.Append(", LocaleInfo: ");
      __sb.Append(this.LocaleInfo== null ? "<null>" : LocaleInfo.ToString());
      // The label is written only when the list exists, mirroring how Write handles field 6.
      if (ObjectReferences != null && true) {
        __sb.Append(", ObjectReferences: ");
        // Appends the list object itself, which prints the list's type name rather than each
        // element.
        __sb.Append(ObjectReferences);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
