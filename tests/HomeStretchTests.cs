/*
 * Plays game1 past its sacrifice fly and checks that, while the runner from third is between x -17
 * and -2, the frames draw an empty Label and never the batter's name.
 */
using BaseballReplay;
using UnityEngine;
using Xunit;

public class HomeStretchTests : HostTest {
	[Fact]
	public void ARunnerOnTheHomeStretchHidesTheNameOfTheBatterOnHomePlate() {
		GameController2 game = LoadGame("game1");
		int sacrifice = EventOf(game, "Sacrifice fly");
		Run("press Play");
		Until(() => game.currentGameEventIndex == sacrifice);
		int hidden = 0;
		bool onStretch = false;
		Until(() => {
			// onStretch was set in the previous call, so this checks the GUI of the frame that ran
			// after the runner was seen on the stretch.
			if (onStretch) {
				Assert.DoesNotContain(Engine.lastGUI, e => e.text == "Hank Dunn");
				Assert.Contains(Engine.lastGUI, e => e.kind == "Label" && e.text == string.Empty);
				hidden++;
			}
			GameObject runner = GameObject.Find("Tom Reyes");
			onStretch = runner != null && runner.transform.position.x > -17f && runner.transform.position.x < -2f;
			return game.currentGameEventIndex > sacrifice;
		});
		Assert.True(hidden > 5);
		Assert.DoesNotContain("NullReferenceException", Output);
	}
}
