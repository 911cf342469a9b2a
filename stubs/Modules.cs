// Stand-in for Unity's scene loading, UI, events, sorting groups, URP 2D lights and the Input
// System's callback context. It keeps plain state only; it does not render, play sound or
// simulate physics response.

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Records the scene asked for; the current objects are unloaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; }
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightInnerAngle { get; set; }
        public float pointLightOuterRadius { get; set; }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        /// <summary>
        /// What an input event carries: its value and whether the action was performed.
        /// </summary>
        public struct CallbackContext
        {
            private readonly object value;

            public CallbackContext(object value, bool performed)
            {
                this.value = value;
                this.performed = performed;
            }

            public bool performed { get; }

            public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;
        }
    }
}
