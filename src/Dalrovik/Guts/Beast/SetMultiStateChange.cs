using Newtonsoft.Json.Linq;
using Dalrovik.Guts.PTree;

namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// Changes multiple paths at the given base. The values are serialized
  /// as json objects. Each pair has a path to and a value to assign at that path.
  /// </summary>
  public class SetMultiStateChange : BaseStateChange, PreSubmitUpdate
  {
    /// <summary>
    /// keyValuePairs alternates path and value, so ("hp", 10, "name", "x") gives two changes. A key
    /// that is not a string becomes a null path through the 'as' cast.
    /// </summary>
    public SetMultiStateChange(string objName, string baseKeyPath, params object[] keyValuePairs)
    {
      SetMulti = new Games.SetMultiStateChange();
      SetMulti.BaseKeyPath = baseKeyPath;
      SetMulti.ObjectName = objName;
      SetMulti.Changes = new System.Collections.Generic.List<Games.SetMultiArg>();

      for(int i = 0; i < keyValuePairs.Length; i += 2)
      {
        SetMulti.Changes.Add(new KeyValue(keyValuePairs[i] as string, keyValuePairs[i+1]));
      }
    }

    public override void Apply(PTree.PTree ptree)
    {
      foreach (var item in SetMulti.Changes)
      {
        // Each path is joined under the base with '.', so base "player" and key "hp" set
        // "player.hp". Set creates any missing nodes.
        ptree.Set(SetMulti.BaseKeyPath + "." + item.KeyPath, (item as KeyValue).Value);
      }
    }

    public void PreSubmitUpdate()
    {
      foreach (var c in SetMulti.Changes)
      {
        if (c is PreSubmitUpdate)
          (c as PreSubmitUpdate).PreSubmitUpdate();
      }
    }

    /// <summary>
    /// Value stays in memory for Apply, and Data is filled only when PreSubmitUpdate runs.
    /// </summary>
    public class KeyValue : Games.SetMultiArg, PreSubmitUpdate
    {
      public KeyValue(string path, object val)
      {
        KeyPath = path;
        Value = val;
      }

      public object Value { get; set; }

      public void PreSubmitUpdate()
      {
        this.Data = Actions.Serialize(Value);
      }
    }
  }
}
