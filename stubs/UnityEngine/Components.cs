// Stand-in for the Unity engine: camera, 2D colliders, animator, sprites, audio and particles (plain, nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (Component component in World.components)
                {
                    Camera camera = component as Camera;
                    if (camera != null && camera.isLive && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Ignores the camera's rotation and treats every camera as orthographic, unlike Unity,
        /// which uses the camera's full transform and projection; z here is only the offset along
        /// world z.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2f * orthographicSize * aspect) + 0.5f, offset.y / (2f * orthographicSize) + 0.5f, offset.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size
        {
            get { return Vector2.zero; }
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 otherScale = other.transform.lossyScale;
            Vector2 center = (Vector2)transform.position + offset;
            Vector2 otherCenter = (Vector2)other.transform.position + other.offset;
            float halfWidth = (Size.x * Mathf.Abs(scale.x) + other.Size.x * Mathf.Abs(otherScale.x)) / 2f;
            float halfHeight = (Size.y * Mathf.Abs(scale.y) + other.Size.y * Mathf.Abs(otherScale.y)) / 2f;
            return Mathf.Abs(center.x - otherCenter.x) < halfWidth && Mathf.Abs(center.y - otherCenter.y) < halfHeight;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size
        {
            get { return size; }
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        public class StateEvent
        {
            public string state;
            public float length;
            public string message;
        }

        public float speed = 1f;
        public string state;
        // The state played from its start each time the object is enabled.
        public string defaultState;
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        [SerializeField]
        private List<StateEvent> events = new List<StateEvent>();
        private float stateTime;
        private bool eventSent;

        public void AddEvent(string state, float length, string message)
        {
            StateEvent stateEvent = new StateEvent();
            stateEvent.state = state;
            stateEvent.length = length;
            stateEvent.message = message;
            events.Add(stateEvent);
        }

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(defaultState))
            {
                CrossFade(defaultState, 0f);
            }
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            CrossFade(stateName, transitionDuration, -1, 0f);
        }

        /// <summary>
        /// transitionDuration and layer are ignored and the state switches at once, unlike Unity,
        /// which blends into the new state over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            state = stateName;
            StateEvent stateEvent = FindEvent();
            stateTime = stateEvent == null ? 0f : normalizedTime * stateEvent.length;
            eventSent = false;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = "trigger";
        }

        private StateEvent FindEvent()
        {
            return events.Find(item => item.state == state);
        }

        private void Update()
        {
            StateEvent stateEvent = FindEvent();
            if (stateEvent == null || eventSent)
            {
                return;
            }
            stateTime += Time.deltaTime * speed;
            if (stateTime >= stateEvent.length)
            {
                eventSent = true;
                gameObject.SendMessage(stateEvent.message);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// width and height are dropped here; Unity's Texture2D keeps them as its width and height.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        /// <summary>
        /// The bounds stay centred on zero whatever the pivot, unlike Unity, where the pivot shifts
        /// the bounds' centre.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
            return sprite;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private double startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || World.time < startTime + clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = World.time;
            Debug.Log("AudioSource.Play(" + (clip == null ? "no clip" : clip.name) + ") volume " + volume + (loop ? " loop" : string.Empty));
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// An empty body: nothing stops here, unlike Unity, which stops the system emitting.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
        }
    }
}
