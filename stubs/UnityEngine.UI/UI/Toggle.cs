// Stand-in for the Unity engine's Toggle and ToggleGroup (UnityEngine.UI): written from the game's calls.
// Setting isOn changes the value and raises onValueChanged only when it changes. In a group only one
// toggle is on: turning one on turns the others off; turning off the last one on is refused unless the
// group allows switching off. A click (or submit) on an active, interactable toggle turns it on, or
// flips it when it has no group or the group allows switching off.
// A toggle that NotifyToggleOn is given joins that group (in a view the toggles a panel hands to its
// group are that group's members).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                SetGroup(value);
                if (m_IsOn && m_Group != null && IsActive())
                    m_Group.NotifyToggleOn(this);
            }
        }

        internal void SetGroup(ToggleGroup value)
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            m_Group = value;
            if (m_Group != null && IsActive())
                m_Group.RegisterToggle(this);
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
                return;
            bool inGroup = m_Group != null && IsActive();
            if (!value && inGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
                return;
            m_IsOn = value;
            if (value && inGroup)
                m_Group.NotifyToggleOn(this, sendCallback);
            if (sendCallback)
                m_OnValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                    m_Group.NotifyToggleOn(this);
            }
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            base.OnDisable();
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private List<Toggle> m_Toggles = new List<Toggle>();

        private List<Toggle> Toggles
        {
            get
            {
                if (m_Toggles == null)
                    m_Toggles = new List<Toggle>();
                m_Toggles.RemoveAll(t => t == null);
                return m_Toggles;
            }
        }

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!Toggles.Contains(toggle))
                Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            Toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return Toggles.Exists(t => t != toggle && t.isOn);
        }

        /// <summary>Turns every other toggle of the group off (their onValueChanged raised if sendCallback).</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null)
                return;
            if (toggle.group != this)
                toggle.SetGroup(this);
            RegisterToggle(toggle);
            foreach (Toggle t in Toggles.ToArray())
            {
                if (t != toggle)
                    t.Set(false, sendCallback);
            }
        }
    }
}
