// Its field ids are listed with the service in Accounts/AccountServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Accounts
{
  /// <summary>
  /// An account ref with the token that proves it (required) and the metadata for a new account
  /// (optional).
  /// </summary>
  public class AccountRefWithValidation : TAbstractBase, TBase
  {
    /// <summary>
    /// Leaves every property null; the two-argument constructor sets the required pair, and
    /// Metadata is set separately when wanted.
    /// </summary>
    public AccountRefWithValidation()
    {
    }

    public AccountRefWithValidation(AccountRef accountRef, string authToken) : this()
    {
      this.AccountRef = accountRef;
      this.AuthToken = authToken;
    }

    public AccountRef AccountRef { get; set; }

    public string AuthToken { get; set; }

    public AccountMetadata Metadata { get; set; }

    /// <summary>
    /// Fields 1 (a nested AccountRef) and 2 (the token string) are required and tracked by flags;
    /// field 3 is optional. Mistyped or unknown fields are skipped and do not satisfy a
    /// requirement.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_accountRef = false;
      bool isset_authToken = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              AccountRef = new AccountRef();
              // The nested Read enforces AccountRef's own required fields, so a ref lacking its
              // service name or id throws from here, before this struct's own checks run.
              AccountRef.Read(iprot);
              isset_accountRef = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              AuthToken = iprot.ReadString();
              isset_authToken = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              Metadata = new AccountMetadata();
              Metadata.Read(iprot);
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
      // Both checks run after the struct is fully consumed; a missing ref or token throws
      // TProtocolException with INVALID_DATA.
      if (!isset_accountRef)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_authToken)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Ref and token are written unconditionally, in id order. Metadata is written only when
    /// non-null, so a reader finds field 3 absent and leaves Metadata null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("AccountRefWithValidation");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "accountRef";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Delegates to the nested ref's Write, which emits its own struct begin, fields and stop
      // inside this field.
      AccountRef.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "authToken";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AuthToken);
      oprot.WriteFieldEnd();
      if (Metadata != null) {
        field.Name = "metadata";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        Metadata.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as AccountRefWithValidation;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(AccountRef, other.AccountRef) &&
        System.Object.Equals(AuthToken, other.AuthToken) &&
        System.Object.Equals(Metadata, other.Metadata);
    }

    /// <summary>
    /// Mixes in the same three properties Equals compares; only the optional Metadata gets a null
    /// guard and contributes 0 when absent. Example: with hashes r and t for the ref and the token
    /// and no metadata, the result is ((r*397)^t)*397.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ AccountRef.GetHashCode();
        hashcode = (hashcode * 397) ^ AuthToken.GetHashCode();
        hashcode = (hashcode * 397) ^ (Metadata == null ? 0 : Metadata.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// The nested ref is printed through its own ToString, or as "&lt;null&gt;" when unset;
    /// metadata is appended only when present.
    /// </summary>
    public override string ToString()
    {
      var __sb = new StringBuilder("AccountRefWithValidation(");
      __sb.Append(", AccountRef: ");
      __sb.Append(AccountRef == null ? "<null>" : AccountRef.ToString());
      __sb.Append(", AuthToken: ");
      __sb.Append(AuthToken);
      if (Metadata != null) {
        __sb.Append(", Metadata: ");
        __sb.Append(Metadata == null ? "<null>" : Metadata.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
