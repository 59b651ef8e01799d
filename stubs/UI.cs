// Stand-in for Unity's UI package (UnityEngine.UI) and its events (UnityEngine.Events): Text, Image,
// RawImage and Button with onClick, as the game and its start use them. Nothing is drawn; the start
// prints the screen from these components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }

        /// <summary>For a copied object: listeners on the original's components call the copy's.</summary>
        internal UnityEvent Remapped(Dictionary<Object, Object> map)
        {
            UnityEvent copy = new UnityEvent();
            foreach (UnityAction call in listeners)
            {
                Object target;
                copy.listeners.Add(call.Target is Object o && map.TryGetValue(o, out target)
                    ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, call.Method)
                    : call);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Vector4.one;
    }

    public class RawImage : Behaviour
    {
        public Color color = Vector4.one;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
