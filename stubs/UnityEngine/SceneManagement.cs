// Stand-in for Unity's SceneManagement: LoadScene takes effect at the end of the frame (Engine.cs
// builds the scene that the host registered under that name), then activeSceneChanged fires.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event System.Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        internal static void RaiseActiveSceneChanged(Scene previous, Scene next) { activeSceneChanged?.Invoke(previous, next); }
    }
}
