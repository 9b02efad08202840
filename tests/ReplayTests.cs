/*
 * Drives the example program through HostTest's commands and checks what a user sees. It covers
 * launch from the page, which saves the two file names, fades out and opens the field paused, then
 * choosing a game from the list and the error codes for a missing index or box file. It also
 * checks playback of runners, pitcher, commentary and score, the Pause, Prev, Next and box-score
 * controls, the speed slider, the camera spots, the commentary tab, adverts, and Close. Positions
 * are compared with Near, and GUI output is read from Engine.lastGUI, the entries recorded in the
 * last frame.
 */
using System.IO;
using BaseballReplay;
using UnityEngine;
using Xunit;

public class ReplayTests : HostTest {
	/// <summary>
	/// Compares only x and z, each within 0.1 units; height is ignored.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(System.Math.Abs(expected.x - actual.x) < 0.1f && System.Math.Abs(expected.z - actual.z) < 0.1f,
		            "at " + actual.x + "," + actual.z);
	}

	[Fact]
	public void LaunchFromThePageSavesTheFilesFadesOutAndWaitsPaused() {
		Program.Start(new[] { "serverDataURL=" + ReplayData });
		// Only the server address is given at start, so the file names must come from the launch
		// link, and they are saved in PlayerPrefs at once.
		Run("load MainMenu", "wait 0.2", "open uniwebview://launchScene?scene=replay&dataFileBOX=game1BOX.txt&dataFilePAC=game1PAC.txt");
		Assert.Equal("game1BOX.txt", PlayerPrefs.GetString("dataFileBOX"));
		Assert.Equal("game1PAC.txt", PlayerPrefs.GetString("dataFilePAC"));
		Run("wait 0.5");
		// Half a second into the fade, the fade texture is drawn with alpha above 0.3.
		Assert.True(FadeAlpha() > 0.3f);
		Run("wait 1");
		Assert.Equal("BaseballField2", Engine.sceneName);
		// After the field scene has loaded, both saved keys have been deleted, so a later start
		// does not reuse them.
		Assert.False(PlayerPrefs.HasKey("dataFileBOX") || PlayerPrefs.HasKey("dataFilePAC"));
		Run("wait 0.3");
		Assert.Equal(State.Paused, Find<GameController2>("GameController2").state);
		Assert.Equal("Harbor Hawks 5 at Valley Miners 4, May 3 2026", TextOf("GameTitle"));
		Assert.Equal("Harbor Hawks", TextOf("TeamA"));
		Assert.Equal("Valley Miners", TextOf("TeamB"));
	}

	[Fact]
	public void TheGameListLoadsTheChosenGameByButtonOrDoubleClick() {
		Program.Start(new[] { "serverDataURL=" + ReplayData });
		Run("load BaseballField2", "wait 0.5");
		// The game list shows one SelectionGrid cell per box file named in the index; cells with
		// empty text are left out.
		Assert.Equal(new[] { "game1BOX.txt", "game2BOX.txt" }, Engine.lastGUI.FindAll(e => e.kind == "SelectionGrid" && e.text != "").ConvertAll(e => e.text));
		// Choosing an entry and then pressing Load Game loads that game.
		Run("click game2BOX.txt", "wait 0.5", "click Load Game", "wait 0.3");
		Assert.Equal("Coast Pilots", TextOf("TeamA"));

		// Two clicks on the same entry with no wait between them load the game without pressing
		// Load Game.
		Run("load BaseballField2", "wait 0.5", "click game2BOX.txt", "click game2BOX.txt", "wait 0.3");
		Assert.Equal("Coast Pilots 3 at Ridge Rovers 2 (11 innings), May 4 2026", TextOf("GameTitle"));
	}

	[Fact]
	public void AMissingBoxFileOrIndexShowsItsErrorCode() {
		string folder = Path.Combine(Path.GetTempPath(), "replay-" + System.Guid.NewGuid());
		Directory.CreateDirectory(folder);
		// A fresh empty folder has no index file, so the list shows error D01.
		Program.Start(new[] { "serverDataURL=file://" + folder + "/" });
		Run("load BaseballField2", "wait 0.5");
		Assert.Contains(Engine.lastGUI, e => e.text.StartsWith("Error Code D01 - Problem loading BOX index file"));

		// An index that names a box file that does not exist gives error 03 once that entry is
		// loaded.
		File.WriteAllText(Path.Combine(folder, "index.txt"), "lostBOX.txt\n");
		Run("load BaseballField2", "wait 0.5", "click lostBOX.txt", "wait 0.5", "click Load Game", "wait 0.3");
		Assert.Contains(Engine.lastGUI, e => e.text.StartsWith("Error Code 03 - Problem loading BOX file"));
		Directory.Delete(folder, true);
	}

	[Fact]
	public void PlaybackMovesRunnersNamesThePitcherAndKeepsTheScore() {
		GameController2 game = LoadGame("game1");
		// With the speed slider at 1, the waits below are timed against one-second steps between
		// events.
		Run("slide SpeedSlider 1", "mouse 640 400", "press Play");
		Until(() => game.currentGameEventIndex == 1);
		Run("wait 0.1");
		Assert.Equal("Tom Reyes", TextOf("Commentary"));
		Assert.Equal("Will Baker", game.pitcherPlayer.name);
		// At event 1 the batter's object stands at plates[3].
		Near(game.plates[3].position, GameObject.Find("Tom Reyes").transform.position);
		Run("wait 0.6");
		// After 0.6 seconds, the commentary adds the play's result to the batter's name, and
		// inning, outs and team A's hits update.
		Assert.Equal("Tom Reyes - Single to left field", TextOf("Commentary"));
		Assert.Equal(new[] { "1", "0 out", "1" }, new[] { TextOf("CurrentInning"), TextOf("CurrentOuts"), TextOf("HitsA") });
		// In the top of the first, the top inning arrow is more opaque than the bottom one.
		Assert.True(Find<UnityEngine.UI.Image>("InningArrowTop").color.a > Find<UnityEngine.UI.Image>("InningArrowBottom").color.a);

		Until(() => game.currentGameEventIndex == 2);
		Run("wait 0.9");
		// After event 2 the batter has moved on to plates[2], and the runner ahead of him is at
		// plates[1].
		Near(game.plates[2].position, GameObject.Find("Tom Reyes").transform.position);
		Near(game.plates[1].position, GameObject.Find("Eli Grant").transform.position);

		Until(() => game.currentGameEventIndex == 3);
		Run("wait 0.9");
		// After event 3 the scoring runner's object is gone, and the run shows in inning 1 and in
		// team A's total. The commentary list starts with the newest entry inside a colour tag,
		// with the earlier entry after it.
		Assert.Null(GameObject.Find("Hank Dunn"));
		Assert.Equal(new[] { "1", "1" }, new[] { TextOf("ScoreA1"), TextOf("RunsA") });
		Assert.StartsWith("<color=#00ff00ff>T1\t<b>Hank Dunn", TextOf("CommentaryText"));
		Assert.Contains("T1\t<b>Tom Reyes\t</b>", TextOf("CommentaryText"));

		int homerun = EventOf(game, "Home Run");
		Until(() => game.currentGameEventIndex == homerun);
		Run("wait 0.1");
		// The home-run board is shown only while playback stands on the home-run event, and is
		// hidden again on the next one.
		Assert.True(game.homerunBoard.enabled);
		Until(() => game.currentGameEventIndex == homerun + 1);
		Run("wait 0.1");
		Assert.False(game.homerunBoard.enabled);

		Until(() => game.state == State.End);
		Run("wait 0.1");
		// At the end, the box score text holds team A's pitching header and its totals row.
		Assert.Contains("<b>Harbor Hawks (12-9)     IP       H   R  ER  BB  SO  HR  PC    ERA\n</b>", TextOf("BoxScoreText"));
		Assert.Contains("Totals                    9.0   8   4", TextOf("BoxScoreText"));
	}

	[Fact]
	public void PauseStopsPrevAndNextStepByHalfInningsAndClosingTheBoxScorePauses() {
		GameController2 game = LoadGame("game1");
		Run("slide SpeedSlider 1", "press Play");
		Until(() => game.currentGameEventIndex == 2);
		UnityEngine.UI.ScrollRect commentary = Find<UnityEngine.UI.ScrollRect>("CommentaryList");
		// Pausing stops the event index for three seconds, disables the Pause button, and resets
		// the commentary scroll to 1, undoing the 0.4 set just before.
		Run("scroll CommentaryList 0.4", "press Pause", "wait 3");
		Assert.Equal(2, game.currentGameEventIndex);
		Assert.False(Find<UnityEngine.UI.Button>("Pause").enabled);
		Assert.Equal(1f, commentary.verticalNormalizedPosition);
		// Once paused, a scroll set by the user stays.
		Run("scroll CommentaryList 0.4", "wait 0.5");
		Assert.Equal(0.4f, commentary.verticalNormalizedPosition);

		// From event 2, Next jumps to the start of the next half-inning, the bottom of the first,
		// and Next then Prev comes back to it.
		Run("press Next");
		Assert.Equal(EventOf(game, "*** BOTTOM OF INNING 1"), game.currentGameEventIndex);
		Run("press Next", "press Prev");
		Assert.Equal(EventOf(game, "*** BOTTOM OF INNING 1"), game.currentGameEventIndex);

		NextTo(game, game.gameEvents.Count - 1);
		// Play from the last event ends the game and brings up the scrollable FinalBoxScores;
		// closing it removes that object and leaves the replay paused.
		Run("press Play", "wait 0.2");
		Assert.Equal(State.End, game.state);
		Assert.NotNull(GameObject.Find("FinalBoxScores"));
		Run("scroll FinalBoxScores 0.4", "wait 0.5");
		Assert.Equal(0.4f, Find<UnityEngine.UI.ScrollRect>("FinalBoxScores").verticalNormalizedPosition);
		Run("press CloseBoxScores");
		Assert.Equal(State.Paused, game.state);
		Assert.Null(GameObject.Find("FinalBoxScores"));
	}

	[Fact]
	public void TheSpeedSliderSetsTheDelayForThisAndTheNextLoad() {
		GameController2 game = LoadGame("game1");
		// The slider value goes both to the controller's playbackDelay and to PlayerPrefs, so
		// reloading the scene starts with the same delay and the same slider value.
		Run("slide SpeedSlider 2.5");
		Assert.Equal(2.5f, game.playbackDelay);
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("playbackDelay"));
		Run("load BaseballField2", "wait 0.2");
		Assert.Equal(2.5f, Find<GameController2>("GameController2").playbackDelay);
		Assert.Equal(2.5f, Find<UnityEngine.UI.Slider>("SpeedSlider").value);
	}

	[Fact]
	public void TheCameraStepsThroughItsSpotsJumpsByKeyAndTiltsWithThePointer() {
		GameController2 game = LoadGame("game1");
		Transform[] spots = game.cameraPosition.cameraPositions;
		// Each Camera press moves to the next spot, wrapping from spots[2] back to spots[0]: one
		// press gives spots[1], three give spots[0].
		Run("press Camera");
		Near(spots[1].position, Camera.main.transform.position);
		Run("press Camera", "press Camera");
		Near(spots[0].position, Camera.main.transform.position);
		// Key 3 moves to spots[2] and sets currentCameraAngle to 3, so the keys count from 1 and
		// the spots from 0.
		Run("key 3");
		Near(spots[2].position, Camera.main.transform.position);
		Assert.Equal(3, game.cameraPosition.currentCameraAngle);
		// A pointer at 640 by 360 tilts the camera to local angles of -1, 2.5 and 0.
		Run("mouse 640 360");
		Assert.Equal(new Vector3(-1f, 2.5f, 0f), Camera.main.transform.localEulerAngles);
	}

	[Fact]
	public void TheCommentaryTabSlidesOutAndBack() {
		LoadGame("game1");
		RectTransform tab = Find<RectTransform>("CommentaryList");
		// Each press of CommentaryTab toggles the list: a second later it has slid left past -290,
		// and after the next press it is back above -10.
		Run("press CommentaryTab", "wait 1");
		Assert.True(tab.anchoredPosition.x < -290f);
		Run("press CommentaryTab", "wait 1");
		Assert.True(tab.anchoredPosition.x > -10f);
	}

	[Fact]
	public void AnAdvertUnderThePointerShowsItsTextAndAClickOpensIt() {
		LoadGame("game1");
		// A pointer over the advert draws its text in a GUI Box, a tap opens its address and
		// writes it to the output, and moving the pointer away hides the text.
		Run("mouse 190 610");
		Assert.Contains(Engine.lastGUI, e => e.kind == "Box" && e.text == "Harbor Outfitters: gloves and bats");
		Run("tap 190 610");
		Assert.Contains("OpenURL: http://outfitters.example/", Output);
		Run("mouse 640 400");
		Assert.DoesNotContain(Engine.lastGUI, e => e.text == "Harbor Outfitters: gloves and bats");
	}

	[Fact]
	public void CloseReturnsToTheMainMenuOnThePageTheReplayWasLaunchedFrom() {
		Program.Start(new[] { "serverDataURL=" + ReplayData });
		// The page opened before the launch is remembered. Close fades out, seen as Fade:1 in the
		// output after the last load of the field scene, and after 1.5 seconds the main menu's
		// WebView is back on that page.
		Run("load MainMenu", "wait 0.2", "open http://365app.example/games/2026",
		    "open uniwebview://launchScene?scene=replay&dataFileBOX=game2BOX.txt&dataFilePAC=game2PAC.txt", "wait 1.5", "press Close");
		Assert.Contains("Fade:1", Output.Substring(Output.LastIndexOf("Scene BaseballField2 loaded")));
		Run("wait 1.5");
		Assert.Equal("MainMenu", Engine.sceneName);
		Assert.Equal("http://365app.example/games/2026", Find<UniWebView>("WebView").page);
	}
}
