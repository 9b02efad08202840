using System;
using System.IO;
using BaseballReplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example program afresh, as its start command does, and types its commands.
/// </summary>
public abstract class HostTest {
	readonly StringWriter output = new StringWriter();

	protected HostTest() {
		Engine.Reset();
		Console.SetOut(output);
	}

	protected string Output {
		get { return output.ToString(); }
	}

	protected void Run(params string[] commands) {
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The alpha of the last frame's fade texture.
	/// </summary>
	protected static float FadeAlpha() {
		return Engine.lastGUI.Find(e => e.kind == "DrawTexture").alpha;
	}

	/// <summary>
	/// stubs/replaydata as a file:// address, what the start command gives serverDataURL.
	/// </summary>
	protected static string ReplayData {
		get {
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs", "replaydata"))) {
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			return "file://" + Path.Combine(dir, "stubs", "replaydata") + "/";
		}
	}

	/// <summary>
	/// Starts the program afresh with a game's two files saved, as the page's launch leaves them,
	/// and loads the replay.
	/// </summary>
	protected GameController2 LoadGame(string game) {
		Engine.Reset();
		Program.Start(new[] { "serverDataURL=" + ReplayData, "dataFileBOX=" + game + "BOX.txt", "dataFilePAC=" + game + "PAC.txt" });
		Run("load BaseballField2", "wait 0.5");
		return Find<GameController2>("GameController2");
	}

	/// <summary>
	/// Runs frames until done holds, for at most five minutes of game time.
	/// </summary>
	protected static void Until(Func<bool> done) {
		for (int n = 0; !done(); n++) {
			Assert.True(n < 30 * 300, "timed out");
			Engine.Frame();
		}
	}

	protected static int EventOf(GameController2 game, string text) {
		return game.gameEvents.FindIndex(e => e.text.Contains(text));
	}

	/// <summary>
	/// Presses Next until playback stands on that event.
	/// </summary>
	protected void NextTo(GameController2 game, int index) {
		Until(() => {
			Run("press Next");
			return game.currentGameEventIndex == index;
		});
	}

	protected static string TextOf(string name) {
		return Find<Text>(name).text;
	}
}
