// The scenes, in build order, built in code as their scene files would hold them: the objects,
// their components, the field values an inspector would set and the buttons' wiring.
using System;
using System.Collections.Generic;
using BaseballReplay;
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

	/// <summary>
	/// The field, ten pixels to a unit under the top-down camera: home plate at the origin,
	/// second base up the screen, the bases 27 units apart.
	/// </summary>
	static void BaseballField2() {
		AddFader();

		Transform[] spots = { Spot("CameraSpot1", 0f, 40f, 20f, 60f), Spot("CameraSpot2", -25f, 30f, 15f, 45f), Spot("CameraSpot3", 25f, 30f, 15f, 45f) };
		GameObject rig = new GameObject("CameraRig");
		GameObject camera = Child("Main Camera", rig.transform);
		rig.transform.position = spots[0].position;
		rig.transform.rotation = spots[0].rotation;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraPosition cameraPosition = rig.AddComponent<CameraPosition>();
		cameraPosition.cameraPositions = spots;
		rig.AddComponent<CameraTilt>();

		GameController2 game = new GameObject("GameController2").AddComponent<GameController2>();
		game.dataFileDirectory = "ReplayData";
		game.guiSkin = new GUISkin();
		game.gameTitle = string.Empty;
		game.currentCommentaryText = string.Empty;
		game.numberOfOuts = string.Empty;
		game.teamAPitchers = new List<string>();
		game.teamBPitchers = new List<string>();
		game.cameraPosition = cameraPosition;
		game.plates = new[] { Spot("FirstBase", 19f, 0f, 19f, 0f), Spot("SecondBase", 0f, 0f, 38f, 0f), Spot("ThirdBase", -19f, 0f, 19f, 0f), Spot("HomePlate", 0f, 0f, 0f, 0f) };
		AddBox("HomePlateBox", "HomePlate", 0f, 0f, new Vector3(2f, 1f, 2f));
		AddBox("HomeStretch", "HomeStretch", -9.5f, 9.5f, new Vector3(15f, 1f, 15f));
		game.pitcherPlayer = Spot("Pitcher", 0f, 0f, 18f, 0f).gameObject;
		game.pitcherPlayer.SetActive(false);
		game.playerCache = new GameObject[8];
		for (int i = 0; i < game.playerCache.Length; i++) {
			game.playerCache[i] = new GameObject("Player" + (i + 1));
			game.playerCache[i].AddComponent<Player>();
			game.playerCache[i].SetActive(false);
		}
		game.homerunBoard = Spot("HomeRunBoard", 0f, 5f, 62f, 0f).gameObject.AddComponent<Renderer>();
		game.homerunBoard.enabled = false;
		AddAdvert("AdvertLeft", -45f, "Harbor Outfitters: gloves and bats", "http://outfitters.example/");
		AddAdvert("AdvertRight", 45f, "Valley Dairy: the ballpark's ice cream", "http://dairy.example/");

		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		gui.gameController = game;
		gui.labelGameTitle = AddText("GameTitle", null);
		gui.imageInningArrowTop = Child("InningArrowTop", null).AddComponent<Image>();
		gui.imageInningArrowBottom = Child("InningArrowBottom", null).AddComponent<Image>();
		gui.labelCurrentInning = AddText("CurrentInning", null);
		gui.labelCurrentOuts = AddText("CurrentOuts", null);
		gui.labelCommentary = AddText("Commentary", null);
		gui.buttonPlay = AddButton("Play", gui.clickPlay, null);
		gui.buttonPlay.transform.position = new Vector3(1180f, 60f, 0f);
		gui.buttonPause = AddButton("Pause", gui.clickPause, null);
		gui.buttonPause.transform.position = new Vector3(1180f, -60f, 0f);
		AddButton("Prev", gui.clickPrev, null);
		AddButton("Next", gui.clickNext, null);
		AddButton("Camera", gui.clickChangeCamera, null);
		AddButton("Close", gui.clickClose, null);
		gui.speedSlider = Child("SpeedSlider", null).AddComponent<Slider>();
		gui.speedSlider.minValue = 1f;
		gui.speedSlider.maxValue = 10f;
		gui.speedSlider.onValueChanged.AddListener(gui.sliderChanged);

		gui.scoreboard = Child("Scoreboard", null).AddComponent<Image>();
		Transform board = gui.scoreboard.transform;
		gui.labelTeamA = AddText("TeamA", board);
		gui.labelTeamB = AddText("TeamB", board);
		gui.inningHeaders = AddTexts("InningHeader", 10, board);
		gui.scoreA = AddTexts("ScoreA", 10, board);
		gui.scoreB = AddTexts("ScoreB", 10, board);
		gui.rheA = new List<Text> { AddText("RunsA", board), AddText("HitsA", board), AddText("ErrorsA", board) };
		gui.rheB = new List<Text> { AddText("RunsB", board), AddText("HitsB", board), AddText("ErrorsB", board) };

		gui.commentaryTab = Child("CommentaryList", null).AddComponent<ScrollRect>();
		gui.commentaryTab.gameObject.AddComponent<RectTransform>();
		gui.htmlCommentaryText = AddText("CommentaryText", gui.commentaryTab.transform);
		AddButton("CommentaryTab", gui.clickCommentaryTab, gui.commentaryTab.transform);
		gui.finalBoxScores = Child("FinalBoxScores", null).AddComponent<ScrollRect>();
		gui.htmlBoxScoreText = AddText("BoxScoreText", gui.finalBoxScores.transform);
		AddButton("CloseBoxScores", gui.clickCloseBoxScores, gui.finalBoxScores.transform);
	}

	static Transform Spot(string name, float x, float y, float z, float pitch) {
		Transform spot = new GameObject(name).transform;
		spot.position = new Vector3(x, y, z);
		spot.rotation = Quaternion.Euler(pitch, 0f, 0f);
		return spot;
	}

	/// <summary>
	/// A box just under the ground, so that a player's ray down finds it.
	/// </summary>
	static void AddBox(string name, string tag, float x, float z, Vector3 size) {
		GameObject go = Spot(name, x, 0f, z, 0f).gameObject;
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, -1f, 0f);
		box.size = size;
	}

	static void AddAdvert(string name, float x, string text, string url) {
		GameObject board = Spot(name, x, 1f, 45f, 0f).gameObject;
		board.AddComponent<BoxCollider>().size = new Vector3(16f, 2f, 4f);
		Advert advert = board.AddComponent<Advert>();
		advert.text = text;
		advert.url = url;
	}

	static List<Text> AddTexts(string name, int count, Transform parent) {
		List<Text> texts = new List<Text>();
		for (int i = 1; i <= count; i++) {
			texts.Add(AddText(name + i, parent));
		}
		return texts;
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
