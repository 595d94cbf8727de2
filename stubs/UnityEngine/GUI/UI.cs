// Stand-in of the Unity engine: uGUI components (values kept, listeners called).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }

		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = new Color(1f, 1f, 1f, 1f),
			highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
			selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
		};
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>Setting a different value calls onValueChanged; turning it on turns the group's other toggles off. In a group
		/// (which, as Unity's by default, allows no switching off) the last toggle on stays on and calls onValueChanged(true).</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && (value || !m_Group.m_Toggles.Exists(t => t.m_IsOn)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.m_Toggles.Remove(this);
				m_Group = value;
				if (m_Group != null) m_Group.m_Toggles.Add(this);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> m_Toggles = new List<Toggle>();

		/// <summary>Turns off the group's toggles other than the one given.</summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_Toggles)
				if (other != toggle) other.isOn = false;
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;

		/// <summary>Kept within minValue..maxValue; a different value calls onValueChanged.</summary>
		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
