// Stand-in for the Unity engine: UnityEngine.UI selectables (Selectable, ColorBlock, Button, Toggle, ToggleGroup); no tints are drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color disabledColor;
    }

    /// <summary>Holds the state only: no tint transitions are drawn.</summary>
    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public ColorBlock colors { get; set; } = new ColorBlock { disabledColor = new Color32(200, 200, 200, 128) };

        /// <summary>As the editor sets it up: the Image on the same object.</summary>
        public Image image => GetComponent<Image>();

        public virtual bool IsInteractable() => interactable;
    }

    /// <summary>A click invokes onClick when the button is active in the hierarchy and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) OnSubmit(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    /// <summary>A click flips isOn; onValueChanged fires only on a change; a group keeps one toggle on.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private ToggleGroup m_Group = null;
        [SerializeField] private bool m_IsOn;

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        protected override void OnEnable() => SetToggleGroup(m_Group);

        protected override void OnDisable() => SetToggleGroup(null);

        private void SetToggleGroup(ToggleGroup newGroup)
        {
            if (m_Group != null) m_Group.m_Toggles.Remove(this);
            if (newGroup == null || !IsActive()) return;
            if (!newGroup.m_Toggles.Contains(this)) newGroup.m_Toggles.Add(this);
            if (m_IsOn) newGroup.NotifyToggleOn(this);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) OnSubmit(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();

        [field: SerializeField] public bool allowSwitchOff { get; set; }

        protected override void Start() => EnsureValidState();
        protected override void OnEnable() => EnsureValidState();

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in m_Toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        /// <summary>Unless switching off is allowed, one toggle is on; never more than one.</summary>
        public void EnsureValidState()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0) m_Toggles[0].isOn = true;
            Toggle first = m_Toggles.Find(t => t.isOn);
            if (first != null) NotifyToggleOn(first);
        }

        public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);
    }
}
