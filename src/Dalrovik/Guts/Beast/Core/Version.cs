// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// A client build number: major, minor, build (fields 1 to 3, all required).
  /// </summary>
  public class Version : TAbstractBase, TBase
  {
    public Version()
    {
    }

    /// <summary>
    /// Sets all three numbers at once. Read instead starts from the parameterless constructor and
    /// fills the values from the wire.
    /// </summary>
    public Version(int major, int minor, int build) : this()
    {
      this.Major = major;
      this.Minor = minor;
      this.Build = build;
    }

    /// <summary>
    /// The three numbers are plain ints that default to 0. A Version that was never filled is
    /// therefore written as 0, 0, 0 rather than with fields left out.
    /// </summary>
    public int Major { get; set; }

    public int Minor { get; set; }

    public int Build { get; set; }

    /// <summary>
    /// All three fields are required. Each flag is set only when its id arrives with type I32, and
    /// any flag still false after the struct end throws INVALID_DATA. Field order on the wire does
    /// not matter, and a repeated id overwrites the earlier value.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_major = false;
      bool isset_minor = false;
      bool isset_build = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.I32) {
              Major = iprot.ReadI32();
              isset_major = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Minor = iprot.ReadI32();
              isset_minor = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Build = iprot.ReadI32();
              isset_build = true;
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
      if (!isset_major)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_minor)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_build)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Always writes all three fields, in id order. Ints cannot be null, so no field is ever left
    /// out.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Version");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "major";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Major);
      oprot.WriteFieldEnd();
      field.Name = "minor";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Minor);
      oprot.WriteFieldEnd();
      field.Name = "build";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Build);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as Version;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals boxes each int and compares the values. Two versions are equal only when
      // major, minor and build all match.
      return System.Object.Equals(Major, other.Major) &&
        System.Object.Equals(Minor, other.Minor) &&
        System.Object.Equals(Build, other.Build);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // Worked example for Version(1, 2, 3): (0 * 397) ^ 1 = 1; then 1 * 397 ^ 2 = 399; then 399
        // * 397 = 158403, and 158403 ^ 3 = 158400.
        hashcode = (hashcode * 397) ^ Major.GetHashCode();
        hashcode = (hashcode * 397) ^ Minor.GetHashCode();
        hashcode = (hashcode * 397) ^ Build.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("Version(");
      __sb.Append(", Major: ");
      __sb.Append(Major);
      __sb.Append(", Minor: ");
      __sb.Append(Minor);
      __sb.Append(", Build: ");
      __sb.Append(Build);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
