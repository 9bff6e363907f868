using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// Scrolls a scroll view's content so that one of its items sits at the centre of the
	/// viewport. The content is a child of the viewport, whose pivot is the centre.
	/// </summary>
	public class ScrollRectEnsureVisible : MonoBehaviour
	{
		public RectTransform viewport;
		public RectTransform content;

		/// <summary>
		/// Moves the content by the item's offset from the viewport's pivot.
		/// </summary>
		public void CenterOnItem(RectTransform item)
		{
			Vector3 offset = viewport.InverseTransformPoint(item.position);
			content.localPosition = content.localPosition - offset;
		}
	}
}
