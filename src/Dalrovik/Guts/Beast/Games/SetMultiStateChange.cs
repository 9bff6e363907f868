/*
 * Thrift wire struct that groups several key-path and payload pairs under one object name and a
 * base key path. Read decodes the changes list by building a SetMultiArg for each element and
 * handing the protocol to its Read, so a malformed element fails the whole struct. Write mirrors
 * this: each element writes itself inside a Struct-typed list. All three fields are required, and
 * equality and hashing use all three.
 */
using System.Text;
using System.Collections.Generic;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class SetMultiStateChange : TAbstractBase, TBase {

    public SetMultiStateChange() {
    }

    public SetMultiStateChange(string objectName, string baseKeyPath, List<SetMultiArg> changes) : this() {
      this.ObjectName = objectName;
      this.BaseKeyPath = baseKeyPath;
      this.Changes = changes;
    }

    public string ObjectName { get; set; }

    public string BaseKeyPath { get; set; }

    public List<SetMultiArg> Changes { get; set; }

    public void Read(TProtocol iprot) {
      bool isset_objectName = false;
      bool isset_baseKeyPath = false;
      bool isset_changes = false;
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
            if (field.Type == TType.String) {
              BaseKeyPath = iprot.ReadString();
              isset_baseKeyPath = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Only a List-typed field 3 is decoded; other types are skipped and leave the flag
            // unchanged.
            if (field.Type == TType.List) {
              {
                // The list is replaced rather than appended to when field 3 repeats, so the last
                // list wins.
                Changes = new List<SetMultiArg>();
                TList _list164 = iprot.ReadListBegin();
                // Loops exactly Count times; with Count 0, Changes ends empty but still counts as
                // present.
                for( int _i165 = 0; _i165 < _list164.Count; ++_i165)
                {
                  SetMultiArg _elem166 = new SetMultiArg();
                  // Each element consumes its own struct and Stop marker from the shared protocol,
                  // and throws INVALID_DATA itself if its key path or data is missing.
                  _elem166.Read(iprot);
                  Changes.Add(_elem166);
                }
                iprot.ReadListEnd();
              }
              isset_changes = true;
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
      // Any of the three missing raises the same INVALID_DATA, with nothing to say which one.
      if (!isset_objectName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_baseKeyPath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_changes)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SetMultiStateChange");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "objectName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ObjectName);
      oprot.WriteFieldEnd();
      field.Name = "baseKeyPath";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(BaseKeyPath);
      oprot.WriteFieldEnd();
      field.Name = "changes";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and Changes.Count entries; Changes must be non-null.
        oprot.WriteListBegin(new TList(TType.Struct, Changes.Count));
        foreach (SetMultiArg _iter167 in Changes)
        {
          // Each element writes its own struct begin, fields, Stop and struct end.
          _iter167.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SetMultiStateChange;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Changes compared with TCollections.Equals rather than by list reference.
      return System.Object.Equals(ObjectName, other.ObjectName)
        && System.Object.Equals(BaseKeyPath, other.BaseKeyPath)
        && TCollections.Equals(Changes, other.Changes);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is ((hash(ObjectName)*397 ^ hash(BaseKeyPath))*397) ^ the
        // list hash, wrapping on overflow; null strings throw.
        hashcode = (hashcode * 397) ^ (ObjectName.GetHashCode());
        hashcode = (hashcode * 397) ^ (BaseKeyPath.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Changes));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("SetMultiStateChange(");
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);        __sb.Append(", BaseKeyPath: ");
      __sb.Append(BaseKeyPath);        __sb.Append(", Changes: ");
      // The list prints as its type name, not its elements.
      __sb.Append(Changes);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
