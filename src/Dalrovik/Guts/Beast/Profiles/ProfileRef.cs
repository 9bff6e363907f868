/*
 * Wraps a single required string key as a Thrift struct under field ID 1. Read throws INVALID_DATA
 * if the key never arrives with string type, and Write always emits it; equality and hashing
 * depend on the key alone, so refs with the same key are interchangeable as dictionary keys.
 */
using System;
using System.Text;


namespace Dalrovik.Guts.Beast.Profiles
{
  /// <summary>
  /// ProfileRef are lightweight handles to profiles. Use them to refer to a profile when
  /// you need to tag a ProfileObject with a profile or query profiles by key.
  /// </summary>
  public class ProfileRef : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public ProfileRef()
    {
    }

    public ProfileRef(
      string key) : this()
    {
      this.Key = key;
    }

    public string Key { get; set; }
    
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
      bool isset_key = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        // Any field other than ID 1 is skipped, so extra fields from a sender do not break
        // reading.
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.String) {
              Key = iprot.ReadString();
              isset_key = true;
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
      if (!isset_key)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ProfileRef");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "key";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Written without a null check, so Key is expected to be set before Write is called.
      oprot.WriteString(Key);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ProfileRef;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // String equality here is ordinal and case-sensitive, so keys differing only in case are
      // different refs.
      return System.Object.Equals(Key, other.Key);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from zero, 0 * 397 ^ h is just h, so the result equals the key's own string
        // hash.
        hashcode = (hashcode * 397) ^ (Key.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ProfileRef(");
      __sb.Append(", Key: ");
      __sb.Append(Key);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
