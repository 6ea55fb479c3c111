// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the load takes effect at the
// frame's end, building the scene that the host registered under that name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
    }
}
