// Stand-in for the Unity engine: UI components, events, scenes and the pixel-perfect camera. The
// screen is printed: a Text that shows on screen, or changes while it shows, prints its text.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        /// <summary>
        /// Takes a System.Action in this stub; Unity's UnityEvent.AddListener takes a UnityAction
        /// delegate.
        /// </summary>
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (Action listener in listeners.ToArray()) listener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void RemoveListener(Action<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> listener in listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (shown == value) return;
                shown = value ?? "";
                if (gameObject.running) Print();
            }
        }

        private void OnEnable() => Print();

        private void Print()
        {
            if (shown.Length > 0) Console.WriteLine($"[{name}] {shown}");
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] private float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>From 0 to 1; a change calls the listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                // The range is fixed at 0 to 1 in this stub, while Unity's Slider clamps to its
                // minValue and maxValue, which default to 0 and 1 but can be changed.
                float clamped = Mathf.Clamp01(value);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        private void OnEnable() => current = this;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>The scene is built at the start of the next frame, from the builder the host registered.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : MonoBehaviour
    {
        public int assetsPPU = 100;
    }
}
