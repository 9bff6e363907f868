/*
 * Thrift wire struct holding an object name and a list of key paths to remove. Read fills a fresh
 * list from a length-prefixed run of strings and throws INVALID_DATA if the name or the list was
 * absent; an empty list still counts as present. Write emits the list with String element type and
 * the current count. Equality and hashing cover both fields.
 */
using System.Text;
using System.Collections.Generic;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class RemoveSafeStateChange : TAbstractBase, TBase {

    public RemoveSafeStateChange() {
    }

    public RemoveSafeStateChange(string objectName, List<string> keyPaths) : this() {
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
            // Only a List-typed field 2 is decoded; any other type is skipped without touching
            // KeyPaths or its flag.
            if (field.Type == TType.List) {
              {
                // A new list is made for each occurrence, so a repeated field 2 replaces the
                // earlier paths rather than adding to them.
                KeyPaths = new List<string>();
                TList _list146 = iprot.ReadListBegin();
                // Reads exactly the header's Count strings; for Count 0 the loop is skipped and
                // KeyPaths ends empty.
                for( int _i147 = 0; _i147 < _list146.Count; ++_i147)
                {
                  string _elem148 = null;
                  _elem148 = iprot.ReadString();
                  KeyPaths.Add(_elem148);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("RemoveSafeStateChange");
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
        // The header count comes from KeyPaths.Count, so KeyPaths must be non-null and must not
        // change while it is written.
        oprot.WriteListBegin(new TList(TType.String, KeyPaths.Count));
        foreach (string _iter149 in KeyPaths)
        {
          oprot.WriteString(_iter149);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RemoveSafeStateChange;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(ObjectName, other.ObjectName)
        && TCollections.Equals(KeyPaths, other.KeyPaths);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, this gives (hash(ObjectName)*397) ^ the TCollections hash of KeyPaths,
        // wrapping on overflow.
        hashcode = (hashcode * 397) ^ (ObjectName.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(KeyPaths));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("RemoveSafeStateChange(");
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);        __sb.Append(", KeyPaths: ");
      // A List appended as an object prints its type name rather than the paths.
      __sb.Append(KeyPaths);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
