/*
 * Appends Value at a key path of a named object: Apply adds it to a local PTree, while
 * PreSubmitUpdate serializes it into the wire struct.
 */
namespace Dalrovik.Guts.Beast {
    using System;
    using Dalrovik.Guts.PTree;
    using Dalrovik.Guts.Serialization;

    public class AppendStateChange : BaseStateChange, PreSubmitUpdate {
    public AppendStateChange(String objName, String path, object val){
        Append = new Games.AppendStateChange();
        Value = val;
        Append.KeyPath = path;
        Append.ObjectName = objName;
    }

    public object Value { get; set; }

    public override void Apply(PTree ptree){
        ptree.Append<object>(Append.KeyPath, Value);
    }

    public void PreSubmitUpdate()
    {
        // Data stays unset until this runs.
        Append.Data = Actions.Serialize(Value);
    }
  }
}
