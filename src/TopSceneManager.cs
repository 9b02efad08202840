/*
 * Counts down from 10 once per second on a label, then activates the web view object and stops the
 * repeating call.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopSceneManager : MonoBehaviour {
	
	public GameObject webview;
	public Text countDownText;
	
	private int countDown = 10;
	
	public TopSceneManager() {
	}
	
	private void Start() {
		// The first tick comes after one second, so the label shows 9 first and the view appears
		// after ten seconds.
		InvokeRepeating("Show", 1.0f, 1.0f);
	}
	
	private void Show() {
		countDown--;
		countDownText.text = "Show web view in " + countDown + "s";
		if (countDown == 0) {
			webview.SetActive(true);
			CancelInvoke();
		}
	}
}
