// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: widgets hold their
// values and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>A value widget: setting a new value raises onValueChanged.</summary>
    public class ValueWidget<T> : Selectable
    {
        T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        public T value
        {
            get { return current; }
            set
            {
                T next = Clamp(value);
                if (EqualityComparer<T>.Default.Equals(current, next)) return;
                current = next;
                onValueChanged.Invoke(next);
            }
        }

        protected virtual T Clamp(T v) { return v; }
    }

    public class Slider : ValueWidget<float>
    {
        public float minValue = 0, maxValue = 1;
        protected override float Clamp(float v) { return Mathf.Clamp(v, minValue, maxValue); }
    }

    public class Scrollbar : ValueWidget<float>
    {
        protected override float Clamp(float v) { return Mathf.Clamp01(v); }
    }

    public class Toggle : ValueWidget<bool>
    {
        public bool isOn { get { return value; } set { this.value = value; } }
    }

    public class InputField : Selectable
    {
        public string text = "";
        /// <summary>
        /// Select does nothing here, whereas Unity makes the field the selected object.
        /// </summary>
        public void Select() { }
    }
}
