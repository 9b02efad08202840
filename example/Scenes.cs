// The scenes, in build order, built in code as their scene files would hold them: the objects,
// their components, the field values an inspector would set and the buttons' wiring.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void Register() {
		Engine.AddScene("Intro", Intro);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("BaseballField2", BaseballField2);
		Engine.AddScene("Top", Top);
		Engine.AddScene("LocalHTML", LocalHTML);
		Engine.AddScene("Cube", Cube);
	}

	static void Intro() {
		new GameObject("IntroVideo").AddComponent<IntroVideo>();
	}

	static void MainMenu() {
		AddFader();
		AddWebView();
	}

	static void Top() {
		TopSceneManager manager = new GameObject("TopSceneManager").AddComponent<TopSceneManager>();
		manager.countDownText = AddText("CountDown", null);
		manager.webview = AddWebView();
		manager.webview.SetActive(false);
		AddFader();
		Navigator navigator = new GameObject("Navigator").AddComponent<Navigator>();
		AddButton("LocalHTML", () => navigator.NavigateTo(4), null);
		AddButton("Cube", () => navigator.NavigateTo(5), null);
	}

	static void LocalHTML() {
		LocalHTMLSceneManager manager = new GameObject("LocalHTMLSceneManager").AddComponent<LocalHTMLSceneManager>();
		manager.fileName = "local.html";
		manager.htmlText = "<html><body><h1>Local HTML</h1><p>Loaded from a string.</p></body></html>";
		AddButton("LoadFromFile", manager.LoadFromFile, null);
		AddButton("LoadFromText", manager.LoadFromText, null);
	}

	static void Cube() {
		GameObject demo = new GameObject("UniWebDemo");
		UniWebDemo controller = demo.AddComponent<UniWebDemo>();
		controller.webView = demo.AddComponent<UniWebView>();
		GameObject cube = new GameObject("Cube");
		cube.AddComponent<BoxCollider>();
		cube.AddComponent<UniWebViewCube>().webViewDemo = controller;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(5f, 0f, 0f);
		target.AddComponent<BoxCollider>();
	}

	static void BaseballField2() {
	}

	static void AddFader() {
		new GameObject("Fader").AddComponent<Fader>().fadeOutTexture = new Texture2D(1, 1);
	}

	static GameObject AddWebView() {
		GameObject web = new GameObject("WebView");
		web.AddComponent<UniWebView>();
		web.AddComponent<Webview>();
		return web;
	}

	static GameObject Child(string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static Text AddText(string name, Transform parent) {
		return Child(name, parent).AddComponent<Text>();
	}

	static Button AddButton(string name, Action onClick, Transform parent) {
		GameObject go = Child(name, parent);
		go.AddComponent<CanvasRenderer>();
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}
}
