/*
 * Thrift record that sets one key path on a named object to an opaque byte payload. All three
 * fields are required: Read skips unknown or mistyped fields, and after the struct ends it throws
 * INVALID_DATA for a required field that never arrived. Write emits the three fields
 * unconditionally in id order.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Dalrovik.Guts.Beast.Games
{
  public class  SetStateChange : TBase {
    public SetStateChange() {
    }

    public SetStateChange(string objectName, string keyPath, byte[] data) : this() {
      this.ObjectName = objectName;
      this.KeyPath = keyPath;
      this.Data = data;
    }

    public string ObjectName { get; set; }

    public string KeyPath { get; set; }

    /// <summary>
    /// Carried on the wire as Thrift type String but read and written as binary, so its bytes pass
    /// through without text decoding.
    /// </summary>
    public byte[] Data { get; set; }

    public void Read (TProtocol iprot)
    {
      bool isset_ObjectName = false;
      bool isset_KeyPath = false;
      bool isset_Data = false;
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
              ObjectName = iprot.ReadString();
              isset_ObjectName = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              KeyPath = iprot.ReadString();
              isset_KeyPath = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Field 3 is matched on TType.String because Thrift encodes binary with the string
            // type id; ReadBinary then returns the raw bytes.
            if (field.Type == TType.String) {
              Data = iprot.ReadBinary();
              isset_Data = true;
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
      // Each missing required field raises the same INVALID_DATA code, so the exception does not
      // say which one was absent.
      if (!isset_ObjectName) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_KeyPath) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_Data) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SetStateChange");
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
      // Data uses the string type id together with WriteBinary, matching the binary read path in
      // Read.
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
      var other = that as SetStateChange;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Data is a byte array, so it goes through TCollections.Equals for a content comparison;
      // plain Object.Equals would only match the same array instance.
      return Object.Equals(ObjectName, other.ObjectName) 
        && Object.Equals(KeyPath, other.KeyPath) 
        && TCollections.Equals(Data, other.Data);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Mixes the three field hashes with multiplier 397; Data's hash comes from TCollections,
        // so equal byte contents hash alike and GetHashCode stays consistent with Equals.
        hashcode = hashcode * 397 ^ (ObjectName.GetHashCode());
        hashcode = hashcode * 397 ^ (KeyPath.GetHashCode());
        hashcode = hashcode * 397 ^ (TCollections.GetHashCode(Data));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SetStateChange(");
      __sb.Append(", ObjectName: ");
      __sb.Append(ObjectName);
      __sb.Append(", KeyPath: ");
      __sb.Append(KeyPath);
      __sb.Append(", Data: ");
      // Appending a byte array through StringBuilder prints the array's type name, not its bytes.
      __sb.Append(Data);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
