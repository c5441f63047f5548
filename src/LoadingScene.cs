/*
 * Loads the named scene by a direct call to Unity's SceneManager.
 */
using UnityEngine.SceneManagement;

public static class LoadingScene {
	public static void LoadScene(string SceneName) {
		SceneManager.LoadScene(SceneName);
	}
}
