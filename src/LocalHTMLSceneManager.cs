/*
 * Shows an in-app web view that loads either a streaming-asset file named by fileName or the HTML
 * string in htmlText. Both paths go through CreateWebView, which finds or creates a WebView object
 * and its UniWebView component, then call Show right after loading starts.
 */
using UnityEngine;

public class LocalHTMLSceneManager : MonoBehaviour {

	public string fileName;
	public string htmlText;
	
	public LocalHTMLSceneManager() {
	}
	
	public void LoadFromFile() {
		var webview = CreateWebView();
		
		webview.url = UniWebViewHelper.streamingAssetURLForPath(this.fileName);
		webview.Load();
		webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	
	public void LoadFromText() {
		var webview = CreateWebView();
		
		webview.LoadHTMLString(this.htmlText, null);
		webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	
	private UniWebView CreateWebView() {
		// Any scene object already named WebView is reused, so repeated calls share one view.
		var container = GameObject.Find("WebView");
		if (container == null) {
			container = new GameObject("WebView");
		}
		
		// The object's web view is reused; a component is added only when it has none.
		var webview = container.GetComponent<UniWebView>();
		if (webview == null) {
			webview = container.AddComponent<UniWebView>();
		}
		webview.toolBarShow = true;
		
		return webview;
	}
}
