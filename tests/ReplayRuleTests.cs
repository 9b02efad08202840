/*
 * Loads the sample games game1 and game2 through HostTest.LoadGame and checks what the replay
 * derives from their files. The box file gives the title, team names and pitcher lists, and the
 * events carry running hits, errors and runs per team and inning, runners on base, pinch runners
 * and pitcher indexes. The last three tests also step or play the replay and read the scene's Text
 * objects, to check how the line score shows a half-inning in progress and innings past the tenth.
 */
using System.Collections.Generic;
using BaseballReplay;
using Xunit;

public class ReplayRuleTests : HostTest {
	[Fact]
	public void TheBoxFileGivesTheTitleTeamNamesAndPitcherLists() {
		GameController2 game = LoadGame("game1");
		Assert.Equal("Harbor Hawks 5 at Valley Miners 4, May 3 2026", game.gameTitle);
		Assert.Equal(("Harbor Hawks", "Valley Miners"), (game.teamAName, game.teamBName));
		Assert.Equal(new[] { "Sam Ortega", "Nick Hale" }, game.teamAPitchers);
		Assert.Equal(new[] { "Will Baker", "Dale Brooks", "Ty Rhodes" }, game.teamBPitchers);
		Assert.Contains(game.boxScoreText, line => line.style == "Bold" && line.text.StartsWith("Valley Miners (10-11)"));

		game = LoadGame("game2");
		Assert.Equal(("Coast Pilots", "Ridge Rovers"), (game.teamAName, game.teamBName));
		Assert.Equal(new[] { "Rob Keller", "Vic Lane" }, game.teamAPitchers);
		Assert.Equal(new[] { "Owen Price", "Abe Marsh" }, game.teamBPitchers);
	}

	[Fact]
	public void HitsErrorsAndRunsGoToTheRightTeamAndInning() {
		GameController2 game = LoadGame("game1");
		List<GameEvent> events = game.gameEvents;
		int doublePlay = EventOf(game, "Double Play");
		// A double play adds no hit, so team 2's hit count is the same as on the event just before
		// it.
		Assert.Equal(events[doublePlay - 1].h2, events[doublePlay].h2);
		int error = EventOf(game, "Error");
		// The error is charged to team 2 only: e1 stays 0 and e2 becomes 1.
		Assert.Equal((0, 1), (events[error].e1, events[error].e2));
		GameEvent last = events[events.Count - 1];
		// The last event holds the final totals: runs, hits and errors of 5, 8 and 0 for team 1
		// and 4, 8 and 1 for team 2, the 5 to 4 of the title.
		Assert.Equal(new[] { 5, 8, 0, 4, 8, 1 }, new[] { last.r1, last.h1, last.e1, last.r2, last.h2, last.e2 });
		// Runs are also kept per inning for each team, one entry for each of nine innings.
		Assert.Equal(new[] { 1, 3, 0, 1, 0, 0, 0, 0, 0 }, last.scoreArray1);
		Assert.Equal(new[] { 0, 2, 1, 0, 0, 0, 1, 0, 0 }, last.scoreArray2);

		game = LoadGame("game2");
		last = game.gameEvents[game.gameEvents.Count - 1];
		// For game2 only runs and errors are checked: 3 runs and 1 error for team 1, 2 runs and 0
		// errors for team 2, the 3 to 2 of its title.
		Assert.Equal(new[] { 3, 1, 2, 0 }, new[] { last.r1, last.e1, last.r2, last.e2 });
	}

	[Fact]
	public void RunnerNamesCarryFromEventToEventAndAPinchRunnerTakesFirstBase() {
		GameController2 game = LoadGame("game1");
		List<GameEvent> events = game.gameEvents;
		int sacrifice = EventOf(game, "Sacrifice fly");
		Assert.Equal(("Tom Reyes", "Eli Grant"), (events[sacrifice].thirdBasePlayerName, events[sacrifice].secondBasePlayerName));
		// Once the sacrifice fly has scored the runner from third, third base holds an empty
		// string while the runner on second stays.
		Assert.Equal((string.Empty, "Eli Grant"), (events[sacrifice + 1].thirdBasePlayerName, events[sacrifice + 1].secondBasePlayerName));
		// On the first event of the bottom half, first base is null rather than the empty string
		// used above.
		Assert.Null(events[EventOf(game, "*** BOTTOM OF INNING 1") + 1].firstBasePlayerName);

		int pinchRunner = EventOf(game, "SUBSTITUTE PR- Leo Park");
		// The event before the substitution still names the batter; from the substitution on, the
		// pinch runner is the name on first base.
		Assert.Equal("Marco Diaz", events[pinchRunner - 1].playersName);
		Assert.Equal("Leo Park", events[pinchRunner].firstBasePlayerName);
		Assert.Equal("Leo Park", events[pinchRunner + 1].firstBasePlayerName);
	}

	[Fact]
	public void APitchingChangeMovesTheFieldingTeamsPitcher() {
		GameController2 game = LoadGame("game1");
		List<GameEvent> events = game.gameEvents;
		int topChange = EventOf(game, "SUBSTITUTE P - Dale Brooks");
		// Team B's pitcher index moves from 0 to 1, its second listed pitcher, on the substitution
		// event itself.
		Assert.Equal((0, 1), (events[topChange - 1].teamBPitcherIndex, events[topChange].teamBPitcherIndex));
		int bottomChange = EventOf(game, "SUBSTITUTE P - Nick Hale");
		// In the bottom half team A's index moves to its second pitcher, while team B keeps its
		// index of 1.
		Assert.Equal((1, 1), (events[bottomChange].teamAPitcherIndex, events[bottomChange].teamBPitcherIndex));

		// Plays from just before the change to just after it with the speed slider at 1, so the
		// pitcher object on the field must follow the index.
		NextTo(game, topChange - 1);
		Run("slide SpeedSlider 1", "press Play");
		Until(() => game.currentGameEventIndex == topChange + 1);
		Assert.Equal("Dale Brooks", game.pitcherPlayer.name);
	}

	[Fact]
	public void TheLineScoreHidesTheZeroOfTheHalfInningInProgress() {
		GameController2 game = LoadGame("game1");
		int top = EventOf(game, "*** TOP OF INNING 3");
		NextTo(game, top);
		// At the top of the third, innings 1 and 2 show their runs (3 for team A, 2 for team B),
		// but team A's third-inning cell is blank rather than 0.
		Assert.Equal(new[] { "3", string.Empty, "2" }, new[] { TextOf("ScoreA2"), TextOf("ScoreA3"), TextOf("ScoreB2") });
		NextTo(game, EventOf(game, "*** BOTTOM OF INNING 3"));
		// At the bottom of the third, team A's finished half shows 0, and team B's half in
		// progress is blank.
		Assert.Equal(new[] { "0", string.Empty }, new[] { TextOf("ScoreA3"), TextOf("ScoreB3") });
	}

	[Fact]
	public void PastTheTenthInningTheLineScoreReusesItsColumns() {
		GameController2 game = LoadGame("game2");
		NextTo(game, EventOf(game, "*** TOP OF INNING 11"));
		// In the eleventh inning, column 1 is reused: its header reads 11 and team A's cell is
		// blank for the half in progress, while columns 2 and 10 keep innings 2 and 10.
		Assert.Equal(new[] { "11", "2", string.Empty, "0" }, new[] { TextOf("InningHeader1"), TextOf("InningHeader2"), TextOf("ScoreA1"), TextOf("ScoreB10") });
		Run("slide SpeedSlider 1", "press Play");
		Until(() => game.state == State.End);
		Run("wait 0.1");
		// At the end, column 1 holds the eleventh inning's 1 to 0, and the run totals match the
		// title's 3 to 2.
		Assert.Equal(new[] { "1", "0", "3", "2" }, new[] { TextOf("ScoreA1"), TextOf("ScoreB1"), TextOf("RunsA"), TextOf("RunsB") });
	}
}
