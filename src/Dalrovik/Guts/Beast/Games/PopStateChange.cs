/*
 * Thrift wire struct naming an object and one key path. Both the pop-back and pop-front state
 * changes use it, and the wrapping class decides which end is popped. Read collects fields until
 * Stop and skips unknown ids and wrong types. It throws INVALID_DATA unless both fields were seen.
 * Write emits objectName as id 1 and keyPath as id 2.
 */
using System.Text;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class PopStateChange : TAbstractBase, TBase {

    public PopStateChange() {
    }

    public PopStateChange(string objectName, string keyPath) : this() {
      this.ObjectName = objectName;
      this.KeyPath = keyPath;
    }

    public string ObjectName { get; set; }

    public string KeyPath { get; set; }

    public void Read(TProtocol iprot) {
      bool isset_objectName = false;
      bool isset_keyPath = false;
      iprot.ReadStructBegin();
      while (true)
      {
        // Each pass consumes one field header; a Stop header ends the struct.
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
          // A duplicate id 2 replaces the earlier KeyPath.
          case 2:
            if (field.Type == TType.String) {
              KeyPath = iprot.ReadString();
              isset_keyPath = true;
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
      // Both flags are checked only after ReadStructEnd, so the struct is fully consumed before a
      // missing field throws.
      if (!isset_objectName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_keyPath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PopStateChange");
      oprot.WriteStructBegin(struc);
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
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PopStateChange;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Value equality on both strings; System.Object.Equals treats two nulls as equal.
      return System.Object.Equals(ObjectName, other.ObjectName)
        && System.Object.Equals(KeyPath, other.KeyPath);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is (hash(ObjectName)*397) ^ hash(KeyPath), wrapping on
        // overflow; a null name or path throws here.
        hashcode = (hashcode * 397) ^ (ObjectName.GetHashCode());
        hashcode = (hashcode * 397) ^ (KeyPath.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("PopStateChange(");
      // Output has the form PopStateChange(, ObjectName: x, KeyPath: y).
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);        __sb.Append(", KeyPath: ");
      __sb.Append(KeyPath);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
