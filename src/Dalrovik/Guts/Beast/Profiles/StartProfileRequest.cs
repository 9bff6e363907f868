/*
 * Thrift struct pairing a profile reference with the client version. Read and Write encode both as
 * required struct fields 1 and 2, and Equals, GetHashCode and ToString compare and print those two
 * values.
 */
using System.Text;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Profiles {

  /// <summary>
  /// Container for requesting the last game state saved. (<see cref="Store"/>)
  /// <br/>
  /// Profile data is uniquely identified by <see cref="ProfileRef"/> and made up from defaults, base line and deltas.
  /// The client has to provide its <see cref="Core.Version"/>, a server instance will use that number to compose
  /// the response into the <see cref="StartProfileResponse.ResumeData"/> field.
  /// </summary>
  public class StartProfileRequest : TAbstractBase, TBase
  {
    public StartProfileRequest() {}

    public StartProfileRequest(ProfileRef _ref, Core.Version clientVersion) : this()
    {
      Ref = _ref;
      ClientVersion = clientVersion;
    }

    public ProfileRef Ref { get; set; }

    public Core.Version ClientVersion { get; set; }

    /// <summary>
    /// Reads fields until the Stop marker, recognising them by id rather than order. A known id
    /// with a non-struct type is skipped like an unknown one, so it does not count as set.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_ref = false;
      bool isset_clientVersion = false;
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) break;

        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct)
            {
              // A fresh instance is created each time, so a repeated field 1 replaces the earlier
              // value.
              Ref = new ProfileRef();
              Ref.Read(iprot);
              isset_ref = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct)
            {
              ClientVersion = new Core.Version();
              ClientVersion.Read(iprot);
              isset_clientVersion = true;
            }
            else
            {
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

      // Both fields are required: if either never arrived as a struct, reading fails with
      // INVALID_DATA even though the whole struct was consumed.
      if (!isset_ref) throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_clientVersion) throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes field 1, then field 2, and ends with a Stop field, which is the layout Read expects.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("StartProfileRequest");
      oprot.WriteStructBegin(struc);

      TField field = new TField();
      field.Name = "ref";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Ref.Write(oprot);
      oprot.WriteFieldEnd();

      field.Name = "clientVersion";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ClientVersion.Write(oprot);
      oprot.WriteFieldEnd();

      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as StartProfileRequest;
      if (other == null) return false;
      // The same instance short-circuits to true; otherwise both values are compared with
      // object.Equals, which treats two nulls as equal.
      if (ReferenceEquals(this, other)) return true;
      return object.Equals(Ref, other.Ref) && object.Equals(ClientVersion, other.ClientVersion);
    }

    public override int GetHashCode()
    {
      // Combines the two hashes with multiplier 397: with Ref hashing to 1 and ClientVersion to 2,
      // the first step gives 1 and the second 1*397 ^ 2 = 399.
      int hashcode = 0;
      hashcode = (hashcode * 397) ^ Ref.GetHashCode();
      hashcode = (hashcode * 397) ^ ClientVersion.GetHashCode();
      return hashcode;
    }

    public override string ToString()
    {
      var sb = new StringBuilder("StartProfileRequest(");
      sb.Append(", Ref: ");
      sb.Append(Ref == null ? "<null>" : Ref.ToString());
      sb.Append(", ClientVersion: ");
      sb.Append(ClientVersion == null ? "<null>" : ClientVersion.ToString());
      sb.Append(")");
      return sb.ToString();
    }
  }

}
