/*
 * Carries a struct name, which the Write methods of Account and ApplyActionsResponse pass to
 * WriteStructBegin.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Thrift.Protocol
{
  public struct TStruct
  {
    private string name;

    public TStruct(string name)
    {
      this.name = name;
    }

    public string Name
    {
      get
      {
        return name;
      }

      set
      {
        name = value;
      }
    }
  }

}
