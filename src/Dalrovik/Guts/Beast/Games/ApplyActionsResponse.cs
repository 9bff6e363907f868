/*
 * Carries the reply to an apply-actions request and converts it to and from a Thrift protocol
 * stream. Field 1, LastActionId, is required: Read throws INVALID_DATA if it is missing or arrives
 * with a non-string wire type. The two lists, fields 2 and 3, are optional; Write sends each only
 * when it is non-null. Read skips any unknown field ID until it reaches the Stop marker.
 */
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games {
  public class ApplyActionsResponse : TAbstractBase, TBase {

    public ApplyActionsResponse() {
    }

    /// <summary>
    /// Sets only the required field; both lists stay null and are omitted by Write.
    /// </summary>
    public ApplyActionsResponse(
      string lastActionId
    )
    : this() {
      this.LastActionId = lastActionId;
    }

    public string LastActionId { get; set; }

    public List<Action> AlreadyAppliedActions { get; set; }

    public List<StateChange> ClientStateChanges { get; set; }


    /// <summary>
    /// The flag covers only field 1. Whether the lists are present is shown by whether they are
    /// null after Read.
    /// </summary>
    public void Read(TProtocol iprot) {
      bool isset_lastActionId = false;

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
              LastActionId = iprot.ReadString();
              isset_lastActionId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // Each element is read as an Action struct, and the count comes from the list
                // header. A new list replaces any list from an earlier Read on this instance.
                AlreadyAppliedActions = new List<Action>();
                TList actionList = iprot.ReadListBegin();
                for( int index = 0; index < actionList.Count; ++index)
                {
                  Action action = new Action();
                  action.Read(iprot);
                  AlreadyAppliedActions.Add(action);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                // The same pattern as field 2 applies, with StateChange elements. If field 3 is
                // absent, ClientStateChanges keeps whatever value it had before this call.
                ClientStateChanges = new List<StateChange>();
                TList changeList = iprot.ReadListBegin();
                for( int index = 0; index < changeList.Count; ++index)
                {
                  StateChange change = new StateChange();
                  change.Read(iprot);
                  ClientStateChanges.Add(change);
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
      // The check runs after ReadStructEnd, so list fields read before the failure remain
      // assigned.
      if (!isset_lastActionId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ApplyActionsResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "lastActionId";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // LastActionId is written with no null check and must be set before Write.
      oprot.WriteString(LastActionId);
      oprot.WriteFieldEnd();
      // A null list is omitted, while an empty list is written with a count of 0 and reads back as
      // an empty list.
      if (AlreadyAppliedActions != null) {
        field.Name = "alreadyAppliedActions";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, AlreadyAppliedActions.Count));
            foreach (Action action in AlreadyAppliedActions)
            {
              action.Write(oprot);
            }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ClientStateChanges != null) {
        field.Name = "clientStateChanges";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ClientStateChanges.Count));
            foreach (StateChange change in ClientStateChanges)
            {
              change.Write(oprot);
            }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ApplyActionsResponse;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      // Lists compare by content through TCollections.Equals, and a null LastActionId on both
      // sides counts as equal.
      return System.Object.Equals(LastActionId, other.LastActionId)
        && TCollections.Equals(AlreadyAppliedActions, other.AlreadyAppliedActions)
        && TCollections.Equals(ClientStateChanges, other.ClientStateChanges);
    }

    public override int GetHashCode() {
      unchecked {
        int hashcode = 0;
        // This uses the same 397 multiply-and-XOR chain as the other structs, seeded at 0. A null
        // LastActionId raises NullReferenceException here.
        hashcode = hashcode * 397 ^ LastActionId.GetHashCode();
        hashcode = hashcode * 397 ^ TCollections.GetHashCode(AlreadyAppliedActions);
        hashcode = hashcode * 397 ^ TCollections.GetHashCode(ClientStateChanges);
        return hashcode;
      }
    }

    /// <summary>
    /// Output starts "ApplyActionsResponse(, LastActionId: …", and each list segment appears only
    /// when that list is non-null.
    /// </summary>
    public override string ToString() {
      var __sb = new StringBuilder("ApplyActionsResponse(");
      __sb.Append(", LastActionId: ");
      __sb.Append(LastActionId);
      if (AlreadyAppliedActions != null) {
      __sb.Append(", AlreadyAppliedActions: ");
      __sb.Append(AlreadyAppliedActions);
      }
      if (ClientStateChanges != null) {
      __sb.Append(", ClientStateChanges: ");
      __sb.Append(ClientStateChanges);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
