/*
 * A request's id, its raw payload bytes and the format of those bytes.
 */
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast
{
    public interface IServerRequest
    {
        string Id { get; }
        
        byte[] Data{ get; }

        PayloadFormat PayloadFormat { get; }
    }
}
