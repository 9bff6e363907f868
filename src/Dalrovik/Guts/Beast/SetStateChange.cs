/*
 * Apply writes Value into a PTree at the stored key path. The wire record's Data stays unset until
 * PreSubmitUpdate serializes Value into it, so that call must follow any change to Value.
 */
using Dalrovik.Guts.PTree;
using Newtonsoft.Json;

namespace Dalrovik.Guts.Beast
{
  public class SetStateChange : BaseStateChange, PreSubmitUpdate
  {
    public SetStateChange(string objName, string path, object val)
    {
      Set_ = new Games.SetStateChange();
      Value = val;
      Set_.KeyPath = path;
      Set_.ObjectName = objName;
    }

    public object Value { get; set; }

    public override void Apply(PTree.PTree ptree)
    {
      ptree.Set(Set_.KeyPath, Value);
    }

    public void PreSubmitUpdate()
    {
      Set_.Data = Actions.Serialize(Value);
    }
  }


}
