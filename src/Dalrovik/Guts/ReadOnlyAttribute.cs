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
