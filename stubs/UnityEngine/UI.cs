// Stand-in for the Unity engine: the UI components, UnityEvent and the EventSystem (nothing is drawn; taps come from the host).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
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

    public class Image : Graphic
    {
        public Sprite sprite;
        private Sprite overriding;

        public Sprite overrideSprite
        {
            get { return overriding != null ? overriding : sprite; }
            set { overriding = value; }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (Component component in World.components)
                {
                    EventSystem eventSystem = component as EventSystem;
                    if (eventSystem != null && eventSystem.isLive)
                    {
                        return eventSystem;
                    }
                }
                return null;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return Input.overUI;
        }

        /// <summary>
        /// Both overloads read a single host flag and ignore the pointer id, unlike Unity, which
        /// tests the given pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Input.overUI;
        }
    }
}
