/*
 * Enumerations that set serializer behavior, plus an interface that reports line and position
 * information.
 */
namespace Newtonsoft.Json
{
    using System;

    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1
    }

    [Flags]
    public enum DefaultValueHandling
    {
        /// <summary>
        /// Include is 0, meaning no bits are set, and IgnoreAndPopulate at 3 is Ignore (1) combined
        /// with Populate (2).
        /// </summary>
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = 3
    }

    public enum Formatting
    {
        None = 0,
        Indented = 1
    }

    public interface IJsonLineInfo
    {
        /// <summary>
        /// HasLineInfo tells whether LineNumber and LinePosition carry values.
        /// </summary>
        bool HasLineInfo();
        int LineNumber { get; }
        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut = 0,
        OptIn = 1
    }

    public enum MissingMemberHandling
    {
        Ignore = 0,
        Error = 1
    }

    public enum NullValueHandling
    {
        Include = 0,
        Ignore = 1
    }

    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2
    }

    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        /// <summary>
        /// All is 3, which is Objects (1) combined with Arrays (2).
        /// </summary>
        All = 3
    }

    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2
    }

    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2
    }

    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        /// <summary>
        /// All is 3, which is Objects combined with Arrays, so it does not contain the Auto bit at
        /// 4.
        /// </summary>
        All = 3
    }
}
