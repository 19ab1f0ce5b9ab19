// Stand-in for Unity's UnityEngine.UI controls (uGUI, part of the Unity engine, which can't run here): Button,
// Toggle and Slider hold their values and send their events; a click is OnPointerClick (or onClick.Invoke()).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// As Unity: a click does nothing on a disabled, inactive or non-interactable control.
		internal bool Clickable() { return isActiveAndEnabled && m_Interactable; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick;
		public ButtonClickedEvent onClick
		{
			get { return UnityEventBase.Own(ref m_OnClick, this); }
			set { m_OnClick = value; if (value != null) value.owner = this; }
		}

		public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleEvent m_OnValueChanged;
		public ToggleEvent onValueChanged
		{
			get { return UnityEventBase.Own(ref m_OnValueChanged, this); }
			set { m_OnValueChanged = value; if (value != null) value.owner = this; }
		}

		// Setting a different value sends onValueChanged with the new value (even on an inactive object, as in Unity).
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}

		public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		float m_Value;
		public float value { get { return m_Value; } set { m_Value = value < 0f ? 0f : value > 1f ? 1f : value; } }
	}
}
