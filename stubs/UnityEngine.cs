// Stands in for the Unity engine: what src/ calls and the start needs, no renderer.
using System.Reflection;

namespace UnityEngine;

public class HeaderAttribute : Attribute {
    public HeaderAttribute(string header) { }
}

public enum KeyCode { Escape }

public struct Quaternion {
    public static Quaternion identity;
}

public record struct Vector2(float x, float y) {
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z = 0) {
    public static Vector3 down => new(0, -1);
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
}

public record struct Color(float r, float g, float b, float a) {
    public static Color white => new(1, 1, 1, 1);
    public static Color black => new(0, 0, 0, 1);
    public static Color red => new(1, 0, 0, 1);
}

public static class Mathf {
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random {
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Time {
    public static float timeScale = 1;
    /// <summary>
    /// Every frame is a fixed 0.02 s scaled by timeScale, unlike Unity, where deltaTime in Update
    /// is the measured frame time.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public static class Input {
    public static Dictionary<string, float> axes = new();
    public static HashSet<string> held = new(), last = new();
    /// <summary>
    /// Returns the raw value the host set, unlike Unity, where GetAxis smooths keyboard axes over
    /// time.
    /// </summary>
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    public static float GetAxisRaw(string name) => GetAxis(name);
    public static bool GetButtonDown(string name) => held.Contains(name) && !last.Contains(name);
    public static bool GetButtonUp(string name) => !held.Contains(name) && last.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
}

public static class Debug {
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

public static class Application {
    public static bool quit;
    public static void Quit() => quit = true;
}

public class Object {
    public string name;
    /// <summary>
    /// A component here stays true after its GameObject is destroyed, since only GameObjects are
    /// checked against the object list, unlike Unity, where a destroyed object's components also
    /// compare to null.
    /// </summary>
    public static implicit operator bool(Object o) => o != null && (o is not GameObject g || Engine.objects.Contains(g));

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        var map = new Dictionary<object, object>();
        // Every clone shares this one Transform, unlike Unity, where each cloned child keeps its
        // own Transform under the new root.
        var t = new Transform { position = position };
        foreach (var o in Engine.objects.Where(o => o.transform == original.transform).ToList()) {
            var g = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf, transform = t };
            map[o] = g;
            o.components.ForEach(c => g.components.Add((Component)(map[c] = c.MemberwiseClone())));
        }
        foreach (var c in map.Values.OfType<Component>()) {
            foreach (var f in c.GetType().GetFields()) {
                if (f.GetValue(c) is { } v && map.TryGetValue(v, out var copy)) f.SetValue(c, copy);
            }
        }
        Engine.Wake(map.Values.OfType<MonoBehaviour>());
        return (GameObject)map[original];
    }

    /// <summary>
    /// Removes the object at once, together with every object sharing its Transform, unlike Unity,
    /// which destroys after the current update loop.
    /// </summary>
    public static void Destroy(GameObject g) => Engine.objects.RemoveAll(o => o.transform == g.transform);
}

public class GameObject : Object {
    public string tag = "Untagged";
    public bool activeSelf = true, prefab;
    public Transform transform = new();
    public List<Component> components = new();
    public bool live => activeSelf && !prefab && Engine.objects.Contains(this);

    public GameObject(string name, bool prefab = false) {
        (this.name, this.prefab) = (name, prefab);
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.live && o.name == name);

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    public bool awoken, started;
}

public class Transform {
    public Vector3 position;
}

public class Sprite : Object { }

public class SpriteRenderer : Component {
    public Color color = Color.white;
    public Sprite sprite;
}

public class Camera : Behaviour {
    public Color backgroundColor;
    public static Camera main => Engine.objects.FirstOrDefault(o => o.live && o.tag == "MainCamera")?.GetComponent<Camera>();
}

public class Rigidbody2D : Component {
    public Vector2 position => transform.position;
    public void MovePosition(Vector2 p) => transform.position = p;
}

public class Collider2D : Component {
    public Vector2 size = new(1, 1);
    public bool isTrigger;
    public Vector2 min => transform.position + size * -0.5f;
    public Vector2 max => transform.position + size * 0.5f;
}

public struct ContactPoint2D {
    public Vector2 point;
}

public class Collision2D {
    public GameObject gameObject;
    public ContactPoint2D[] contacts;
}

public struct RaycastHit2D {
    public bool hit;
    public static implicit operator bool(RaycastHit2D h) => h.hit;
}

public static class Physics2D {
    // Cast straight down only, past the box that holds the origin.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new() {
        hit = Engine.Live<Collider2D>().Any(c => !c.isTrigger && c.min.x <= origin.x && origin.x <= c.max.x && c.max.y <= origin.y && origin.y - c.max.y <= distance)
    };
}

public static class Engine {
    public static List<GameObject> objects = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static List<T> Live<T>() => objects.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).ToList();

    public static void Call(MonoBehaviour b, string method, params object[] args) {
        if (b.enabled && b.gameObject.live) b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    public static void Wake(IEnumerable<MonoBehaviour> behaviours) {
        foreach (var b in behaviours.Where(b => !b.awoken).ToList()) {
            b.awoken = true;
            Call(b, "Awake");
        }
    }

    public static void Step() {
        Wake(Live<MonoBehaviour>());
        foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started)) {
            b.started = true;
            Call(b, "Start");
        }
        if (Time.timeScale > 0) {
            Live<MonoBehaviour>().ForEach(b => Call(b, "FixedUpdate"));
            Contacts();
        }
        Live<MonoBehaviour>().ForEach(b => Call(b, "Update"));
        Input.last = new(Input.held);
        SceneManagement.SceneManager.EndFrame();
    }

    static void Contacts() {
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in Live<Collider2D>()) {
            foreach (var b in Live<Collider2D>()) {
                Vector2 lo = new(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y)), hi = new(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y));
                if (a.transform == b.transform || lo.x >= hi.x || lo.y >= hi.y) continue;
                now.Add((a, b));
                if (!a.isTrigger && !b.isTrigger) {
                    Send(a, "OnCollisionStay2D", new Collision2D { gameObject = b.gameObject, contacts = [new() { point = (lo + hi) * 0.5f }] });
                } else if (!touching.Contains((a, b))) {
                    Send(a, "OnTriggerEnter2D", b);
                }
            }
        }
        foreach (var (a, b) in touching.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger)) {
            Send(a, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
        }
        touching = now;
    }

    static void Send(Collider2D c, string method, object arg) => c.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, method, arg));
}
