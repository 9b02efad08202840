// The console host: it does the engine's part for the scripts of src/. It stores KEY=VALUE
// arguments in PlayerPrefs, registers the scenes in build order, loads scene 0 as Unity does, then
// reads one command a line and prints what the scripts log.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	const string Usage = "commands: load NAME|INDEX, wait SECONDS, show, click TEXT, press NAME, slide NAME VALUE, scroll NAME Y, "
	                     + "mouse X Y, tap X Y, key K, open URL, back, move NAME X Y Z, quit";

	public static void Main(string[] args) {
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
		}
	}

	public static void Start(string[] args) {
		foreach (string arg in args) {
			int eq = arg.IndexOf('=');
			if (eq > 0) {
				PlayerPrefs.SetString(arg.Substring(0, eq), arg.Substring(eq + 1));
			}
		}
		Scenes.Register();
		Engine.LoadFirstScene();
	}

	/// <summary>
	/// Runs one command; every command but show, wait and quit acts and then runs one frame.
	/// Returns false on quit.
	/// </summary>
	public static bool Run(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try {
			switch (words[0]) {
				case "quit":
					return false;
				case "show":
					Show();
					return true;
				case "wait":
					Engine.Wait(Number(words[1]));
					return true;
				case "load":
					int index;
					if (int.TryParse(rest, out index)) {
						SceneManager.LoadScene(index);
					} else {
						Application.LoadLevel(rest);
					}
					break;
				case "click":
					if (!Engine.Click(rest)) {
						Console.WriteLine("No button or list entry reads " + rest);
					}
					break;
				case "press":
					Press(rest);
					break;
				case "slide":
					GameObject slider = Find(words, 1);
					if (slider != null) {
						slider.GetComponent<Slider>().value = Number(words[words.Length - 1]);
					}
					break;
				case "scroll":
					GameObject list = Find(words, 1);
					if (list != null) {
						list.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0f, Number(words[words.Length - 1]));
					}
					break;
				case "mouse":
				case "tap":
					Engine.Pointer(Number(words[1]), Number(words[2]), words[0] == "tap");
					break;
				case "key":
					Engine.Key(rest);
					break;
				case "open":
				case "back":
					UniWebView view = ShownView();
					if (view == null) {
						Console.WriteLine("No web view is shown");
					} else if (words[0] == "open") {
						view.OpenLink(rest);
					} else {
						view.PressBack();
					}
					break;
				case "move":
					int n = words.Length;
					GameObject moved = Find(words, 3);
					if (moved != null) {
						moved.transform.position = new Vector3(Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1]));
					}
					break;
				default:
					Console.WriteLine(Usage);
					return true;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine(Usage);
			return true;
		}
		Engine.Frame();
		return true;
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active object named by the words after the command, less the last numbers.
	/// </summary>
	static GameObject Find(string[] words, int numbers) {
		string name = string.Join(" ", words, 1, words.Length - 1 - numbers);
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("No active object is named " + name);
		}
		return go;
	}

	static void Press(string name) {
		GameObject go = GameObject.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (button == null) {
			Console.WriteLine("No active button is named " + name);
		} else if (!button.enabled) {
			Console.WriteLine(name + " is not enabled");
		} else {
			button.onClick.Invoke();
		}
	}

	static UniWebView ShownView() {
		UniWebView shown = null;
		foreach (GameObject go in Engine.Objects) {
			foreach (UniWebView view in go.GetComponents<UniWebView>()) {
				if (view.shown && go.activeInHierarchy) {
					shown = view;
				}
			}
		}
		return shown;
	}

	static string F(float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v) {
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}

	/// <summary>
	/// The last frame's IMGUI entries, the active texts, buttons, sliders, scroll lists and
	/// renderers, the shown web views and the main camera.
	/// </summary>
	static void Show() {
		Console.WriteLine("scene " + Engine.sceneName + ", time " + F(Time.time));
		foreach (GUI.Entry e in Engine.lastGUI) {
			Console.WriteLine("gui " + e.kind + " at " + F(e.rect.x) + "," + F(e.rect.y) + " size " + F(e.rect.width) + "x" + F(e.rect.height)
			                  + (e.kind == "DrawTexture" ? " alpha " + F(e.alpha) : ": " + e.text));
		}
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			}
			if (go.GetComponent<Text>() != null) {
				Console.WriteLine("text " + go.name + ": " + go.GetComponent<Text>().text);
			}
			Button button = go.GetComponent<Button>();
			if (button != null) {
				CanvasRenderer canvas = button.GetComponentInChildren<CanvasRenderer>();
				Console.WriteLine("button " + go.name + (button.enabled ? " enabled" : " disabled") + ", alpha " + F(canvas.GetAlpha()));
			}
			if (go.GetComponent<Slider>() != null) {
				Console.WriteLine("slider " + go.name + ": " + F(go.GetComponent<Slider>().value));
			}
			ScrollRect scroll = go.GetComponent<ScrollRect>();
			if (scroll != null) {
				RectTransform rect = go.GetComponent<RectTransform>();
				Console.WriteLine("scroll " + go.name + (rect != null ? " at x " + F(rect.anchoredPosition.x) + ", y " : " at y ")
				                  + F(scroll.verticalNormalizedPosition));
			}
			if (go.GetComponent<Renderer>() != null) {
				Console.WriteLine("renderer " + go.name + (go.GetComponent<Renderer>().enabled ? " on" : " off"));
			}
			foreach (UniWebView view in go.GetComponents<UniWebView>()) {
				if (view.shown) {
					Console.WriteLine("web view shows " + view.page);
				}
			}
		}
		Camera camera = Camera.main;
		if (camera != null) {
			Transform rig = camera.transform.parent ?? camera.transform;
			Console.WriteLine("camera at " + V(camera.transform.position) + ", angles " + V(rig.rotation.eulerAngles)
			                  + ", tilt " + V(camera.transform.localEulerAngles));
		}
	}
}
