/*
 * Each test starts the program with no arguments and drives it through Run commands such as load,
 * wait, press, move and back. It then checks the current scene name, the collected output text and
 * components looked up by object name.
 */
using UnityEngine;
using Xunit;

public class SceneTests : HostTest {
	[Fact]
	public void IntroPlaysTheMovieThenLoadsTheMainMenu() {
		Program.Start(new string[0]);
		Assert.Equal("Intro", Engine.sceneName);
		Run("wait 1");
		int movie = Output.IndexOf("Handheld: playing intro2.m4v");
		// The movie message must appear before the load message, so the test compares positions in
		// the output rather than just checking that each is present.
		Assert.True(movie >= 0 && Output.IndexOf("Scene MainMenu loaded") > movie);
		Assert.Equal("MainMenu", Engine.sceneName);
	}

	[Fact]
	public void MainMenuShowsItsPageWhenLoadedAndTheBackButtonLeavesItOpen() {
		Program.Start(new string[0]);
		Run("load MainMenu", "wait 0.1");
		UniWebView view = Find<UniWebView>("WebView");
		Assert.False(view.autoShowWhenLoadComplete);
		Assert.True(view.shown);
		Assert.Equal("http://365app.example/", view.currentUrl);
		Run("back");
		Assert.Contains("Web view stays open", Output);
		Assert.True(view.shown);
	}

	[Fact]
	public void EachSceneOpensFadingInAndBeginFadeFadesOut() {
		Program.Start(new string[0]);
		Run("load MainMenu", "wait 0.1");
		float opening = FadeAlpha();
		Run("wait 0.5");
		// The alpha read at 0.1 s must already be below 1 and must drop further by 0.6 s, which
		// shows the fade is still running.
		Assert.True(opening < 1f && FadeAlpha() < opening);

		Fader fader = Find<Fader>("Fader");
		// Engine.Wait runs the returned fade to its end before the alpha is read, so the fade-out
		// has to finish at exactly 1.
		Engine.Wait(fader.BeginFade(1));
		Assert.Equal(1f, FadeAlpha());
	}

	[Fact]
	public void TopCountsDownThenShowsItsWebView() {
		Program.Start(new string[0]);
		// At 1.05 s the countdown reads 9, so it starts from 10 and ticks once per second. At 9.55
		// s there is still no view, and by 10.55 s it is shown.
		Run("load Top", "wait 1.05");
		Assert.Equal("Show web view in 9s", Find<UnityEngine.UI.Text>("CountDown").text);
		Run("wait 1");
		Assert.Equal("Show web view in 8s", Find<UnityEngine.UI.Text>("CountDown").text);
		Run("wait 7.5");
		Assert.Null(GameObject.Find("WebView"));
		Run("wait 1");
		Assert.True(Find<UniWebView>("WebView").shown);
		Assert.Equal("Show web view in 0s", Find<UnityEngine.UI.Text>("CountDown").text);
	}

	[Fact]
	public void LocalHtmlShowsTheFileThenTheTextInOneView() {
		Program.Start(new string[0]);
		Run("load LocalHTML", "press LoadFromFile");
		Assert.Equal("file:///android_asset/local.html", Find<UniWebView>("WebView").page);
		Run("press LoadFromText");
		var views = GameObject.Find("WebView").GetComponents<UniWebView>();
		// Loading the text after the file must reuse the existing view, leaving one component on
		// the object.
		Assert.Single(views);
		Assert.Equal(Find<LocalHTMLSceneManager>("LocalHTMLSceneManager").htmlText, views[0].page);
		Assert.True(views[0].shown && views[0].toolBarShow);
	}

	[Fact]
	public void CubeOnTargetShowsTheTimeAndOnlyTheFirstHitIsFirst() {
		Program.Start(new string[0]);
		Run("load Cube", "wait 1", "move Cube 5 0 0");
		Assert.Contains("Hit the target after 1.00 s; first hit: True", Find<UniWebView>("UniWebDemo").page);
		// Moving the cube away and back makes a second hit, which must report false.
		Run("move Cube 20 0 0", "move Cube 5 0 0");
		Assert.Contains("first hit: False", Find<UniWebView>("UniWebDemo").page);
	}

	[Fact]
	public void NavigatorLoadsScenesByIndexAndRefusesAnIndexWithNoScene() {
		Program.Start(new string[0]);
		Run("load Top", "press LocalHTML");
		Assert.Equal("LocalHTML", Engine.sceneName);
		Run("load Top", "press Cube");
		Assert.Equal("Cube", Engine.sceneName);
		Run("load Top");
		// Index 9 has no scene, so the failure is logged and the current scene stays loaded.
		Find<Navigator>("Navigator").NavigateTo(9);
		Run("wait 0.1");
		Assert.Contains("Scene 9 couldn't be loaded", Output);
		Assert.Equal("Top", Engine.sceneName);
	}
}
