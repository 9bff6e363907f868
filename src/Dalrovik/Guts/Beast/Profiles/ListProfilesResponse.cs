using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;


namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// ListProfilesResponse contains the results of a ListProfiles call.
  /// 
  /// This may contain an optional page cursor to indicate that more records are available, i.e. the ListProfiles
  /// call was limited to return only a certain number of records, and that there are potentially more records
  /// to be fetched. If this cursor is present then it can be sent back in the next call to fetch the next
  /// page of records.
  /// </summary>
  public class ListProfilesResponse : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public ListProfilesResponse()
    {
    }

    public ListProfilesResponse(
      List<Dalrovik.Guts.Beast.Profiles.Profile> profiles) : this()
    {
      this.Profiles = profiles;
    }

    /// <summary>
    /// results of the query
    /// </summary>
    public List<Dalrovik.Guts.Beast.Profiles.Profile> Profiles { get; set; }

    /// <summary>
    /// Optional paging information. Send this back to represent the next page of records
    /// to be fetched in the next ListProfiles call. If not present, there are no
    /// more records to be fetched.
    /// </summary>
    public byte[] NextPageCursor { get; set; }

    
    /// <summary>
    /// Profiles is required and NextPageCursor is optional. Each element goes through Profile.Read,
    /// so one profile missing a required field makes the whole response fail.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_profiles = false;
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
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A zero-count list gives an empty list that counts as present. Only an absent or
                // mistyped field 1 makes Read throw.
                Profiles = new List<Dalrovik.Guts.Beast.Profiles.Profile>();
                Thrift.Protocol.TList _list87 = iprot.ReadListBegin();
                for( int _i88 = 0; _i88 < _list87.Count; ++_i88)
                {
                  Dalrovik.Guts.Beast.Profiles.Profile _elem89;
                  _elem89 = new Dalrovik.Guts.Beast.Profiles.Profile();
                  _elem89.Read(iprot);
                  Profiles.Add(_elem89);
                }
                iprot.ReadListEnd();
              }
              // The flag is set only after the list has been read completely.
              isset_profiles = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.String) {
              // The cursor has no required flag. If it is absent, NextPageCursor keeps its
              // previous value, which is null on a fresh instance and means there are no more
              // pages.
              NextPageCursor = iprot.ReadBinary();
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
      if (!isset_profiles)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Profiles is written unconditionally and must be non-null, along with each Profile's required
    /// fields. The cursor is written only when non-null.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ListProfilesResponse");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "profiles";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Profiles.Count));
        foreach (Dalrovik.Guts.Beast.Profiles.Profile _iter90 in Profiles)
        {
          _iter90.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      if (NextPageCursor != null) {
        field.Name = "nextPageCursor";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(NextPageCursor);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ListProfilesResponse;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // TCollections.Equals compares the profile lists element by element, using Profile.Equals.
      return TCollections.Equals(Profiles, other.Profiles)
        && TCollections.Equals(NextPageCursor, other.NextPageCursor);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Both go through TCollections. A null cursor contributes 0.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Profiles);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(NextPageCursor);
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ListProfilesResponse(");
      __sb.Append(", Profiles: ");
      __sb.Append(Profiles);
      if (NextPageCursor != null) {
        __sb.Append(", NextPageCursor: ");
        __sb.Append(NextPageCursor);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
