// Stand-in for UnityEngine.Events, UnityEngine.UI and UnityEngine.EventSystems: UnityEvent with
// its listeners, the UI components the game uses (Text, Image, Button, InputField, Dropdown)
// keeping their state, and EventSystem.current with the object last selected by a click.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        internal override UnityEventBase Copy()
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray())
            {
                try { a(arg0); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        internal override UnityEventBase Copy()
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static readonly EventSystem shared = new EventSystem();
        public static EventSystem current { get { return shared; } }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        public int caretPosition;
        public Text textComponent;
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>A dropdown: a click opens "Dropdown List", copied from its template with an item
    /// (a copy of the template's item, its itemText set) for each option; a click on an item chooses it.</summary>
    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public RectTransform template;
        public Text captionText, itemText;
        GameObject list;
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (options.Count > 0) value = Math.Max(0, Math.Min(options.Count - 1, value));
                if (m_Value == value) return;
                m_Value = value;
                if (captionText != null && options.Count > 0) captionText.text = options[value].text;
                m_OnValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) { Show(); }

        public void Show()
        {
            if (list || template == null || itemText == null) return;
            Transform item = itemText.transform.parent;
            int label = item.children.IndexOf(itemText.transform);
            list = (GameObject)Instantiate(template.gameObject);
            list.name = "Dropdown List";
            list.transform.SetParent(transform, false);
            list.SetActive(true);
            Transform content = list.transform.GetChild(0).GetChild(0);
            content.GetChild(0).gameObject.SetActive(false);
            for (int i = 0; i < options.Count; i++)
            {
                GameObject copy = (GameObject)Instantiate(content.GetChild(0).gameObject);
                copy.name = "Item " + i + ": " + options[i].text;
                copy.transform.SetParent(content, false);
                copy.AddComponent<DropdownItem>().index = i;
                copy.transform.GetChild(label).GetComponent<Text>().text = options[i].text;
                copy.SetActive(true);
            }
        }

        public void Hide()
        {
            if (list) Destroy(list);
            list = null;
        }

        class DropdownItem : MonoBehaviour, IPointerClickHandler
        {
            public int index;
            public void OnPointerClick(PointerEventData eventData)
            {
                Dropdown dropdown = transform.parent.parent.parent.parent.GetComponent<Dropdown>();
                dropdown.value = index;
                dropdown.Hide();
            }
        }
    }
}
