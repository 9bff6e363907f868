/*
 * Thrift wire struct with the same layout as the safe-remove struct: an object name (id 1) and a
 * list of key-path strings (id 2), both required. Read walks fields until Stop and skips unknown
 * ids or wrong types. After the struct ends it throws INVALID_DATA if either field was missing.
 * Write emits both fields in id order, and Equals and GetHashCode compare by value.
 */
using System.Text;
using System.Collections.Generic;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class RemoveStateChange : TAbstractBase, TBase {

    public RemoveStateChange() {
    }

    public RemoveStateChange(string objectName, List<string> keyPaths) : this() {
      this.ObjectName = objectName;
      this.KeyPaths = keyPaths;
    }

    public string ObjectName { get; set; }

    public List<string> KeyPaths { get; set; }

    public void Read(TProtocol iprot) {
      bool isset_objectName = false;
      bool isset_keyPaths = false;
      iprot.ReadStructBegin();
      while (true)
      {
        // Reading stops at the Stop field type; field order is free and unknown fields are
        // tolerated.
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
            // Field 2 must arrive as a List; otherwise its value is skipped and the flag stays as
            // it was.
            if (field.Type == TType.List) {
              {
                // A fresh list each time, so a duplicate field 2 keeps only the last list.
                KeyPaths = new List<string>();
                TList _list142 = iprot.ReadListBegin();
                for( int _i143 = 0; _i143 < _list142.Count; ++_i143)
                {
                  string _elem144 = null;
                  _elem144 = iprot.ReadString();
                  KeyPaths.Add(_elem144);
                }
                iprot.ReadListEnd();
              }
              // An empty list still sets the flag, so zero paths pass validation.
              isset_keyPaths = true;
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
      if (!isset_objectName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_keyPaths)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RemoveStateChange");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "objectName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ObjectName);
      oprot.WriteFieldEnd();
      field.Name = "keyPaths";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // KeyPaths must be non-null; its Count becomes the list header length.
        oprot.WriteListBegin(new TList(TType.String, KeyPaths.Count));
        foreach (string _iter145 in KeyPaths)
        {
          oprot.WriteString(_iter145);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RemoveStateChange;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Two instances match when their names are equal and TCollections.Equals holds for the path
      // lists.
      return System.Object.Equals(ObjectName, other.ObjectName)
        && TCollections.Equals(KeyPaths, other.KeyPaths);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Unchecked arithmetic lets hash*397 wrap; a null ObjectName throws.
        hashcode = (hashcode * 397) ^ (ObjectName.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(KeyPaths));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("RemoveStateChange(");
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);        __sb.Append(", KeyPaths: ");
      // Prints the list's type name, since the List is appended as an object.
      __sb.Append(KeyPaths);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
