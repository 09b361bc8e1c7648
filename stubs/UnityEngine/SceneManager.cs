// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes by build index, built by the host's builders.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; private set; }

        public int buildIndex { get; private set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Engine.sceneName, Engine.sceneIndex);
        }

        // The switch happens at the end of a frame once allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.LoadAsync(sceneBuildIndex);
        }
    }
}
