/*
 * Thrift wire struct pairing one key path (id 1) with a byte payload (id 2). It is an element of
 * the changes list in the multi-set struct, whose Read and Write call these methods for each
 * element. Read throws INVALID_DATA if either field is missing after the struct ends. Write emits
 * both fields in id order.
 */
using System.Text;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class SetMultiArg : TAbstractBase, TBase {

    public SetMultiArg() {
    }

    public SetMultiArg(string keyPath, byte[] data) : this() {
      this.KeyPath = keyPath;
      this.Data = data;
    }

    public string KeyPath { get; set; }

    public byte[] Data { get; set; }

    public void Read(TProtocol iprot) {
      bool isset_keyPath = false;
      bool isset_data = false;
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          // Id 1 here is the key path, since this struct carries no object name.
          case 1:
            if (field.Type == TType.String) {
              KeyPath = iprot.ReadString();
              isset_keyPath = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // The payload is read as binary under the String wire type.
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
      // Validation runs after ReadStructEnd; when this element sits inside a list, the throw also
      // aborts the outer read.
      if (!isset_keyPath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_data)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SetMultiArg");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "keyPath";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(KeyPath);
      oprot.WriteFieldEnd();
      field.Name = "data";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Data);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SetMultiArg;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Payload compared via TCollections.Equals rather than by array reference.
      return System.Object.Equals(KeyPath, other.KeyPath)
        && TCollections.Equals(Data, other.Data);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is (hash(KeyPath)*397) ^ the TCollections hash of Data;
        // KeyPath must be non-null.
        hashcode = (hashcode * 397) ^ (KeyPath.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Data));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("SetMultiArg(");
      __sb.Append(", KeyPath: ");
      __sb.Append(KeyPath);        __sb.Append(", Data: ");
      // Shows the array's type name rather than the bytes, because the array goes through
      // Append(object).
      __sb.Append(Data);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
