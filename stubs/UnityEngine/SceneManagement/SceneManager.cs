// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager, as this project calls it.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    // The scene is built from Application.dataPath + "/Scenes/" + name + ".txt". As in Unity, the load
    // happens at the end of the frame (LoadScene) or in a later frame (LoadSceneAsync, once
    // allowSceneActivation is true), not inside the call. Player tells the current scene's name.
    public class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestSceneLoad(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestSceneLoad(sceneName, operation);
            return operation;
        }
    }
}
