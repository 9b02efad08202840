using UnityEngine;

public class Fader : MonoBehaviour {

	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;
	public bool autoFadeIn = true;

	private int drawDepth = -10000;
	/// <summary>
	/// Starts fully opaque and fading in, so each scene opens from the fade texture.
	/// </summary>
	private float alpha = 1.0f;
	private int fadeDir = -1;

	void OnGUI() {
		// Alpha moves fadeSpeed per second, once a frame on the repaint pass; at 0.8 a full fade
		// takes 1.25 s.
		if (Event.current.type == EventType.Repaint) {
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
		}

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);

	}

	/// <summary>
	/// Direction 1 fades to opaque, -1 to clear; returns the seconds a full fade takes, which
	/// callers wait on.
	/// </summary>
	public float BeginFade(int direction) {
		Debug.Log ("Fade:" + direction);
		fadeDir = direction;
		return (1f / fadeSpeed);
	}

	void OnLevelWasLoaded() {
		if (autoFadeIn) {
			BeginFade(-1);
		}
	}
}
