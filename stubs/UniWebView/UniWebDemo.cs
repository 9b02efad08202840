// Stand-in for the plug-in's demo controller, which src/UniWebViewCube.cs calls: it shows the
// cube's hit time, and whether it was the first hit, in its web view.
using UnityEngine;

public class UniWebDemo : MonoBehaviour {
	public UniWebView webView;

	public void ShowAlertInWebview(float time, bool first) {
		webView.LoadHTMLString("<p>Hit the target after " + time.ToString("0.00") + " s; first hit: " + first + "</p>", null);
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
}
