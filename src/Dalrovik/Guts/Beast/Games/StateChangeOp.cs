/*
 * State change operations numbered from 1, so zero matches no member.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Games
{
    public enum StateChangeOp
    {
        Set = 1,
        SetMulti = 2,
        RemoveSafe = 3,
        Remove = 4,
        Append = 5,
        PopFront = 6,
        PopBack = 7,
    }
}
