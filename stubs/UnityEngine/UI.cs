// Stand-in of the Unity engine: UI widgets as records, events, scene management and pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
                a();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> a in listeners.ToArray())
                a(arg);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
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
    }

    public class Button : Selectable
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue = 0f, maxValue = 1f;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // Changing minValue or maxValue later leaves the stored value as it is in this
                // stub, unlike Unity, which clamps it again at once; there is no wholeNumbers
                // rounding either.
                float v = Math.Max(minValue, Math.Min(maxValue, value));
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        int current;
        public List<string> options = new List<string>();
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                // Any index is stored here, even one beyond the options, unlike Unity, which
                // clamps it to the option range.
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is replaced after the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);

        /// <summary>Progress reaches 1 over a few frames, then the scene is replaced.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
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
}
