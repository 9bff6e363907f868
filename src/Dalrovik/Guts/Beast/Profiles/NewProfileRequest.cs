// Its field ids are listed with the service in Profiles/ProfileServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// What a new profile is made with: display name and client version; both required.
  /// </summary>
  public class NewProfileRequest : TAbstractBase, TBase
  {
    public NewProfileRequest()
    {
    }

    /// <summary>
    /// Field 1, required on read; Write sends it unconditionally and GetHashCode dereferences it,
    /// so it must be set first.
    /// </summary>
    public string ProfileDisplayName { get; set; }

    /// <summary>
    /// Field 2, a nested struct read and written through its own Read and Write; required on read.
    /// </summary>
    public Version ClientVersion { get; set; }

    /// <summary>
    /// Follows the same loop as the other structs, where a field of the wrong wire type is skipped
    /// and so counts as missing; both required fields are checked only after ReadStructEnd.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_profileDisplayName = false;
      bool isset_clientVersion = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.String) {
              ProfileDisplayName = iprot.ReadString();
              isset_profileDisplayName = true;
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
      // A missing display name is reported before a missing version, so a request lacking both
      // fails on the name.
      if (!isset_profileDisplayName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_clientVersion)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes both fields in id order with no null checks; a null ClientVersion throws at its Write
    /// call after field 1 is already on the stream.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("NewProfileRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "profileDisplayName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProfileDisplayName);
      oprot.WriteFieldEnd();
      field.Name = "clientVersion";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ClientVersion.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as NewProfileRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Both properties go through Object.Equals, so ClientVersion is compared by the Version
      // type's own Equals.
      return System.Object.Equals(ProfileDisplayName, other.ProfileDisplayName) &&
        System.Object.Equals(ClientVersion, other.ClientVersion);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Hashes the name, then folds in the version as (name * 397) ^ version, wrapping on
        // overflow.
        hashcode = (hashcode * 397) ^ ProfileDisplayName.GetHashCode();
        hashcode = (hashcode * 397) ^ ClientVersion.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("NewProfileRequest(");
      __sb.Append(", ProfileDisplayName: ");
      __sb.Append(ProfileDisplayName);
      __sb.Append(", ClientVersion: ");
      // A null version prints as "<null>"; a null name appends nothing.
      __sb.Append(ClientVersion == null ? "<null>" : ClientVersion.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
