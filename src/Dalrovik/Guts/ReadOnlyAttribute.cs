// Written for the port from its callers in src/; the first commit has no source for this class.
using UnityEngine;

namespace Dalrovik.Guts
{
	/// <summary>
	/// Marks a serialized field that the inspector shows but does not let one edit.
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
