// Stand-in for UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button, ScrollRect), written for this
// project. Plain stand-in, not Unity's code: components keep their state (nothing is drawn); Button and ScrollRect
// react to the pointer events the host sends them (see UnityEngine.EventSystems.ExecuteEvents).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        float fill = 1f;
        /// <summary>Kept in [0, 1].</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null) return;
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { ColorTint, SpriteSwap }

        public Transition transition = Transition.ColorTint;
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        public virtual bool IsInteractable() => interactable;

        /// <summary>A press on an active, interactable selectable selects it.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            EventSystem es = EventSystem.current;
            if (es != null) es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Calls onClick when the button is active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    /// <summary>Dragging moves the content by the pointer's travel since the press: across, and up or down when vertical.</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool vertical = true;

        [System.NonSerialized] Vector2 startContent;
        [System.NonSerialized] Vector2 startPointer;
        [System.NonSerialized] bool dragging;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            startContent = content.anchoredPosition;
            startPointer = eventData.position;
            dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !IsActive() || content == null) return;
            Vector2 travel = eventData.position - startPointer;
            Vector2 p = startContent;
            p.x += travel.x;
            if (vertical) p.y += travel.y;
            content.anchoredPosition = p;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }
}
