/*
 * Thrift record for a named action with an id and an optional list of state changes. Read loops
 * over fields until the Stop marker, dispatching on field id and skipping any field whose id or
 * wire type it does not expect, then throws INVALID_DATA if name or id never arrived. Write always
 * emits name and id, and emits the changes list only when it is non-null, so a null list and an
 * empty list produce different bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Dalrovik.Guts.Beast.Games
{
  public class Action : TBase {
    public Action() {
    }

    public Action(string name, string id) : this() {
      this.Name = name;
      this.Id = id;
    }

    public string Name { get; set; }

    public string Id { get; set; }

    /// <summary>
    /// Left null by both constructors here; Read assigns it only when field 3 is present, so code
    /// that reads Changes must allow for null.
    /// </summary>
    public List<StateChange> Changes { get; set; }

    public void Read (TProtocol iprot)
    {
      bool isset_Name = false;
      bool isset_Id = false;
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
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
              isset_Name = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
              isset_Id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces whatever Changes held, so reading into a reused object
                // does not append to old entries.
                Changes = new List<StateChange>();
                TList _list0 = iprot.ReadListBegin();
                // The element count comes from the list header; each element is a nested
                // StateChange read in place from the same protocol.
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  StateChange _elem2;
                  _elem2 = new StateChange();
                  _elem2.Read(iprot);
                  Changes.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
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
      // The required checks run after ReadStructEnd, so on failure the whole struct has already
      // been consumed from the stream.
      if (!isset_Name) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_Id) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Action");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      // Example: an empty Changes writes a list header with count 0, while a null Changes writes
      // no field 3 at all.
      if (Changes != null) {
        field.Name = "changes";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Changes.Count));
          foreach (StateChange _iter3 in Changes)          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Action;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Changes are compared through TCollections, which compares list contents, so two actions
      // built separately with equal changes are equal.
      return Object.Equals(Name, other.Name) 
        && Object.Equals(Id, other.Id) 
        && TCollections.Equals(Changes, other.Changes);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // The seed is 0, so after this line the hash is just Name's hash h1; the next step gives
        // (h1 * 397) XOR h2, wrapping on overflow inside unchecked.
        hashcode = hashcode * 397 ^ (Name.GetHashCode());
        hashcode = hashcode * 397 ^ (Id.GetHashCode());
        hashcode = hashcode * 397 ^ TCollections.GetHashCode(Changes);
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Action(");
      __sb.Append(", Name: ");
      __sb.Append(Name);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      if (Changes != null) {
        __sb.Append(", Changes: ");
        __sb.Append(Changes);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
