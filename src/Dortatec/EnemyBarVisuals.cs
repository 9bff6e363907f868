using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

namespace Dortatec
{
    /// <summary>
    /// Controls the visuals of an Enemy hit counter
    /// </summary>
	public class EnemyBarVisuals : MessageBehaviour 
	{
		/// <summary>
		/// Optional. When null, HighlightEnabled only stores the value.
		/// </summary>
		public GameObject highlight;

        private bool m_highlightEnabled = false;
		private float m_alpha = 1;

		/// <summary>
		/// Alpha of the hit bar
		/// </summary>
		public float Alpha
		{
			get
			{
				return m_alpha;
			}
			set
			{
				m_alpha = value;
				// The setter pushes the value to the material at once. Setup pushes it again in
				// case it was set earlier.
				UpdateAlpha();
			}
		}
		
		/// <summary>
		/// Whether the highlight (glow around the hit) is shown
		/// </summary>
		public bool HighlightEnabled 
		{
			get
			{
				return m_highlightEnabled;
			}
			set
			{
				m_highlightEnabled = value;
				UpdateHighlight();
			}
		}

		/// <summary>
		/// Setup
		/// </summary>
		public override void Setup() 
		{
			base.Setup();
			UpdateAlpha();
			UpdateHighlight();
		}

		private void UpdateAlpha()
		{
			// renderer.material gives this renderer its own material instance, so changing its
			// alpha does not affect other bars.
			Color color = renderer.material.color;
			color.a = m_alpha;
			renderer.material.color = color;
		}
		
		private void UpdateHighlight()
		{
            if (highlight == null) return;

			// The highlight marks the next hit to land. MultihitDisplay enables it only on the
			// first bar.
			highlight.SetActive(m_highlightEnabled);
		}
	}

}
