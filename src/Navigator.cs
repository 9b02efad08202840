/*
 * NavigateTo loads the scene at the given build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navigator : MonoBehaviour {
	
	public Navigator() {
	}
	
	public void NavigateTo(int level) {
		SceneManager.LoadScene(level);
	}
}
