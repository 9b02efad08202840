using UnityEngine;
using System.Collections;

public class IntroVideo : MonoBehaviour {
	
	private void Start() {
		// Force the screen to be rotatable
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		// The name is passed as is, so the file must sit under StreamingAssets with this exact
		// name.
		StartCoroutine(PlayStreamingVideo("intro2.m4v"));
	}
	
	private IEnumerator PlayStreamingVideo(string URL) {
		
		// Hack: Set the oriention again, wait for some frames, play the video.
		
		yield return new WaitForSeconds(0.1f);
		
		// Force the screen to be rotatable
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// On mobile this call blocks until the movie ends or a tap cancels it, so the lines below
		// run only after playback.
		Handheld.PlayFullScreenMovie(URL, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		
		// Force the screen to be rotatable
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Debug.Log ("Video playback completed.");
		
		// Loads by name; MainMenu must be listed in the build settings.
		Application.LoadLevel("MainMenu");
	}
	
	private void Update() {
	}

}
