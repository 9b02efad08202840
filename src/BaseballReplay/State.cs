namespace BaseballReplay {
	/// <summary>
	/// GameController2's modes. ReadingFiles comes first, so a new controller starts in it and
	/// draws the loading message until startUp picks the next one.
	/// </summary>
	public enum State {
		ReadingFiles,
		SelectFile,
		Game,
		Paused,
		End,
		Error,
		RecordOneInning,
		RecordOneInningScreen
	}
}
