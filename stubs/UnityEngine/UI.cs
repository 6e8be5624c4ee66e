// A stand-in for the Unity engine: the UI components and events the game uses (no drawing).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> FListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { FListeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction tCall in FListeners.ToArray()) tCall();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        private float FFill = 1f;

        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float fillAmount
        {
            get { return FFill; }
            set { FFill = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }

        /// <summary>
        /// A null texture gives null here, unlike Unity, whose RawImage then falls back to its
        /// material's texture or to a white texture.
        /// </summary>
        public Texture mainTexture { get { return texture; } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
