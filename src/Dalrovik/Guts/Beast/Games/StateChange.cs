/*
 * Thrift container for one state change, holding seven optional slots, one per operation kind:
 * set, multi-set, safe remove, remove, append, pop front and pop back. Read fills a slot when its
 * field id arrives with struct type and skips anything else; it has no required fields, so an
 * empty struct reads back with every slot null. Write emits only the non-null slots, in id order.
 * Nothing in this class limits how many slots are set at once, and Equals, GetHashCode and
 * ToString treat the seven slots uniformly.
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
  public class  StateChange : TBase {
    /// <summary>
    /// Field id 1. Each slot maps to a fixed field id from 1 to 7 in declaration order, and those
    /// ids must stay in step between Read and Write.
    /// </summary>
    public SetStateChange Set_ { get; set; }

    public SetMultiStateChange SetMulti { get; set; }

    public RemoveSafeStateChange RemoveSafe { get; set; }

    public RemoveStateChange Remove { get; set; }

    public AppendStateChange Append { get; set; }

    /// <summary>
    /// PopFront and PopBack share the PopStateChange type; only their field ids, 6 and 7, tell them
    /// apart on the wire.
    /// </summary>
    public PopStateChange PopFront { get; set; }

    public PopStateChange PopBack { get; set; }

    /// <summary>
    /// Unlike the Action and SetStateChange records, this reader tracks no isset flags and never
    /// throws for absent fields.
    /// </summary>
    public void Read (TProtocol iprot)
    {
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
            // A slot arriving with a non-struct type is skipped, and the slot keeps its prior
            // value.
            if (field.Type == TType.Struct) {
              // A new instance is made for each occurrence, so if field 1 appears twice the later
              // one replaces the earlier.
              Set_ = new SetStateChange();
              Set_.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              SetMulti = new SetMultiStateChange();
              SetMulti.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              RemoveSafe = new RemoveSafeStateChange();
              RemoveSafe.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              Remove = new RemoveStateChange();
              Remove.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              Append = new AppendStateChange();
              Append.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              PopFront = new PopStateChange();
              PopFront.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              PopBack = new PopStateChange();
              PopBack.Read(iprot);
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
    }

    /// <summary>
    /// Slots are written in fixed id order from 1 to 7, regardless of which were set first,
    /// followed by the Stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("StateChange");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Set_ != null && true) {
        field.Name = "set_";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        Set_.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (SetMulti != null && true) {
        field.Name = "setMulti";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        SetMulti.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RemoveSafe != null && true) {
        field.Name = "removeSafe";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        RemoveSafe.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Remove != null && true) {
        field.Name = "remove";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        Remove.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Append != null && true) {
        field.Name = "append";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        Append.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PopFront != null && true) {
        field.Name = "popFront";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        PopFront.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PopBack != null && true) {
        field.Name = "popBack";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        PopBack.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as StateChange;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals treats two null slots as equal and a null slot against a non-null one as
      // unequal, and otherwise defers to each slot's own Equals.
      return Object.Equals(Set_, other.Set_) 
        && Object.Equals(SetMulti, other.SetMulti) 
        && Object.Equals(RemoveSafe, other.RemoveSafe) 
        && Object.Equals(Remove, other.Remove) 
        && Object.Equals(Append, other.Append) 
        && Object.Equals(PopFront, other.PopFront) 
        && Object.Equals(PopBack, other.PopBack);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // A null slot contributes 0 but still shifts the accumulator. Example: with only Set_ set
        // and hash h, the value is h after this line, then h multiplied by 397 once for each of
        // the six null slots that follow, in wrapped arithmetic.
        hashcode = hashcode * 397 ^ ((Set_ == null) ? 0 : Set_.GetHashCode());
        hashcode = hashcode * 397 ^ ((SetMulti == null) ? 0 : SetMulti.GetHashCode());
        hashcode = hashcode * 397 ^ ((RemoveSafe == null) ? 0 : RemoveSafe.GetHashCode());
        hashcode = hashcode * 397 ^ ((Remove == null) ? 0 : Remove.GetHashCode());
        hashcode = hashcode * 397 ^ ((Append == null) ? 0 : Append.GetHashCode());
        hashcode = hashcode * 397 ^ ((PopFront == null) ? 0 : PopFront.GetHashCode());
        hashcode = hashcode * 397 ^ ((PopBack == null) ? 0 : PopBack.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var sb = new StringBuilder("StateChange(");
      // Tracks whether a slot has been printed yet, so a comma precedes every slot but the first;
      // with Set_ and PopBack set, the result reads StateChange(Set_: ..., PopBack: ...).
      bool __first = true;
      if (Set_ != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("Set_: ");
        sb.Append(Set_== null ? "<null>" : Set_.ToString());
      }
      if (SetMulti != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("SetMulti: ");
        sb.Append(SetMulti== null ? "<null>" : SetMulti.ToString());
      }
      if (RemoveSafe != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("RemoveSafe: ");
        sb.Append(RemoveSafe== null ? "<null>" : RemoveSafe.ToString());
      }
      if (Remove != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("Remove: ");
        sb.Append(Remove== null ? "<null>" : Remove.ToString());
      }
      if (Append != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("Append: ");
        sb.Append(Append== null ? "<null>" : Append.ToString());
      }
      if (PopFront != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("PopFront: ");
        sb.Append(PopFront== null ? "<null>" : PopFront.ToString());
      }
      if (PopBack != null) {
        if(!__first) { sb.Append(", "); }
        __first = false;
        sb.Append("PopBack: ");
        sb.Append(PopBack== null ? "<null>" : PopBack.ToString());
      }
      sb.Append(")");
      return sb.ToString();
    }

  }
}
