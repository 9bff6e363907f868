namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// Helper methods for serializing action data
  /// </summary>
  static public class Actions
  {
    /// <summary>
    /// T must have a parameterless constructor.
    /// </summary>
    static public T Deserialize<T>(byte[] data) where T : new()
    {
      return JsonHelpers.Deserialize<T>(data);
    }

    static public byte[] Serialize(object obj)
    {
      return JsonHelpers.Serialize(obj);
    }
  }
}
