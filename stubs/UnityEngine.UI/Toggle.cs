// Stand-in for Unity UI's Toggle and ToggleGroup: an on/off switch, one-of-many within a group.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        /// <summary>Setting a group registers this toggle with it.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.Unregister(this);
                m_Group = value;
                if (m_Group != null)
                    m_Group.Register(this);
            }
        }

        /// <summary>
        /// A new value is stored; turning on inside a group turns the group's others off first
        /// (each firing its own event), then onValueChanged fires. The same value does nothing.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (m_IsOn && m_Group != null)
                {
                    m_Group.Register(this);
                    m_Group.TurnOthersOff(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        void OnEnable()
        {
            // A copied toggle points at its group through the copied field; make sure it is known.
            if (m_Group != null)
                m_Group.Register(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable)
                return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff)
                return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
                toggles.Add(toggle);
        }

        internal void Unregister(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle toggle in toggles.ToArray())
            {
                if (toggle != on && toggle.group == this)
                    toggle.isOn = false;
            }
        }
    }
}
