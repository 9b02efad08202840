using UnityEngine;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FaderTests {
	static float Alpha() {
		return Engine.lastGUI.Find(e => e.kind == "DrawTexture").alpha;
	}

	[Fact]
	public void ASceneOpensFadingInAndBeginFadeFadesOut() {
		Engine.Reset();
		Fader fader = null;
		Engine.AddScene("Faded", () => {
			fader = new GameObject("Fader").AddComponent<Fader>();
			fader.fadeOutTexture = new Texture2D(1, 1);
		});
		Engine.LoadFirstScene();
		Engine.Frame();
		float first = Alpha();
		Engine.Wait(0.5f);
		Assert.True(first < 1f && Alpha() < first);

		Assert.Equal(fader.fadeSpeed, fader.BeginFade(1));
		Engine.Wait(fader.fadeSpeed + 1f);
		Assert.Equal(1f, Alpha());
	}
}
