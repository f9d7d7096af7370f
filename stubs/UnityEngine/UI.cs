// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Button, CanvasScaler) and its events
// (UnityEngine.Events: UnityEvent, UnityAction).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>A copy whose listeners on mapped objects call the objects' copies.</summary>
        internal UnityEvent Remapped(System.Func<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (var call in listeners)
            {
                var target = call.Target == null ? null : map(call.Target);
                copy.listeners.Add(target == null || target == call.Target ? call : (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
