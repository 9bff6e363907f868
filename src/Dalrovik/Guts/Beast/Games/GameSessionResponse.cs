// Its field ids are listed with the service in Games/GameService.cs.
using System.Text;
using Thrift;
using Thrift.Protocol;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast.Games
{
  /// <summary>
  /// A started game and the profile session it runs in; both required.
  /// </summary>
  public class GameSessionResponse : TAbstractBase, TBase
  {
    public GameSessionResponse()
    {
    }

    /// <summary>
    /// Field 1, required: Read throws if it never arrives, and Write and GetHashCode call into it
    /// with no null check, so it has to be set before either is used.
    /// </summary>
    public Game Game { get; set; }

    /// <summary>
    /// Field 2, required under the same rules as Game.
    /// </summary>
    public SessionResponse ProfileSession { get; set; }

    public void Read(TProtocol iprot)
    {
      // Read records what arrived in these flags, which start false on every call, and checks them
      // only after the stop field ends the loop. The properties themselves may still hold values
      // from an earlier Read on the same instance.
      bool isset_game = false;
      bool isset_profileSession = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              // A new Game is built for each occurrence, so if field 1 comes twice the later value
              // replaces the earlier.
              Game = new Game();
              Game.Read(iprot);
              isset_game = true;
            } else {
              // A field 1 of the wrong wire type is skipped and leaves the flag false, so Read
              // ends by throwing as though the field were absent.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              ProfileSession = new SessionResponse();
              ProfileSession.Read(iprot);
              isset_profileSession = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids other than 1 and 2 are skipped whole, so a peer can send fields this class does
            // not know.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The throw comes after ReadStructEnd, so the whole struct has been consumed from the
      // protocol before the error is raised.
      if (!isset_game)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_profileSession)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("GameSessionResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "game";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Game.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "profileSession";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ProfileSession.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as GameSessionResponse;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(Game, other.Game) &&
        System.Object.Equals(ProfileSession, other.ProfileSession);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // The hash starts at 0, so the first step gives Game's hash unchanged. With hashes 1 and 2
        // the result is 1 * 397 ^ 2 = 399, and unchecked lets large products wrap instead of
        // throwing.
        hashcode = (hashcode * 397) ^ Game.GetHashCode();
        hashcode = (hashcode * 397) ^ ProfileSession.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      // Each field is added as ", Name: value" straight after the opening text. Null fields print
      // as "<null>" rather than throwing, so ToString works on a half-filled instance.
      var __sb = new StringBuilder("GameSessionResponse(");
      __sb.Append(", Game: ");
      __sb.Append(Game == null ? "<null>" : Game.ToString());
      __sb.Append(", ProfileSession: ");
      __sb.Append(ProfileSession == null ? "<null>" : ProfileSession.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
