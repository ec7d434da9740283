// Stand-in for the Unity engine's InputField (UnityEngine.UI): written from the game's calls.
// There is no keyboard: the player's typing is `text = ...` (raises onValueChanged when the text
// changes, as a code assignment does in the engine); ending the edit (Return) is a submit event
// (ExecuteEvents.submitHandler, OnSubmit), which raises onEndEdit with the text. SubmitText(value)
// (stand-in control) does both: types value, then ends the edit. Neither works on an inactive or
// non-interactable field.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v)
                    return;
                m_Text = v;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>The player pressed Return: the edit ends and onEndEdit gets the text.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnEndEdit.Invoke(m_Text);
        }

        /// <summary>Stand-in control: the player types value into the field and presses Return.</summary>
        public void SubmitText(string value)
        {
            if (!IsActive() || !IsInteractable())
                return;
            text = value;
            OnSubmit(null);
        }
    }
}
