// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene), written for this project. Plain stand-in, not
// Unity's code. A load is applied at the end of the frame: every object not kept by DontDestroyOnLoad is
// destroyed (OnDisable/OnDestroy as Unity calls them), then the build that the host registered under that index
// (Engine.RegisterScene) creates the new scene's objects.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
