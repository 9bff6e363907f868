/*
 * Exposes a ScriptableObject asset's Unity name and its serialized guid string through read-only
 * properties.
 */
using UnityEngine;
using Dalrovik.Guts;

namespace Dortatec
{
  public class Data : ScriptableObject
  {
    [ReadOnly]
    public string guid;

    public string Name
    {
      get { return name; }
    }
    
    public string Guid
    {
      get { return guid; }
    }
  }
}
