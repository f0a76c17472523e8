using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene in the background and keeps its progress, 0 to 1, for the loading bar.
/// </summary>
public class SceneLoader : MonoBehaviour {
	public float loadingProgress;

	public void loadLevel(string sceneName){
		StartCoroutine (loadAsync (sceneName));
	}

	IEnumerator loadAsync(string sceneName){
		AsyncOperation operation = SceneManager.LoadSceneAsync (sceneName);
		while (!operation.isDone) {
			loadingProgress = operation.progress;
			yield return null;
		}
		loadingProgress = 1f;
	}
}
