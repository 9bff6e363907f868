/*
 * Carries one logged-in account entry across a Thrift protocol: an account reference paired with
 * its auth token. Read rebuilds both fields from a stream and rejects a struct that lacks either
 * one. Write emits them as field 1 and field 2, in that order, followed by a stop marker. Equals,
 * GetHashCode and ToString compare and print the same pair. AuthResponse reads and writes a list
 * of these entries.
 */
using System;
using System.Text;
using System.Linq;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Accounts
{
    public class AccountRefLoggedIn : TAbstractBase, TBase
    {
        public AccountRefLoggedIn()
        {
        }

        public AccountRefLoggedIn(AccountRef accountRef, string authToken) : this()
        {
            this.AccountRef = accountRef;
            this.AuthToken = authToken;
        }

        public AccountRef AccountRef { get; set; }

        public string AuthToken { get; set; }

        public void Read (TProtocol iprot)
        {
            // Fields may arrive in any order, so these flags record which required fields were
            // read, and the presence check waits until the stop marker.
            bool isset_accountRef = false;
            bool isset_authToken = false;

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
                    // If the field ID matches but the wire type differs, the field is skipped
                    // rather than read. Its flag then stays false, so the struct is rejected at
                    // the end.
                    case 1:
                      if (field.Type == TType.Struct) {
                        AccountRef = new AccountRef();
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
                    // Unknown field IDs are skipped as a whole, so extra fields from a sender with
                    // a larger schema are tolerated.
                    default: 
                      TProtocolUtil.Skip(iprot, field.Type);
                      break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // If either field is absent after the stop marker, this throws INVALID_DATA. Any field
            // read before the throw stays assigned on this object.
            if (!isset_accountRef)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_authToken)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Both fields are written without checks, so AccountRef must be non-null or its Write call
        /// throws NullReferenceException.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("AccountRefLoggedIn");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "accountRef";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            AccountRef.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "authToken";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(AuthToken);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Equality is by value on both fields, and Object.Equals treats two nulls as equal.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as AccountRefLoggedIn;
            if (other == null)
              return false;
            if (ReferenceEquals(this, other))
              return true;
            return System.Object.Equals(AccountRef, other.AccountRef) && 
                System.Object.Equals(AuthToken, other.AuthToken);
        }

        /// <summary>
        /// The hash starts from 0, so the first step leaves just AccountRef's hash. The next step
        /// multiplies by 397 and XORs in the token's hash: hashes 5 and 7 give (5*397)^7 = 1985^7 =
        /// 1990.
        /// </summary>
        public override int GetHashCode() {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ AccountRef.GetHashCode();
            hashcode = (hashcode * 397) ^ AuthToken.GetHashCode();
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new StringBuilder("AccountRefLoggedIn(");
            __sb.Append(", AccountRef: ");
            __sb.Append(AccountRef == null ? "<null>" : AccountRef.ToString());
            __sb.Append(", AuthToken: ");
            __sb.Append(AuthToken);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
