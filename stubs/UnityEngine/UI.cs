// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Base of the UI visuals: a colour, the canvas above it and a material.</summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour
	{
		Color m_color = Color.white;
		[NonSerialized]
		Material m_material;

		/// <summary>Tint colour (default white).</summary>
		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>The nearest Canvas on this object or above it, or null.</summary>
		public Canvas canvas
		{
			get { return FindUpward<Canvas>(false); }
		}

		/// <summary>The material used to draw this graphic (one per graphic, made on first use, or the one set).</summary>
		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material();
				return m_material;
			}
			set { m_material = value; }
		}

		/// <summary>Does nothing: there are no image sizes to take.</summary>
		public void SetNativeSize()
		{
		}
	}

	/// <summary>A text label.</summary>
	public class Text : Graphic
	{
		string m_text = "";

		/// <summary>The text shown.</summary>
		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}
	}

	/// <summary>An image showing a sprite.</summary>
	public class Image : Graphic
	{
		Sprite m_sprite;

		/// <summary>The sprite shown.</summary>
		public Sprite sprite
		{
			get { return m_sprite; }
			set { m_sprite = value; }
		}
	}

	/// <summary>Base of the interactive UI controls.</summary>
	public class Selectable : MonoBehaviour
	{
		bool m_interactable = true;

		/// <summary>Whether the control reacts to input (default true).</summary>
		public bool interactable
		{
			get { return m_interactable; }
			set { m_interactable = value; }
		}

		/// <summary>The Image on the control's GameObject (its target graphic), or null.</summary>
		public Image image
		{
			get { return m_gameObject.GetComponent<Image>(); }
		}
	}

	/// <summary>A button: a click on an active, enabled, interactable button runs onClick.</summary>
	public class Button : Selectable, IPointerClickHandler
	{
		/// <summary>The event type of onClick.</summary>
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent m_onClick = new ButtonClickedEvent();

		/// <summary>Runs when the button is clicked.</summary>
		public ButtonClickedEvent onClick
		{
			get { return m_onClick; }
			set { m_onClick = value; }
		}

		/// <summary>Runs onClick when the button is active, enabled and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable)
				return;
			m_onClick.Invoke();
		}
	}

	/// <summary>A slider with a value in [0, 1].</summary>
	public class Slider : Selectable
	{
		/// <summary>The event type of onValueChanged.</summary>
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_value;
		SliderEvent m_onValueChanged = new SliderEvent();

		/// <summary>The value, clamped to [0, 1]; setting a different value fires onValueChanged.</summary>
		public float value
		{
			get { return m_value; }
			set
			{
				float clamped = Mathf.Clamp01(value);
				if (m_value == clamped)
					return;
				m_value = clamped;
				m_onValueChanged.Invoke(clamped);
			}
		}

		/// <summary>Fires with the new value when value changes.</summary>
		public SliderEvent onValueChanged
		{
			get { return m_onValueChanged; }
		}
	}
}
