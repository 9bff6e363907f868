/*
 * Carries the list of logged-in account entries returned by a login, across a Thrift protocol.
 * Read requires the list field and rebuilds each element through AccountRefLoggedIn.Read. Write
 * emits a header with the count, then calls each element's own Write. Equals and GetHashCode work
 * on the list contents through TCollections. GameServiceAdapter keeps the AccountRefs list from
 * this response as its logged-in references.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Accounts
{
    public class AuthResponse : TAbstractBase, TBase
    {
        public AuthResponse()
        {
        }

        /// <summary>
        /// Stores the caller's list object itself, so later changes to that list are visible here.
        /// </summary>
        public AuthResponse(List<AccountRefLoggedIn> accountRefs)
            : this()
        {
            this.AccountRefs = accountRefs;
        }

        public List<AccountRefLoggedIn> AccountRefs { get; set; }

        public void Read (TProtocol iprot)
        {
            bool isset_accountRefs = false;

            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                      // A new list replaces any earlier one before elements are read, so if field
                      // 1 repeats, only the last list is kept.
                      if (field.Type == TType.List) {
                        {
                          AccountRefs = new List<AccountRefLoggedIn>();
                          // The header gives the element count, and the loop reads exactly that
                          // many structs. An empty list therefore yields an empty, non-null
                          // AccountRefs.
                          TList _list52 = iprot.ReadListBegin();
                          for( int _i53 = 0; _i53 < _list52.Count; ++_i53)
                          {
                            AccountRefLoggedIn _elem54 = new AccountRefLoggedIn();
                            _elem54 = new AccountRefLoggedIn();
                            _elem54.Read(iprot);
                            AccountRefs.Add(_elem54);
                          }
                          iprot.ReadListEnd();
                        }
                        // The field counts as present as soon as its list is fully read, even when
                        // that list is empty.
                        isset_accountRefs = true;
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
            // Throws INVALID_DATA when there is no list field, or when field 1 carried another
            // type.
            if (!isset_accountRefs)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("AuthResponse");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "accountRefs";
            field.Type = TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
              // The header declares struct elements and the current Count, so AccountRefs must be
              // non-null. Each element also needs a non-null AccountRef for its own Write.
              oprot.WriteListBegin(new TList(TType.Struct, AccountRefs.Count));
              foreach (AccountRefLoggedIn _iter55 in AccountRefs)
              {
                  _iter55.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as AuthResponse;
            if (other == null)
              return false;
            if (ReferenceEquals(this, other))
              return true;
            // Compares list contents rather than list identity, so two responses built from
            // separate but equal lists are equal.
            return TCollections.Equals(AccountRefs, other.AccountRefs);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            // With a single field the result is just the list's hash, because 0*397 XOR h is h.
            hashcode = (hashcode * 397) ^ TCollections.GetHashCode(AccountRefs);
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new StringBuilder("AuthResponse(");
            __sb.Append(", AccountRefs: ");
            __sb.Append(AccountRefs);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
