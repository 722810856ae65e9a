/*
 * Loads the BG scene in the background, showing progress through the _Alpha float of m_Progress's
 * shared material until the new scene takes over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {

	public Renderer m_Progress;

	void Start () {
		StartCoroutine(AsynchronousLoad("BG"));
    }

	IEnumerator AsynchronousLoad (string scene) {

		yield return null;

		AsyncOperation ao = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
		ao.allowSceneActivation = false;

		while (! ao.isDone) {
			// Loading halts at 0.9 while activation is held, so dividing by 0.9 maps progress onto
			// 0–1: 0.45 shows as 0.5.
			float progress = Mathf.Clamp01(ao.progress / 0.9f);
			Debug.Log("Loading progress: " + (progress * 100) + "%");

			m_Progress.sharedMaterial.SetFloat("_Alpha", progress);

			if (Mathf.Approximately(ao.progress, 0.9f))
				ao.allowSceneActivation = true;

			yield return null;
		}
	}
}
