// Its field ids are listed with the service in Accounts/AccountServicePublic.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Accounts
{
  /// <summary>
  /// The accounts to log in with (required).
  /// </summary>
  public class LoginRequest : TAbstractBase, TBase
  {
    public LoginRequest()
    {
    }

    /// <summary>
    /// Required field 1. A missing list makes Read throw, and Write reads its Count directly, so
    /// the list must be set before writing.
    /// </summary>
    public List<AccountRefWithValidation> AccountRefs { get; set; }

    public void Read(TProtocol iprot)
    {
      // Becomes true only when field 1 is read as a list. A wrong-typed field 1 is skipped and
      // leaves the flag false.
      bool isset_accountRefs = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.List) {
              // A repeated field 1 replaces the list rather than extending it, because a new list
              // is made each time.
              AccountRefs = new List<AccountRefWithValidation>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                AccountRefWithValidation _elem1 = new AccountRefWithValidation();
                // Each AccountRefWithValidation consumes its own struct, including its stop field,
                // before the loop moves on.
                _elem1.Read(iprot);
                AccountRefs.Add(_elem1);
              }
              iprot.ReadListEnd();
              isset_accountRefs = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids other than 1 are skipped whatever their type, so extra fields don't break
            // parsing.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The missing-field check runs after ReadStructEnd, so the stream is positioned past this
      // struct when the exception is thrown.
      if (!isset_accountRefs)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("LoginRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "accountRefs";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // An empty list is written as a count of 0 with no elements. It still counts as present when
      // read back.
      oprot.WriteListBegin(new TList(TType.Struct, AccountRefs.Count));
      foreach (AccountRefWithValidation _iter1 in AccountRefs) {
        _iter1.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as LoginRequest;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Equality depends only on the list contents, compared element-wise through TCollections.
      return TCollections.Equals(AccountRefs, other.AccountRefs);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // With seed 0 and a single field, the result equals TCollections.GetHashCode(AccountRefs).
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(AccountRefs);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("LoginRequest(");
      __sb.Append(", AccountRefs: ");
      // Prints the List's type name rather than the accounts it holds.
      __sb.Append(AccountRefs);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
