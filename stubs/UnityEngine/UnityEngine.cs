// Stand-in for the Unity engine, the host of these scripts, which is not rebuilt: only the members
// that src/ and example/ call. There is no renderer, event loop, canvas or physics.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public class SerializeField : Attribute {}

    public class Object {
        public string name;

        /// <summary>
        /// Here destruction takes effect at once and does nothing for components. Unity delays it
        /// to the end of the frame and also destroys components passed to it.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.destroyed = true;
                GameObject.scene.Remove(go);
            }
        }

        public static void DontDestroyOnLoad(Object obj) {
            if (obj is GameObject go) go.keep = true;
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new();
        internal bool destroyed, keep;
        private readonly List<Component> components = new();

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component {}

    public class MonoBehaviour : Behaviour {}

    public class Transform : Component {
        private readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public Vector3 position;
        public int childCount => children.Count;

        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public struct Vector3 { public float x, y, z; }

    public struct Vector2 {
        public float x, y;
        public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
    }

    public record struct Color(float r, float g, float b, float a) {
        public static Color white => new(1, 1, 1, 1);
        public static Color grey => new(0.5f, 0.5f, 0.5f, 1);
    }

    public class Sprite : Object {}

    public class SpriteRenderer : Component { public Sprite sprite; }

    public record struct Rect(float x, float y, float width, float height);

    public static class GUI {
        /// <summary>
        /// Prints the text and ignores the rectangle, whereas Unity draws the label at that
        /// position.
        /// </summary>
        public static void Label(Rect position, string text) => Console.WriteLine(text);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        /// <summary>
        /// Uses an environment variable, or the working directory when it is unset. Unity gives a
        /// per-application folder.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? ".";
    }

    public static class JsonUtility {
        private static readonly JsonSerializerOptions options = new() { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // Unloads the current scene.
        public static void LoadScene(int sceneBuildIndex) {
            // Loads nothing and destroys every object not kept, at once. Unity loads the scene
            // with that build index.
            Console.WriteLine("LoadScene " + sceneBuildIndex);
            foreach (GameObject go in GameObject.scene.ToArray()) {
                if (!go.keep) Object.Destroy(go);
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component { public string text; }

    public class Image : Component { public Color color; }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
        public GameObject pointerEnter;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
