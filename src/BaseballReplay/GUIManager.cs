/*
 * Drives the replay screen's uGUI from GameController2. Each OnGUI pass copies the title, inning,
 * outs and current commentary, then fills a ten-column line score and R/H/E totals from the
 * current commentary event. It also rebuilds the scrolling commentary log as rich text, newest row
 * first. Buttons and the speed slider call public handlers that forward to the controller and swap
 * the play and pause buttons between two recorded heights. Once the controller reaches State.End,
 * the final box score panel is rebuilt and shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BaseballReplay {
	public class GUIManager : MonoBehaviour {
		public GameController2 gameController;
		public Text labelGameTitle;
		public Image imageInningArrowTop;
		public Image imageInningArrowBottom;
		public Text labelCurrentInning;
		public Text labelCurrentOuts;
		public Text labelCommentary;
		public Button buttonPlay;
		public Button buttonPause;
		public Slider speedSlider;
		public Image scoreboard;
		public Text labelTeamA;
		public Text labelTeamB;
		public List<Text> inningHeaders;
		public List<Text> scoreA;
		public List<Text> scoreB;
		public List<Text> rheA;
		public List<Text> rheB;
		public Text htmlCommentaryText;
		public ScrollRect commentaryTab;
		/// <summary>
		/// Anchored x that the commentary tab eases toward: -299 when out, 0 when in.
		/// </summary>
		private float commentaryTabTarget;
		private bool commentaryTabIsOut = false;
		public Text htmlBoxScoreText;
		public ScrollRect finalBoxScores;
		/// <summary>
		/// Active marks the half-inning being played; inactive is a dimmed, partly transparent
		/// grey.
		/// </summary>
		Color colorActive = new Color(1f, 1f, 1f, 1f);
		Color colorInactive = new Color(0.4f, 0.4f, 0.4f, 0.75f);
		private float enabledButtonY;
		private float disabledButtonY;
		
		// Use this for initialization
		void Awake () {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		void Start () {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			labelGameTitle.text = string.Empty;
			
			imageInningArrowTop.color = colorActive;
			imageInningArrowBottom.color = colorInactive;
			
			labelCurrentInning.text = string.Empty;
			labelCurrentOuts.text = string.Empty;
			labelCommentary.text = string.Empty;

			// Defaults to 5 seconds unless a value is saved under the same key that sliderChanged
			// writes.
			float playbackDelay = 5f;
			if (PlayerPrefs.HasKey("playbackDelay")) {
				playbackDelay = PlayerPrefs.GetFloat("playbackDelay");
			}

			speedSlider.value = playbackDelay;
			gameController.playbackDelay = playbackDelay;

			// The pause button starts hidden by disabling it and zeroing its child renderer's
			// alpha.
			buttonPause.enabled = false;
			buttonPause.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);

			// Start must run before any click handler. It records the play button's height as the
			// shown position and the pause button's as the hidden one, which enableButton and
			// disableButton move buttons between.
			enabledButtonY = buttonPlay.transform.position.y;
			disabledButtonY = buttonPause.transform.position.y;

			labelTeamA.text = string.Empty;
			labelTeamB.text = string.Empty;

			foreach (Text t in scoreA) {
				t.text = string.Empty;
			}
			foreach (Text t in scoreB) {
				t.text = string.Empty;
			}
			
			foreach (Text t in rheA) {
				t.text = string.Empty;
			}
			foreach (Text t in rheB) {
				t.text = string.Empty;
			}

			// The box score panel stays hidden until the controller reaches State.End.
			finalBoxScores.gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		void OnGUI() {
			
			labelGameTitle.text = gameController.gameTitle;
			
			labelCommentary.text = gameController.currentCommentaryText;

			if (gameController.isTopOfInning) {
				imageInningArrowTop.color = colorActive;
				imageInningArrowBottom.color = colorInactive;
			} else {
				imageInningArrowTop.color = colorInactive;
				imageInningArrowBottom.color = colorActive;
			}

			labelCurrentInning.text = gameController.currentInning.ToString ();
			labelCurrentOuts.text = gameController.numberOfOuts.ToString() + " out";
						
			GameEvent ge = gameController.currentCommentaryGameEvent;
			// With no current commentary event there is nothing to score, so the whole scoreboard
			// is hidden.
			if (ge == null) {
				scoreboard.gameObject.SetActive(false);
			} else {
				scoreboard.gameObject.SetActive(true);

				labelTeamA.text = gameController.teamAName;
				labelTeamB.text = gameController.teamBName;

				// Header shows 1..10, but each slot up to the current extra inning reads ten more for
				// each ten innings; e.g. inning 12 shows 11,12,3..10.
				for (int i = 0; i < 10; i++) {
					int inningNum = i + 1;
					while (ge.inning > 10 && ge.inning >= inningNum + 10) {
						inningNum += 10;
					}
					inningHeaders[i].text = inningNum.ToString();
				}
				// Innings 11+ reuse the same ten columns, shifted by ten for each ten innings.
				int start = ge.inning / 10;

				// The branch tests the controller's inning, while start comes from the event's
				// inning.
				if (gameController.currentInning > 10) {
					// In extra innings column ten keeps team B's tenth-inning runs. The loop below
					// rewrites only the columns for innings past the last multiple of ten. For
					// example, at inning 12 with start 1, i runs 10 and 11 into columns 0 and 1.
					scoreB[9].text = ge.scoreArray2[9].ToString();
					for (int i = start * 10; i < gameController.currentInning; i++) {
						int k = i - start * 10;

						scoreA[k].text = string.Empty;
						scoreB[k].text = string.Empty;

						if (ge.scoreArray1.Count > i) {
							// The side now batting has its newest entry blanked while it reads 0,
							// so an unfinished half-inning shows empty rather than zero. This
							// holds for team A in the top half and team B in the bottom, except on
							// the controller's last game event.
							if (!(i == ge.scoreArray1.Count - 1 && ge.scoreArray1[i].ToString() == "0" && ge.inningTop
							      && gameController.gameEvents.Count - 1 != gameController.commentaryGameEventIndex)) {
								scoreA[k].text = ge.scoreArray1[i].ToString();
							}
						}
						if (ge.scoreArray2.Count > i) {
							if (!(i == ge.scoreArray2.Count - 1 && ge.scoreArray2[i].ToString() == "0" && !ge.inningTop
							      && gameController.gameEvents.Count - 1 != gameController.commentaryGameEventIndex)) {
								scoreB[k].text = ge.scoreArray2[i].ToString();
							}
						}
					}
				} else {
					// Through inning ten each index i is its own column.
					for (int i = 0; i < gameController.currentInning; i++) {
						scoreA[i].text = string.Empty;
						scoreB[i].text = string.Empty;
						
						if (ge.scoreArray1.Count > i) {
							if (!(i == ge.scoreArray1.Count - 1 && ge.scoreArray1[i].ToString() == "0" && ge.inningTop
							      && gameController.gameEvents.Count - 1 != gameController.commentaryGameEventIndex)) {
								scoreA[i].text = ge.scoreArray1[i].ToString();
							}
						}
						if (ge.scoreArray2.Count > i) {
							if (!(i == ge.scoreArray2.Count - 1 && ge.scoreArray2[i].ToString() == "0" && !ge.inningTop
							      && gameController.gameEvents.Count - 1 != gameController.commentaryGameEventIndex)) {
								scoreB[i].text = ge.scoreArray2[i].ToString();
							}
						}
					}
				}
				
				rheA[0].text = ge.r1.ToString();
				rheA[1].text = ge.h1.ToString();
				rheA[2].text = ge.e1.ToString();
				
				rheB[0].text = ge.r2.ToString();
				rheB[1].text = ge.h2.ToString();
				rheB[2].text = ge.e2.ToString();

				// After the end the log shows every row. Otherwise it stops at the current event's
				// commentary index, clamped into range. With an empty list the clamp yields -1, so
				// no rows are built.
				int index = gameController.commentaryText.Count - 1;
				
				if (gameController.state != State.End) {
					index = Mathf.Clamp(gameController.gameEvents[gameController.commentaryGameEventIndex].commentaryIndex, 0, gameController.commentaryText.Count - 1);
				}

				if (commentaryTabIsOut) {
					commentaryTabTarget = -299;
				} else {
					commentaryTabTarget = 0f;
				}

				Vector2 p = commentaryTab.GetComponent<RectTransform>().anchoredPosition;
				// OnGUI can run several times a frame, and each call moves the tab a fraction of
				// the remaining distance, easing it toward the target rather than jumping.
				p.x = Mathf.Lerp(p.x, commentaryTabTarget, Time.deltaTime * 6f);
				commentaryTab.GetComponent<RectTransform>().anchoredPosition = p;

				string t = string.Empty;
				string inningRow = string.Empty;

				string inningLabel = string.Empty;

				// Walks backwards from index to 0, so the newest row comes first.
				for (int i = index; i >= 0; i--) {
					string b = gameController.commentaryText[i].batter;
					// Names of seven characters or fewer get an extra tab so the following columns
					// line up with longer names.
					if (b.Length <= 7) {
						b = b + "\t";
					}
					b = "<b>" + b + "\t</b>";

					// A rule line is drawn when the first character of the inning text changes
					// between consecutive rows. An inning string of one character or less keeps
					// the previous row's label, so it never starts a new group.
					if (gameController.commentaryText[i].inning.Length > 1) {
						inningLabel = gameController.commentaryText[i].inning.Substring(0, 1);
						if (inningRow != string.Empty && inningLabel != inningRow) {
							t += "________________________________________________________\n";
						}
					} 

					inningRow = inningLabel;

					// Rows whose style contains "Green" are wrapped in a green rich-text colour
					// tag.
					if (gameController.commentaryText[i].style.Contains("Green")) {
						t += "<color=#00ff00ff>";
					}
					t += gameController.commentaryText[i].inning + "\t";
					t += b;

					t += string.Empty + gameController.commentaryText[i].diceRoll + "\t";
					t += string.Empty + gameController.commentaryText[i].text + "\n";
					// Runners go on their own line, indented eight tabs to sit under the text
					// column.
					t += "\t\t\t\t\t\t\t\t" + gameController.commentaryText[i].runners + "\n";
					if (gameController.commentaryText[i].style.Contains("Green")) {
						t += "</color>";
					}
				}

				// While playing, the log is rewritten every pass and clamped. While paused, the
				// text is left as it was and the scroll turns elastic so it can be browsed.
				if (gameController.state != State.Paused) {		
					commentaryTab.movementType = ScrollRect.MovementType.Clamped;

					htmlCommentaryText.text = t;
				} else {			
					// On the first pass after play (the tab is still Clamped) it snaps back to the
					// top, with inertia off so the jump doesn't carry momentum.
					if (commentaryTab.movementType == ScrollRect.MovementType.Clamped && commentaryTab.verticalNormalizedPosition > 0f) {
						commentaryTab.inertia = false;
						commentaryTab.normalizedPosition = new Vector2(0f, 1f);
						commentaryTab.inertia = true;
					}

					commentaryTab.movementType = ScrollRect.MovementType.Elastic;
				}
			}
			
			// Runs every GUI pass after the end, so the box score is rebuilt and reactivated each
			// frame; it snaps to the top only as it is shown.
			if (gameController.state == State.End) {				
				displayBoxScores();
			}
		}

		private void displayBoxScores() {
			string bs = string.Empty;

			for (int i = 0; i < gameController.boxScoreText.Count; i++) {

				if (gameController.boxScoreText[i].style.Contains("Bold")) {
					bs += "<b>";
				}

				bs += gameController.boxScoreText[i].text + "\n";

				if (gameController.boxScoreText[i].style.Contains("Bold")) {
					bs += "</b>";
				}
			}

			htmlBoxScoreText.text = bs;
			
			// This check passes only on the pass where the panel is still inactive, just before it
			// is shown.
			if (!finalBoxScores.gameObject.activeSelf && finalBoxScores.verticalNormalizedPosition > 0f) {
				finalBoxScores.inertia = false;
				finalBoxScores.normalizedPosition = new Vector2(0f, 1f);
				finalBoxScores.inertia = true;
			}
			
			finalBoxScores.gameObject.SetActive(true);
		} 
		
		/// <summary>
		/// Saves the new delay under the key Start reads and applies it to the controller at once.
		/// </summary>
		public void sliderChanged(float newPlaybackDelay) {
			PlayerPrefs.SetFloat("playbackDelay", newPlaybackDelay);

			gameController.playbackDelay = newPlaybackDelay;
		}
		
		/// <summary>
		/// Only flips the flag; OnGUI eases the tab toward the matching target.
		/// </summary>
		public void clickCommentaryTab() {
			commentaryTabIsOut = !commentaryTabIsOut;
		}
		
		public void clickClose() {			
			StartCoroutine(backToMainMenu());
		}

		/// <summary>
		/// Pauses playback and swaps the buttons before hiding the panel.
		/// </summary>
		public void clickCloseBoxScores() {
			clickPause ();
			finalBoxScores.gameObject.SetActive(false);
		}
		
		#region nav
		IEnumerator backToMainMenu() {
			// Needs a GameObject named "Fader" with a Fader; the wait is the length of a full fade.
			float fadeTime = GameObject.Find("Fader").GetComponent<Fader>().BeginFade(1);
			yield return new WaitForSeconds(fadeTime);
			Application.LoadLevel("MainMenu");
		}

		public void clickChangeCamera() {
			gameController.changeCamera();
		}

		public void clickPrev() {
			gameController.clickPrev();
		}

		/// <summary>
		/// Play and pause are swapped: the pressed button hides at the hidden height and the other
		/// shows at the shown height.
		/// </summary>
		public void clickPlay() {
			gameController.togglePlay(true);
			
			disableButton(buttonPlay);
			enableButton(buttonPause);
		}
		
		public void clickPause() {
			gameController.togglePlay(false);

			disableButton(buttonPause);
			enableButton(buttonPlay);
		}

		public void clickNext() {
			gameController.clickNext();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Hides the button by disabling it and setting alpha 0 on the first CanvasRenderer in it
		/// or its children, then moves it to the hidden height recorded in Start.
		/// </summary>
		private void disableButton(Button button) {
			button.enabled = false;
			button.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);

			Vector3 pos = button.transform.position;
			pos.y = disabledButtonY;
			button.transform.position = pos;
		}

		/// <summary>
		/// The inverse of disableButton: re-enables the button, restores full alpha and moves it to
		/// the shown height.
		/// </summary>
		private void enableButton(Button button) {
			button.enabled = true;
			button.GetComponentInChildren<CanvasRenderer>().SetAlpha (1f);

			Vector3 pos = button.transform.position;
			pos.y = enabledButtonY;
			button.transform.position = pos;
		}

		#endregion
	}
}
