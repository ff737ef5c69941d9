// Stand-in for UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button, Toggle, ToggleGroup, Dropdown, ScrollRect, layout groups) and UnityEngine's RectTransform, CanvasGroup and ICanvasRaycastFilter: the engine can't run here; they keep their values and invoke their listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A UI transform. Simplified layout: anchoredPosition is the local x/y position, and the rect is
    /// sizeDelta centred on the pivot (anchors together, pivot in the middle).
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        public Rect rect => new Rect(-m_SizeDelta.x * 0.5f, -m_SizeDelta.y * 0.5f, m_SizeDelta.x, m_SizeDelta.y);
    }

    /// <summary>Alpha and interaction flags for a UI subtree; Selectable.IsInteractable honours interactable.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        /// <summary>Fades the drawn alpha; nothing is drawn here, so the target alpha is kept at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;
        private Sprite m_OverrideSprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        /// <summary>The sprite shown: the override when set, else sprite.</summary>
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }

        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    [Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite m_HighlightedSprite;

        public Sprite highlightedSprite { get => m_HighlightedSprite; set => m_HighlightedSprite = value; }
    }

    /// <summary>A UI control that can be selected and made non-interactable.</summary>
    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        /// <summary>Interactable itself and not inside a CanvasGroup that is not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        private static readonly List<Selectable> enabledSelectables = new List<Selectable>();

        protected override void OnEnable() { base.OnEnable(); enabledSelectables.Add(this); }
        protected override void OnDisable() { enabledSelectables.Remove(this); base.OnDisable(); }

        /// <summary>The nearest enabled, interactable selectable lying in the direction (on screen x/y) from this one, or null.</summary>
        public Selectable FindSelectable(Vector3 direction)
        {
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable other in enabledSelectables)
            {
                Vector3 delta = other.transform.position - transform.position;
                float along = Vector3.Dot(direction.normalized, delta);
                if (other == this || !other.IsInteractable() || along <= 0f) continue;
                float score = along / delta.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = other; }
            }
            return best;
        }

        /// <summary>Makes this the event system's current selection.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>Invokes onClick when clicked (a pointer click event) or submitted, if active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();

        private void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    /// <summary>An on/off control. Setting isOn to a new value invokes onValueChanged; in a group, turning one on turns the others off.</summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (value == null) return;
                if (!value.toggles.Contains(this)) value.toggles.Add(this);
                if (m_IsOn) value.TurnOthersOff(this);
            }
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.TurnOthersOff(this);
                m_OnValueChanged.Invoke(value);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Flip();
        public virtual void OnSubmit(BaseEventData eventData) => Flip();

        private void Flip()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on && t) t.isOn = false;
        }
    }

    /// <summary>
    /// A choice among text options; setting value to a new index invokes onValueChanged and hides the
    /// list. A click shows the list: a copy of the template named "Dropdown List" under the dropdown,
    /// whose ScrollRect content holds, after the template's item (its first child, kept hidden), a copy
    /// of it for each option, one below the other, the chosen one on and selected.
    /// </summary>
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private RectTransform m_Template;
        private DropdownEvent m_OnValueChanged = new DropdownEvent();
        private GameObject list;

        public List<OptionData> options { get => m_Options; set => m_Options = value ?? new List<OptionData>(); }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Clamped to the options; ignored while there are none.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Options.Count == 0) return;
                int v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
                if (list != null) Destroy(list);
                list = null;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || list != null || m_Template == null) return;
            list = Instantiate(m_Template.gameObject, transform);
            list.name = "Dropdown List";
            RectTransform content = list.GetComponent<ScrollRect>().content;
            GameObject item = content.GetChild(0).gameObject;
            float height = ((RectTransform)item.transform).sizeDelta.y;
            content.sizeDelta = new Vector2(content.sizeDelta.x, height * m_Options.Count);
            list.SetActive(true);
            for (int i = 0; i < m_Options.Count; i++)
            {
                int index = i;
                GameObject copy = Instantiate(item, content);
                copy.name = "Item " + i + ": " + m_Options[i].text;
                copy.transform.localPosition = new Vector3(0f, -(i + 0.5f) * height, 0f);
                copy.SetActive(true);
                copy.GetComponentInChildren<Text>().text = m_Options[i].text;
                Toggle toggle = copy.GetComponent<Toggle>();
                toggle.isOn = i == m_Value;
                toggle.onValueChanged.AddListener(on => value = index);
                if (toggle.isOn) toggle.Select();
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string o in options) m_Options.Add(new OptionData(o));
        }
    }

    /// <summary>
    /// A scroll view. The normalized positions are derived from where content sits in the viewport
    /// (0 = left/bottom edge shown, 1 = right/top edge shown) when content is larger; otherwise they
    /// are kept as set.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        private Vector2 normalized;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }

        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(0, value); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(1, value); }

        private RectTransform View => m_Viewport != null ? m_Viewport : transform as RectTransform;

        private bool Scrollable(int axis, out float contentSize, out float viewSize)
        {
            contentSize = viewSize = 0f;
            if (m_Content == null || View == null) return false;
            contentSize = axis == 0 ? m_Content.rect.width : m_Content.rect.height;
            viewSize = axis == 0 ? View.rect.width : View.rect.height;
            return contentSize > viewSize;
        }

        private float GetNormalized(int axis)
        {
            if (!Scrollable(axis, out float c, out float v)) return axis == 0 ? normalized.x : normalized.y;
            float pos = axis == 0 ? m_Content.anchoredPosition.x : m_Content.anchoredPosition.y;
            return (c * 0.5f - v * 0.5f - pos) / (c - v);
        }

        private void SetNormalized(int axis, float value)
        {
            if (axis == 0) normalized.x = value; else normalized.y = value;
            if (!Scrollable(axis, out float c, out float v)) return;
            float pos = c * 0.5f - v * 0.5f - value * (c - v);
            Vector2 p = m_Content.anchoredPosition;
            m_Content.anchoredPosition = axis == 0 ? new Vector2(pos, p.y) : new Vector2(p.x, pos);
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
