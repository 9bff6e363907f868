using Dalrovik.Guts;
using UnityEngine;

namespace Dortatec
{
    /// <summary>
    /// Marker interface with no members.
    /// </summary>
    public interface IInputController
    {

    }
}
