// Its field ids are listed with the service in Core/CoreServicePublic.cs.
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// The result of DispatchToServices: one response per request, in request order.
  /// </summary>
  public class ServiceResponses : TAbstractBase, TBase
  {
    public ServiceResponses()
    {
    }

    /// <summary>
    /// Holds one entry per request of the matching ServiceRequests, in the same order. Nothing in
    /// this class checks that the two counts agree.
    /// </summary>
    public List<ServiceResponse> ServiceResponses_ { get; set; }

    /// <summary>
    /// The single list field is required. If field 1 never arrives as a list, INVALID_DATA is
    /// thrown once the struct is closed. Any other field is skipped.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_serviceResponses = false;
      iprot.ReadStructBegin();
      while (true) {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID) {
          case 1:
            if (field.Type == TType.List) {
              // Each ServiceResponse reads itself fully, including its nested payload bytes,
              // before the next element begins.
              ServiceResponses_ = new List<ServiceResponse>();
              TList _list1 = iprot.ReadListBegin();
              for (int _i1 = 0; _i1 < _list1.Count; ++_i1) {
                ServiceResponse _elem1 = new ServiceResponse();
                _elem1.Read(iprot);
                ServiceResponses_.Add(_elem1);
              }
              iprot.ReadListEnd();
              isset_serviceResponses = true;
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
      if (!isset_serviceResponses)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ServiceResponses");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "serviceResponses";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Write needs a non-null list. An empty list is written with a count of 0 and reads back as
      // an empty list that counts as set.
      oprot.WriteListBegin(new TList(TType.Struct, ServiceResponses_.Count));
      foreach (ServiceResponse _iter1 in ServiceResponses_) {
        _iter1.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ServiceResponses;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(ServiceResponses_, other.ServiceResponses_);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked {
        // With only one field, the fold reduces to (0 * 397) ^ h, which is simply the list's own
        // hash.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ServiceResponses_);
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ServiceResponses(");
      __sb.Append(", ServiceResponses_: ");
      // Appending the list writes its type name, not the responses.
      __sb.Append(ServiceResponses_);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
