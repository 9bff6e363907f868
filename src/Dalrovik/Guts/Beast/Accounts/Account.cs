/*
 * Holds one account record and converts it to and from a Thrift protocol stream. Read walks fields
 * by numeric ID until a Stop marker and skips unknown IDs or fields whose wire type does not
 * match. Afterwards it throws INVALID_DATA if any of fields 1–6 never arrived, while field 7, the
 * object reference list, is optional. Write emits fields 1–6 unconditionally and field 7 only when
 * the list is non-null, then a Stop marker. Equals, GetHashCode and ToString cover all seven
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Accounts {
  public class Account : TAbstractBase, TBase {

    public Account() {
    }

    /// <summary>
    /// Sets the six fields Read requires and leaves ObjectReferences null, so a Write straight
    /// after this constructor omits field 7.
    /// </summary>
    public Account(
      AccountRef _ref, 
      Timestamp created, 
      Timestamp lastModified, 
      string displayName, 
      DeviceInfo deviceInfo, 
      LocaleInfo localeInfo
    )
    : this() {
      this.Ref = _ref;
      this.Created = created;
      this.LastModified = lastModified;
      this.DisplayName = displayName;
      this.DeviceInfo = deviceInfo;
      this.LocaleInfo = localeInfo;
    }

    public AccountRef Ref { get; set; }

    public Timestamp Created { get; set; }

    public Timestamp LastModified { get; set; }

    public string DisplayName { get; set; }

    public DeviceInfo DeviceInfo { get; set; }

    public LocaleInfo LocaleInfo { get; set; }

    /// <summary> 
    /// <para>Refers to additional objects which make up the Account. This also includes system objects (i.e. Player_Profile, Save_Data).</para>
    ///  </summary>
    public List<ServiceObjectRef> ObjectReferences { get; set; }


    public void Read(TProtocol iprot) {
      // These flags are local to each Read call and record which required fields were seen in this
      // stream, not which properties happen to be non-null.
      bool isset_ref = false;
      bool isset_created = false;
      bool isset_lastModified = false;
      bool isset_displayName = false;
      bool isset_deviceInfo = false;
      bool isset_localeInfo = false;

      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker written by Write's WriteFieldStop ends the loop, so fields may arrive in
        // any order before it.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A field 1 with the wrong wire type is skipped rather than rejected, which leaves
            // isset_ref false so the check after the loop throws.
            if (field.Type == TType.Struct) {
              Ref = new AccountRef();
              Ref.Read(iprot);
              isset_ref = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              Created = new Timestamp();
              Created.Read(iprot);
              isset_created = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              LastModified = new Timestamp();
              LastModified.Read(iprot);
              isset_lastModified = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              DisplayName = iprot.ReadString();
              isset_displayName = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              DeviceInfo = new DeviceInfo();
              DeviceInfo.Read(iprot);
              isset_deviceInfo = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              LocaleInfo = new LocaleInfo();
              LocaleInfo.Read(iprot);
              isset_localeInfo = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, and the element count comes from the list
                // header. If field 7 is absent, a list from an earlier Read on the same instance
                // is kept.
                ObjectReferences = new List<ServiceObjectRef>();
                TList _list9 = iprot.ReadListBegin();
                for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  ServiceObjectRef _elem11 = new ServiceObjectRef();
                  _elem11.Read(iprot);
                  ObjectReferences.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped, so a stream carrying extra fields still reads as long
          // as fields 1–6 are present.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Required checks run only after the whole struct is consumed. On failure, properties
      // already read stay assigned on this instance.
      if (!isset_ref)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_created)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_lastModified)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_displayName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_deviceInfo)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_localeInfo)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Fields 1–6 are written without null checks, so Ref, Created, LastModified, DeviceInfo and
    /// LocaleInfo must be non-null, or a NullReferenceException is raised partway through the
    /// output.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Account");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field; Name, Type and ID are all overwritten before each
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "ref";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Ref.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "created";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Created.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "lastModified";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      LastModified.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "displayName";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayName);
      oprot.WriteFieldEnd();
      field.Name = "deviceInfo";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      DeviceInfo.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "localeInfo";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      LocaleInfo.Write(oprot);
      oprot.WriteFieldEnd();
      // A null list is left out entirely, while an empty list is written as a zero-count list, and
      // Read turns that back into an empty, non-null list.
      if (ObjectReferences != null) {
        field.Name = "objectReferences";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ObjectReferences.Count));
            foreach (ServiceObjectRef _iter12 in ObjectReferences)
            {
              _iter12.Write(oprot);
            }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what Read's loop waits for. Without it, a reader would keep consuming
      // bytes from whatever follows.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Account;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      // Object.Equals lets two null properties compare equal, and the list is compared through
      // TCollections.Equals rather than by reference.
      return System.Object.Equals(Ref, other.Ref)
        && System.Object.Equals(Created, other.Created)
        && System.Object.Equals(LastModified, other.LastModified)
        && System.Object.Equals(DisplayName, other.DisplayName)
        && System.Object.Equals(DeviceInfo, other.DeviceInfo)
        && System.Object.Equals(LocaleInfo, other.LocaleInfo)
        && TCollections.Equals(ObjectReferences, other.ObjectReferences);
    }

    public override int GetHashCode() {
      unchecked {
        int hashcode = 0;
        // Each step multiplies the running value by 397 and XORs in the next hash. For example,
        // hashes 1 and 2 give 0*397^1 = 1, then 1*397^2 = 399. Calling GetHashCode directly means
        // a null Ref, Created, LastModified, DisplayName, DeviceInfo or LocaleInfo raises
        // NullReferenceException.
        hashcode = hashcode * 397 ^ Ref.GetHashCode();
        hashcode = hashcode * 397 ^ Created.GetHashCode();
        hashcode = hashcode * 397 ^ LastModified.GetHashCode();
        hashcode = hashcode * 397 ^ DisplayName.GetHashCode();
        hashcode = hashcode * 397 ^ DeviceInfo.GetHashCode();
        hashcode = hashcode * 397 ^ LocaleInfo.GetHashCode();
        hashcode = hashcode * 397 ^ TCollections.GetHashCode(ObjectReferences);
        return hashcode;
      }
    }

    public override string ToString() {
      // Output begins "Account(, Ref: …". Null nested structs print as "<null>", DisplayName is
      // appended as is, and the ObjectReferences segment appears only when the list is non-null.
      var __sb = new StringBuilder("Account(");
      __sb.Append(", Ref: ");
      __sb.Append( Ref== null ? "<null>" : Ref.ToString());
      __sb.Append(", Created: ");
      __sb.Append( Created== null ? "<null>" : Created.ToString());
      __sb.Append(", LastModified: ");
      __sb.Append( LastModified== null ? "<null>" : LastModified.ToString());
      __sb.Append(", DisplayName: ");
      __sb.Append(DisplayName);
      __sb.Append(", DeviceInfo: ");
      __sb.Append( DeviceInfo== null ? "<null>" : DeviceInfo.ToString());
      __sb.Append(", LocaleInfo: ");
      __sb.Append( LocaleInfo== null ? "<null>" : LocaleInfo.ToString());
      if (ObjectReferences != null) {
      __sb.Append(", ObjectReferences: ");
      __sb.Append(ObjectReferences);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
