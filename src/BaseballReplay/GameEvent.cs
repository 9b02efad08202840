/*
 * Holds one parsed row of play-by-play data as plain public fields that other code reads and
 * writes directly, with no logic of its own.
 */
using System.Collections.Generic;

namespace BaseballReplay {

	/// <summary>
  	/// A model for the contents of each row in the PAC file
 	/// </summary>
	public class GameEvent {
		public int inning;
		public bool inningTop;
		public string text;
		public int teamAPitcherIndex;
		public int teamBPitcherIndex;
		public bool substitutePitcher;
		/// <summary>
		/// Dice roll, split, pitches and outs are kept as raw strings, not parsed numbers.
		/// </summary>
		public string diceRoll;
		public string split;
		public string pitches;
		/// <summary>
		/// The two score lists are plain ints.
		/// </summary>
		public List<int> scoreArray1;
		public List<int> scoreArray2;
		public int r1;
		public int h1;
		public int e1;
		public int r2;
		public int h2;
		public int e2;
		public string outs;
		public bool isBold;
		public bool runnerOnFirstBase;
		public bool runnerOnSecondBase;
		public bool runnerOnThirdBase;
		public string playersName;
		public string firstBasePlayerName;
		public string secondBasePlayerName;
		public string thirdBasePlayerName;
		public int homeBaseMoveTo;
		public int firstBaseMoveTo;
		public int secondBaseMoveTo;
		public int thirdBaseMoveTo;
		public int commentaryIndex;
		public bool homerun;
	}
}
