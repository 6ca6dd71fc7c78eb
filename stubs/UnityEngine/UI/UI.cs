// Stand-in for Unity's UnityEngine.UI (uGUI): the components hold their values (text, sprite, color, fill,
// interactable, isOn, value...) and a button's onClick runs its listeners for real; nothing is drawn or laid out.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material assigned;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        // As in Unity, a graphic with no material of its own answers the shared default UI material.
        public virtual Material material
        {
            get { return assigned != null ? assigned : (defaultMaterial != null ? defaultMaterial : (defaultMaterial = new Material { name = "Default UI Material" })); }
            set { assigned = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public float alphaHitTestMinimumThreshold { get; set; }

        float fill = 1f;

        // The sprite's own size, as Unity sets it.
        public override void SetNativeSize()
        {
            if (sprite != null && sprite.rect.width > 0) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public override void SetNativeSize()
        {
            if (texture != null && texture.width > 0) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string value = "";

        public string text { get { return value; } set { this.value = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        // No font metrics here: a line is fontSize high, and the text has as many lines as it holds.
        public float preferredHeight { get { return value.Length == 0 ? 0f : value.Split('\n').Length * fontSize; } }
    }

    public class Selectable : UIBehaviour
    {
        Graphic target;

        public bool interactable { get; set; } = true;

        // Unity points a selectable at the image on its own object; so does the stand-in, unless set.
        public Image image
        {
            get
            {
                if (target == null) target = GetComponent<Image>();
                return target as Image;
            }
            set { target = value; }
        }

        // There is no focus here: selecting does nothing.
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
    }

    public class Toggle : Selectable
    {
        bool on = true;

        // The group that this toggle belongs to, as the scene sets it: turning one on turns the others off.
        public ToggleGroup group;

        public bool isOn
        {
            get { return on; }
            set
            {
                on = value;
                if (value && group != null)
                    foreach (var other in group.Members().Where(t => t != this)) other.on = false;
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal IEnumerable<Toggle> Members()
        {
            return Host.LiveObjects.OfType<Toggle>().Where(t => t && t.group == this).ToArray();
        }

        public IEnumerable<Toggle> ActiveToggles() { return Members().Where(t => t.isOn); }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        string value = "";
        SubmitEvent endEdit = new SubmitEvent();

        public int characterLimit { get; set; }

        // The text that shows what is typed (the scene's child "textComponent"; the code may read it instead).
        public Text textComponent { get; set; }

        public string text
        {
            get { return value; }
            set
            {
                var v = value ?? "";
                this.value = characterLimit > 0 && v.Length > characterLimit ? v.Substring(0, characterLimit) : v;
                if (textComponent != null) textComponent.text = this.value;
            }
        }

        public SubmitEvent onEndEdit { get { return endEdit; } set { endEdit = value; } }
    }

    public class Dropdown : Selectable
    {
        public int value { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float minHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class Mask : UIBehaviour { }

    public class CanvasScaler : UIBehaviour { }

    public class Shadow : UIBehaviour { }

    // Nothing is laid out here: a rebuild has nothing to do.
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
