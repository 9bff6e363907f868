/*
 * Delegates for creating objects and calling methods, plus wrapper interfaces that expose the
 * collection, dictionary or list they wrap.
 */
namespace Newtonsoft.Json.Utilities
{
    using System.Collections;

    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IList, ICollection, IEnumerable
    {
        /// <summary>
        /// Lets code get back the object the wrapper holds.
        /// </summary>
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList, ICollection, IEnumerable
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
