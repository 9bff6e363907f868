/*
 * Thrift wire struct carrying an object name, a key path and a byte payload as field ids 1 to 3.
 * Read pulls fields until the Stop marker and skips unknown ids or mismatched types. It throws
 * INVALID_DATA if any of the three never arrived. Write emits all three in id order, and equality
 * and hashing are value-based over the same fields.
 */
using System.Text;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class AppendStateChange : TAbstractBase, TBase {

    public AppendStateChange() {
    }

    public AppendStateChange(string objectName, string keyPath, byte[] data) : this() {
      this.ObjectName = objectName;
      this.KeyPath = keyPath;
      this.Data = data;
    }

    public string ObjectName { get; set; }

    public string KeyPath { get; set; }

    public byte[] Data { get; set; }

    public void Read(TProtocol iprot) {
      bool isset_objectName = false;
      bool isset_keyPath = false;
      bool isset_data = false;
      iprot.ReadStructBegin();
      // A repeated field id overwrites the earlier value, and field order on the wire does not
      // matter.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              ObjectName = iprot.ReadString();
              isset_objectName = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              KeyPath = iprot.ReadString();
              isset_keyPath = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Binary travels under the Thrift String wire type, so that is the type checked here.
            if (field.Type == TType.String) {
              Data = iprot.ReadBinary();
              isset_data = true;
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
      // The required-field checks run only after ReadStructEnd, so the whole struct is consumed
      // before a missing field throws.
      if (!isset_objectName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_keyPath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_data)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AppendStateChange");
      oprot.WriteStructBegin(struc);
      // One TField is reused and rewritten for each field before WriteFieldBegin.
      TField field = new TField();
      field.Name = "objectName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ObjectName);
      oprot.WriteFieldEnd();
      field.Name = "keyPath";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(KeyPath);
      oprot.WriteFieldEnd();
      field.Name = "data";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Data);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as AppendStateChange;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Data is compared through TCollections.Equals rather than by array reference.
      return System.Object.Equals(ObjectName, other.ObjectName)
        && System.Object.Equals(KeyPath, other.KeyPath)
        && TCollections.Equals(Data, other.Data);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is ((h1*397 ^ h2)*397) ^ h3, where h1 to h3 are the three
        // field hashes; unchecked lets the multiplication wrap. ObjectName and KeyPath must be
        // non-null or this throws.
        hashcode = (hashcode * 397) ^ (ObjectName.GetHashCode());
        hashcode = (hashcode * 397) ^ (KeyPath.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Data));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("AppendStateChange(");
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);        __sb.Append(", KeyPath: ");
      __sb.Append(KeyPath);        __sb.Append(", Data: ");
      // The array goes through Append(object), so it prints the type name, not the bytes.
      __sb.Append(Data);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
