namespace System.Runtime.Serialization
{
  /// <summary>
  /// Instructs the <see cref="JsonSerializer"/> to serialize the enum value with the specified name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
  public sealed class EnumMemberAttribute : Attribute
  {
    /// <summary>
    /// Null when not set; the attribute then names no explicit value.
    /// </summary>
    private string value;

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumMemberAttribute"/> class.
    /// </summary>
    public EnumMemberAttribute()
    {
    }

    /// <summary>
    /// Gets or sets the string value that is used when serializing and deserializing an enum.
    /// </summary>
    /// <value>The string value that is used when serializing and deserializing an enum.</value>
    public string Value
    {
      get { return value; }
      // No check is made here; null or duplicate values across members are accepted as given.
      set { this.value = value; }
    }
  }
}
