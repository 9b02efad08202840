/*
 * Holds one commentary row as strings: inning, batter, dice roll, text, runners and style, which
 * GUIManager lays out as tab-separated columns. The shorter constructors fill every unset field
 * with an empty string, so GUIManager can read their Length without null checks.
 */
using UnityEngine;

namespace BaseballReplay {
	public class CommentaryText {
		public string inning;
		public string batter;
		public string diceRoll;
		public string text;
		public string runners;
		public string style;
		public string subheadingStyle;
		
		
		public CommentaryText(string i, string b, string d, string t, string r, string s, string sh) {
			inning = i;
			batter = b;
			diceRoll = d;
			text = t;
			runners = r;
			style = s;
			subheadingStyle = sh;
		}

		public CommentaryText(string t, string s, string sh) {
			text = t;
			style = s;
			subheadingStyle = sh;
			inning = string.Empty;
			batter = string.Empty;
			diceRoll = string.Empty;
			runners = string.Empty;
		}

		/// <summary>
		/// The default style "CommentaryT" lacks "Green", so a default row renders uncoloured.
		/// </summary>
		public CommentaryText() {
			text = string.Empty;
			style = "CommentaryT";
			inning = string.Empty;
			batter = string.Empty;
			diceRoll = string.Empty;
			runners = string.Empty;
			subheadingStyle = string.Empty;
		}
		
	}
}
