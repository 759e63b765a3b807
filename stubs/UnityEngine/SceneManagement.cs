// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). Scenes are built in code by
// what the start registers for each name.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Not Unity's: the start registers how each scene is built.
		/// </summary>
		public static void RegisterScene(string sceneName, Action build)
		{
			Engine.scenes[sceneName] = build;
		}

		/// <summary>
		/// On the next frame, destroys every object not kept with DontDestroyOnLoad and builds the
		/// scene.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.sceneToLoad = sceneName;
			Engine.loadOperation = new AsyncOperation();
			return Engine.loadOperation;
		}
	}
}
