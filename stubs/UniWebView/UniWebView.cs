// Stand-in for the UniWebView plug-in (UniWebView, UniWebViewMessage, UniWebViewTransitionEdge).
// A web view is a renderer: this one fetches nothing. It keeps the page it would show and raises
// the plug-in's events when the host acts for the page (a link) or the device (the back button).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge {
	None
}

public class UniWebViewMessage {
	public string path;
	public Dictionary<string, string> args = new Dictionary<string, string>();
}

public class UniWebView : MonoBehaviour {
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public bool toolBarShow;
	public bool autoShowWhenLoadComplete;

	public string currentUrl { get; private set; }

	/// <summary>
	/// What the view shows: its page's URL, or the HTML text it was given.
	/// </summary>
	public string page { get; private set; }

	public bool shown { get; private set; }

	public void Load() {
		currentUrl = url;
		page = url;
		if (OnLoadComplete != null) {
			OnLoadComplete(this, true, null);
		}
		if (autoShowWhenLoadComplete) {
			Show(false, UniWebViewTransitionEdge.None, 0f, null);
		}
	}

	public void LoadHTMLString(string htmlString, string baseUrl) {
		currentUrl = baseUrl;
		page = htmlString;
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction) {
		shown = true;
		Debug.Log("Web view shows " + page);
		if (finishAction != null) {
			finishAction();
		}
	}

	/// <summary>
	/// The host follows a link on the page: a uniwebview:// link becomes a message (its path, and
	/// its query's values as sent); any other URL is loaded.
	/// </summary>
	public void OpenLink(string link) {
		if (!link.StartsWith("uniwebview://")) {
			url = link;
			Load();
			return;
		}
		string[] parts = link.Substring("uniwebview://".Length).Split(new[] { '?' }, 2);
		UniWebViewMessage message = new UniWebViewMessage { path = parts[0] };
		if (parts.Length > 1) {
			foreach (string pair in parts[1].Split('&')) {
				string[] kv = pair.Split(new[] { '=' }, 2);
				message.args[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
			}
		}
		if (OnReceivedMessage != null) {
			OnReceivedMessage(this, message);
		}
	}

	/// <summary>
	/// The device's back button: the view hides only if OnWebViewShouldClose agrees.
	/// </summary>
	public void PressBack() {
		if (OnWebViewShouldClose == null || OnWebViewShouldClose(this)) {
			shown = false;
			Debug.Log("Web view hidden");
		} else {
			Debug.Log("Web view stays open");
		}
	}
}
