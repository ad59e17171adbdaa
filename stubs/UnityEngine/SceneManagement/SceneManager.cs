// Stand-in for UnityEngine.SceneManagement: scenes are registered builders (see StandIn.Engine);
// loads happen at the end of the frame.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sActiveScene };

        public static void LoadScene(string sceneName) => Engine.QueueScene(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueScene(sceneName, true);
    }
}
