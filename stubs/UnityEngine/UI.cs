// Stand-in for Unity's UI, events, EventSystems and Playables, from what src calls. Nothing is drawn:
// the host reads the texts and values. Setting a value raises onValueChanged only when it changes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            Array.ForEach(calls.ToArray(), Engine.Run);
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in calls.ToArray())
            {
                Engine.Run(() => call(arg));
            }
        }

        // A control's value is set; its listeners hear of it only when it changes
        internal void Change(ref T0 current, T0 value)
        {
            if (!EqualityComparer<T0>.Default.Equals(current, value))
            {
                current = value;
                Invoke(value);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Behaviour
    {
        /// <summary>
        /// Unity's Image clamps fillAmount to 0 through 1; this field takes any value.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        private int current;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            // Unity's Dropdown clamps the index to the range of options; this stub keeps any int,
            // even past the list's end.
            set => onValueChanged.Change(ref current, value);
        }
    }

    public class Slider : Behaviour
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            // Unity's Slider clamps the value between its minimum and maximum (0 and 1 by
            // default); this stub stores any float as given.
            set => onValueChanged.Change(ref current, value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Playables
{
    // Plays when it is shown; raises stopped when its duration has run
    public class PlayableDirector : Behaviour
    {
        public double duration;
        public double time;
        public event Action<PlayableDirector> stopped;

        internal override void OnShow()
        {
            time = 0;
        }

        internal override void OnFrame()
        {
            if (time < duration)
            {
                time += Time.deltaTime;
                if (time >= duration)
                {
                    stopped?.Invoke(this);
                }
            }
        }
    }
}
