/*
 * Serialization contracts: resolving a contract for a type, reading and writing a member value on
 * a target object, and a constructor delegate taking variable arguments.
 */
namespace Newtonsoft.Json.Serialization
{
    using System;

    public interface IContractResolver
    {
        JsonContract ResolveContract(Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    public interface IValueProvider
    {
        /// <summary>
        /// The target object is passed on every call, so a provider can read and write the same
        /// member on many objects.
        /// </summary>
        void SetValue(object target, object value);
        object GetValue(object target);
    }

    public delegate object ObjectConstructor<T>(params object[] args);
}
