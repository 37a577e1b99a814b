// A plain stand-in for the Unity engine: the components and assets that the scripts use. There is no
// renderer, physics solver or sound device: the host reports triggers, and sounds are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    /// <summary>
    /// Each physics frame moves its transform by velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;

        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// Only parameters and the events the host gives them: when a bool turns true, or a trigger is
    /// set, the event's function is sent to the object after its seconds of scaled time.
    /// </summary>
    public class Animator : Behaviour
    {
        private List<string> trueBools = new List<string>();
        private List<(string parameter, float seconds, string function)> events = new List<(string, float, string)>();

        public void AddEvent(string parameter, float seconds, string function) => events.Add((parameter, seconds, function));

        public bool GetBool(string name) => trueBools.Contains(name);

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
            {
                trueBools.Add(name);
                SetTrigger(name);
            }
            else if (!value)
            {
                trueBools.Remove(name);
            }
        }

        public void SetTrigger(string name)
        {
            foreach ((string parameter, float seconds, string function) in events.Where(e => e.parameter == name))
            {
                Engine.Schedule(2, seconds, this, () => gameObject.SendMessage(function));
            }
        }
    }

    /// <summary>
    /// Prints what it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Debug.Log("music: " + clip?.name);

        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip?.name);
    }

    /// <summary>
    /// Reads Resources/path.json beside the program: components by type name and their fields. A
    /// field of an object type holds a resource path, a Sprite field a sprite's name.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        private static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!loaded.TryGetValue(path, out GameObject asset) && File.Exists(file))
            {
                asset = Engine.Asset(() => new GameObject(Path.GetFileName(path)));
                loaded[path] = asset;
                foreach (KeyValuePair<string, JsonNode> component in JsonNode.Parse(File.ReadAllText(file)).AsObject())
                {
                    Type componentType = AppDomain.CurrentDomain.GetAssemblies()
                        .Select(a => a.GetType(component.Key) ?? a.GetType("UnityEngine." + component.Key)).First(t => t != null);
                    Component c = asset.Add(componentType);
                    foreach (KeyValuePair<string, JsonNode> field in component.Value.AsObject())
                    {
                        FieldInfo f = componentType.GetField(field.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        f.SetValue(c, f.FieldType == typeof(Sprite) ? new Sprite { name = (string)field.Value }
                            : typeof(Object).IsAssignableFrom(f.FieldType) ? Load((string)field.Value, f.FieldType)
                            : field.Value.Deserialize(f.FieldType));
                    }
                }
            }
            return asset == null || type == typeof(GameObject) ? asset : asset.components.FirstOrDefault(type.IsInstanceOfType);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The host registers each scene's builder by name.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadSceneAsync(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg) => calls.ToList().ForEach(c => c(arg));
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// What an input action carries, as PlayerInput's Send Messages hands it on.
    /// </summary>
    public class InputValue
    {
        private object value;

        public InputValue(object value) => this.value = value;

        public TValue Get<TValue>() => (TValue)value;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit
    }

    public class EventTrigger : Component
    {
        public List<Entry> triggers = new List<Entry>();

        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
