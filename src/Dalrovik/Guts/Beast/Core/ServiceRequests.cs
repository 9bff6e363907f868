// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The argument of DispatchToServices: the client version and the batched calls, in order.
  /// </summary>
  public class ServiceRequests : TAbstractBase, TBase
  {
    /// <summary>
    /// Leaves both properties null. Read fills them from the wire, but a request built by hand for
    /// Write must set both first, because Write dereferences each one without a check.
    /// </summary>
    public ServiceRequests()
    {
    }

    public Version ClientVersion { get; set; }

    public List<ServiceRequest> ServiceRequests_ { get; set; }

    /// <summary>
    /// Reads fields in whatever order they arrive, until the Stop marker. An unknown id, or a known
    /// id with an unexpected wire type, is passed to TProtocolUtil.Skip so the stream stays
    /// aligned. Both fields are required: if either was never read with the right type,
    /// INVALID_DATA is thrown, but only after the struct end has been consumed.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_clientVersion = false;
      bool isset_serviceRequests = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.Struct) {
              ClientVersion = new Version();
              ClientVersion.Read(iprot);
              isset_clientVersion = true;
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              // A fresh list is made each time field 2 appears, so a repeated field replaces the
              // earlier list instead of appending to it. A count of 0 yields an empty list that
              // still counts as set.
              ServiceRequests_ = new List<ServiceRequest>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                ServiceRequest _elem1 = new ServiceRequest();
                _elem1.Read(iprot);
                ServiceRequests_.Add(_elem1);
              }
              iprot.ReadListEnd();
              isset_serviceRequests = true;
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
      if (!isset_clientVersion)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_serviceRequests)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ServiceRequests");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "clientVersion";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      ClientVersion.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "serviceRequests";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The list header carries the element type and the count, taken before iteration starts. The
      // requests then follow in list order, which is the order the matching ServiceResponses
      // reports in.
      oprot.WriteListBegin(new TList(TType.Struct, ServiceRequests_.Count));
      foreach (ServiceRequest _iter1 in ServiceRequests_) {
        _iter1.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ServiceRequests;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Equality is structural. The version is compared by its own Equals, and the request lists
      // by TCollections.Equals, element by element and in order.
      return System.Object.Equals(ClientVersion, other.ClientVersion) &&
        TCollections.Equals(ServiceRequests_, other.ServiceRequests_);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // The unchecked block lets the multiply-by-397 fold wrap on overflow instead of throwing.
        // ClientVersion must be non-null when this runs.
        hashcode = (hashcode * 397) ^ ClientVersion.GetHashCode();
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ServiceRequests_);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ServiceRequests(");
      __sb.Append(", ClientVersion: ");
      __sb.Append(ClientVersion == null ? "<null>" : ClientVersion.ToString());
      __sb.Append(", ServiceRequests_: ");
      // Appending the list object writes its type name, not its elements.
      __sb.Append(ServiceRequests_);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
