// Its field ids are listed with the service in Profiles/ProfileServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// One page of a profile scan: at most limit profiles (required), only those holding a ref
  /// of the given service and tag (optional), from the cursor of the previous page
  /// (optional; none for the first page).
  /// </summary>
  public class ListProfilesRequest : TAbstractBase, TBase
  {
    public ListProfilesRequest()
    {
    }

    /// <summary>
    /// Sets only the required limit; the filter and the cursor stay null, which is the first-page
    /// request.
    /// </summary>
    public ListProfilesRequest(int limit) : this()
    {
      this.Limit = limit;
    }

    public int Limit { get; set; }

    /// <summary>
    /// Optional field 2; null means no filter, and Write then leaves the field out.
    /// </summary>
    public ServiceObjectRef RequireRefOfType { get; set; }

    /// <summary>
    /// Optional field 3 holding raw bytes; null means the scan starts at the beginning, and Write
    /// leaves the field out.
    /// </summary>
    public byte[] PageCursor { get; set; }

    /// <summary>
    /// Only limit is tracked as required; an absent optional field is left as it was, since Read
    /// never clears properties, so a reused instance can keep an earlier filter or cursor.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_limit = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.I32) {
              Limit = iprot.ReadI32();
              isset_limit = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              RequireRefOfType = new ServiceObjectRef();
              RequireRefOfType.Read(iprot);
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Binary values travel under the string wire type, which is why a byte[] field is
            // matched against TType.String and read with ReadBinary.
            if (field.Type == TType.String) {
              PageCursor = iprot.ReadBinary();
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
      if (!isset_limit)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ListProfilesRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "limit";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Limit);
      oprot.WriteFieldEnd();
      // Optional fields are written only when non-null, so the receiver sees no field 2 or 3 at
      // all rather than an empty one.
      if (RequireRefOfType != null) {
        field.Name = "requireRefOfType";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        RequireRefOfType.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PageCursor != null) {
        field.Name = "pageCursor";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(PageCursor);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ListProfilesRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // PageCursor goes through TCollections.Equals instead of reference equality; two null
      // cursors compare equal, as do two null filters through Object.Equals.
      return System.Object.Equals(Limit, other.Limit) &&
        System.Object.Equals(RequireRefOfType, other.RequireRefOfType) &&
        TCollections.Equals(PageCursor, other.PageCursor);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Limit.GetHashCode();
        // A missing filter contributes 0, so the step reduces to the running value times 397.
        hashcode = (hashcode * 397) ^ (RequireRefOfType == null ? 0 : RequireRefOfType.GetHashCode());
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PageCursor);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ListProfilesRequest(");
      __sb.Append(", Limit: ");
      __sb.Append(Limit);
      if (RequireRefOfType != null) {
        __sb.Append(", RequireRefOfType: ");
        __sb.Append(RequireRefOfType == null ? "<null>" : RequireRefOfType.ToString());
      }
      if (PageCursor != null) {
        __sb.Append(", PageCursor: ");
        __sb.Append(PageCursor);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
