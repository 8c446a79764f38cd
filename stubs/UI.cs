// Stand-in for UnityEngine.UI (not Unity): components that hold their values (nothing is drawn);
// Text prints when its text changes; Button runs its onClick listeners when the stand-in's pointer clicks it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value;
                if (!Engine.Building && gameObject != null && gameObject.live)
                    Engine.Print("text " + name + ": " + (value ?? "").Replace("\r", "").Replace("\n", "\\n"));
            }
        }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            internal List<Action> listeners = new List<Action>();

            public int Count { get { return listeners.Count; } }
            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (var l in listeners.ToArray())
                {
                    try { l(); }
                    catch (Exception e) { Engine.Report(e, "Button.onClick"); }
                }
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled) onClick.Invoke();
        }

        // A listener that is a method of a component in the copied tree is bound to the copy, as Unity does
        // for listeners wired in the editor; other listeners are kept as they are.
        internal override void AfterClone(Func<object, object> remap)
        {
            base.AfterClone(remap);
            var copy = new ButtonClickedEvent();
            foreach (var l in onClick.listeners)
            {
                object target = remap(l.Target);
                copy.listeners.Add(ReferenceEquals(target, l.Target) || l.Method.IsStatic ? l : (Action)Delegate.CreateDelegate(typeof(Action), target, l.Method));
            }
            onClick = copy;
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public int constraintCount = 2;
    }

    public class ScrollRect : MonoBehaviour { }
}
