using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen prefab: it loads the scene that it is given.
/// </summary>
public class Loading : MonoBehaviour {

	public void levelName(string name) {
		SceneManager.LoadScene(name);
	}
}
