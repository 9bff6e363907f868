/*
 * A sequence of JSON tokens that can be indexed by key, each lookup returning another token
 * sequence that can be indexed again.
 */
namespace Newtonsoft.Json.Linq
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IJEnumerable<T> : IEnumerable, IEnumerable<T> where T : JToken
    {
        IJEnumerable<JToken> this[object key] { get; }
    }
}
