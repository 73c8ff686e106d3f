// Stand-in for the Unity engine's UI components, UnityEvent and event system (own code; the engine can't run here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners are kept as serialized calls, so a cloned button calls the clone's scripts.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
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

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>
        /// This stub looks up an Image on the same object, whereas Unity returns the target graphic
        /// cast to Image.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent;

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>;

        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (v != m_Text)
                {
                    m_Text = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        // Hit-testing belongs to the renderer, which is not here.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class BaseEventData
    {
        /// <summary>
        /// This stub drops the event system argument, while Unity's event data keeps it to reach
        /// the current input module and selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData(EventSystem eventSystem) : BaseEventData(eventSystem);

    public interface IEventSystemHandler;

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
