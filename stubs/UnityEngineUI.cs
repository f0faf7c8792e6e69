// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement): the controls the
// game's screens use, with press, click and value events; scenes built from recipes the host
// registers. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    /// <summary>Best fit has no font here: it uses the largest size the text allows.</summary>
    public class TextGenerator
    {
        internal UI.Text owner;
        public int fontSizeUsedForBestFit => owner.resizeTextMaxSize;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToList()) call(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> call in listeners.ToList()) call(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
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
        private TextGenerator generator;
        public string text = string.Empty;
        public int resizeTextMaxSize = 40;
        public TextGenerator cachedTextGenerator => generator ?? (generator = new TextGenerator { owner = this });
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    /// <summary>A press goes through DoStateTransition Pressed, the release through Normal, then the click.</summary>
    public class Selectable : Behaviour
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        public bool interactable = true;
        public SpriteState spriteState;

        public bool IsActive() => isActiveAndEnabled;

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        /// <summary>
        /// The event data is ignored here, so every pointer button presses the control; Unity's
        /// Selectable reacts only to the left mouse button.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactable) DoStateTransition(SelectionState.Pressed, false);
        }

        /// <summary>
        /// The release moves to Normal without checking interactable; Unity re-evaluates the state
        /// instead, and that state stays Disabled for a control that is not interactable.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) => DoStateTransition(SelectionState.Normal, false);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button clicks here, while Unity's Button.OnPointerClick returns early for
        /// anything but the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && IsActive()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool value = true;

        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && IsActive()) isOn = !isOn;
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Scenes are recipes the host registers; loading one drops the objects that were not kept across loads.</summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string active;
        private static string pending;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>As in Unity, the scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            // An unregistered name throws here; Unity logs an error for a scene missing from the
            // build and loads nothing.
            if (!scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) Engine.DestroyNow(root);
            Engine.timers.RemoveAll(t => t.owner == null);
            Engine.coroutines.RemoveAll(c => c.owner.destroyed);
            active = name;
            Engine.BuildAll(scenes[name], false);
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = null;
            pending = null;
        }
    }
}
