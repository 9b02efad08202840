/*
 * Pairs one box-score line with a style; styles containing "Bold" render bold.
 */
using UnityEngine;

namespace BaseballReplay {
	public class BoxScoreLine {
		public string text;
		public string style;

		public BoxScoreLine(string t, string s) {
			text = t;
			style = s;
		}
	}
}
