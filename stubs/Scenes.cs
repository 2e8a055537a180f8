// Stands in for the engine's UI text and scene loading.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        static Dictionary<object, (string, Action)> scenes = new();
        static object pending;
        public static string current;

        public static void Register(int index, string name, Action build) => scenes[index] = scenes[name] = (name, build);
        public static void LoadScene(int index) => pending = index;
        public static void LoadScene(string name) => pending = name;

        public static void Load(object scene) {
            // Clears every object, unlike Unity, where objects marked DontDestroyOnLoad survive a
            // scene load.
            Engine.objects.Clear();
            pending = null;
            (current, var build) = scenes[scene];
            build();
        }

        public static void EndFrame() {
            if (pending != null) Load(pending);
        }
    }
}
