namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// For starfighter promotions where we have to prepare our values a little
  /// </summary>
  public interface PreSubmitUpdate
  {
    /// <summary>
    /// Called before sending, to fill serialized fields from in-memory values.
    /// </summary>
    void PreSubmitUpdate();
  }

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
