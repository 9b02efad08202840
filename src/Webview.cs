/*
 * Drives the main web view and the jump from web pages into the replay scene. Start loads the
 * saved page if one exists and a default address otherwise, and the view is shown only once
 * loading completes. A launchScene message saves the current page in a static field, stores the
 * two data file paths in PlayerPrefs and fades out to the chosen scene. When this scene starts
 * again, Start returns to the saved page.
 */
using UnityEngine;
using System.Collections;

public class Webview : MonoBehaviour {

	/// <summary>
	/// Static, so it survives scene loads. It is cleared once used, so a later start goes to the
	/// default page.
	/// </summary>
	static string currentURL = string.Empty;
	UniWebView webview;
		
	private void Start () {
		// Force the screen to be rotatable
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		webview = GetComponent<UniWebView>();
		
		// Listen to the webview events
		webview.OnLoadComplete += HandleOnLoadComplete;
		webview.OnReceivedMessage += HandleOnReceivedMessage;
		webview.OnEvalJavaScriptFinished += HandleOnEvalJavaScriptFinished;
		webview.OnWebViewShouldClose += HandleOnWebViewShouldClose;
		
		// Set the initial URL for the webview
		string url = "http://365app.example/";
		if (currentURL != string.Empty) {
			url = currentURL;
			currentURL = string.Empty;
		}
		
		Debug.Log("Loading URL in WebView: " + url);
		
		webview.url = url;

		// Auto-show is off because HandleOnLoadComplete shows the view itself, whether or not
		// loading succeeded.
		webview.autoShowWhenLoadComplete = false;
		webview.Load();
	}
	
	private bool HandleOnWebViewShouldClose (UniWebView webView) {
		// Returning false declines every close request from the view.
		return false;
	}
	
	private void HandleOnEvalJavaScriptFinished (UniWebView webView, string result) {
	}

	private void HandleOnLoadComplete (UniWebView webView, bool success, string errorMessage) {
		webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	
	private void HandleOnReceivedMessage (UniWebView webView, UniWebViewMessage message) {
		
		if (string.Equals(message.path, "launchScene")) {
			
			// Save the current URL so that we can return to it later
			Debug.Log("Current URL in WebView: " + webview.currentUrl);
			currentURL = webview.currentUrl;
			
			// Launch a new Unity scene
			string scene = message.args["scene"];
			string levelToLoad = string.Empty;
			// Only "replay" maps to a scene. Any other value leaves levelToLoad empty.
			if (scene == "replay") {
				levelToLoad = "BaseballField2";
			}
			
			string dataFile = WWW.UnEscapeURL(message.args["dataFileBOX"]);
			// An empty path removes the stored key, so no value from an earlier launch remains
			// under it.
			if (string.IsNullOrEmpty(dataFile)) {
				PlayerPrefs.DeleteKey("dataFileBOX");
			} else {
				PlayerPrefs.SetString("dataFileBOX", dataFile);
			}
			
			dataFile = WWW.UnEscapeURL(message.args["dataFilePAC"]);
			if (string.IsNullOrEmpty(dataFile)) {
				PlayerPrefs.DeleteKey("dataFilePAC");
			} else {
				PlayerPrefs.SetString("dataFilePAC", dataFile);
			}
			StartCoroutine(fadeOutToScene(levelToLoad));
		}
	}
	
	private IEnumerator fadeIn() {
		
		Debug.Log("4");
		
		float sceneTime = GameObject.Find("Fader").GetComponent<Fader>().BeginFade(-1);
		yield return new WaitForSeconds(sceneTime);
		
		Debug.Log("5");
	}
	
	private IEnumerator fadeOutToScene(string scene) {
		// BeginFade returns the wait time, so the scene loads only after the fade finishes.
		float sceneTime = GameObject.Find("Fader").GetComponent<Fader>().BeginFade(1);
		yield return new WaitForSeconds(sceneTime);
		
		Application.LoadLevel(scene);
	}
	
	private void Update () {
	}
	
}
