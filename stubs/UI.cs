// Stand-in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems) and events
// (UnityEngine.Events): no drawing, the shown values are kept. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Persistent listeners are those the scene wires; RemoveAllListeners leaves them.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>(), listeners = new List<UnityAction>();
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in persistent.ToArray())
                call();
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>A tap invokes onClick only while the button is interactable.</summary>
    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field with no clamping and no minValue, so any number may be stored. Unity's
        /// Slider instead clamps value through its setter into the range from minValue to maxValue.
        /// </summary>
        public float value, maxValue = 1f;
    }
}
