/*
 * Holds a named object whose content is an encoded PTree kept as raw bytes, and converts it to and
 * from Thrift. Both the name (ID 1) and the bytes (ID 2) are required: Write always emits them and
 * Read throws if either is missing. PTreeGameObject.UpdateFrom later wraps EncodedPTree in a
 * stream and parses it as JSON, so the bytes are carried here without interpretation.
 */
using System;
using System.Text;


namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// GameObject a named opaque object with metadata about the resource
  /// </summary>
  public class GameObject : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public GameObject()
    {
    }

    public GameObject(
      string name,
      byte[] encodedPTree) : this()
    {
      this.Name = name;
      this.EncodedPTree = encodedPTree;
    }

    /// <summary>
    /// Name of the object as provided by the author.
    /// This will likely be either "PTree" or "Sample.PTree".
    /// When a Player logs into the game, objects with the same root name will be bound
    /// to automatically and will overwrite previous objects of that type
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The PTree data encoded into Json or Binary format
    /// </summary>
    public byte[] EncodedPTree { get; set; }

    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_name = false;
      bool isset_encodedPTree = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.String) {
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Thrift carries binary data under the string type, so ID 2 is expected as TType.String
          // and read with ReadBinary rather than ReadString.
          case 2:
            if (field.Type == Thrift.Protocol.TType.String) {
              EncodedPTree = iprot.ReadBinary();
              isset_encodedPTree = true;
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
      // Checked only after the struct end is consumed; a name or payload sent with the wrong type
      // counts as missing here.
      if (!isset_name)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_encodedPTree)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GameObject");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "name";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "encodedPTree";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // An empty array is still written as a zero-length field and satisfies the required check
      // when read back.
      oprot.WriteBinary(EncodedPTree);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as GameObject;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Compares the names as strings and the byte arrays through TCollections, so two objects
      // with equal content in different array instances compare equal.
      return System.Object.Equals(Name, other.Name)
        && Thrift.Collections.TCollections.Equals(EncodedPTree, other.EncodedPTree);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Hashes the same two parts Equals compares, combined with the 397 multiply-and-XOR step;
        // under unchecked, overflow wraps.
        hashcode = (hashcode * 397) ^ (Name.GetHashCode());
        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(EncodedPTree));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GameObject(");
      __sb.Append(", Name: ");
      __sb.Append(Name);
      __sb.Append(", EncodedPTree: ");
      // StringBuilder has no byte[] overload, so this appends the array's type name, not its
      // bytes.
      __sb.Append(EncodedPTree);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
