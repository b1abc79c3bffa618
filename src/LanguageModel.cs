/// <summary>
/// Every string the screens show, read by Json.NET from Resources/Languages.
/// </summary>
public class LanguageModel {
	#region Buttons
	/// <summary>
	/// Json.NET fills these properties by name; a key missing from the language file leaves its
	/// property null.
	/// </summary>
	public string BtnTextMatch { get; set; }
	public string BtnTextNextStage { get; set; }
	#endregion

	#region Messages
	public string MessageExitWithBackButton { get; set; }
	public string MessageConfirmQuitTournament { get; set; }
	public string MessageConfirmQuitMatch { get; set; }
	public string MsgFailedToAdvance { get; set; }
	public string MsgQualifiedToAdvance { get; set; }
	public string MsgYouAreChampion { get; set; }
	public string MsgAskPlayingAllStar { get; set; }
	#endregion

	#region Schedule
	/// <summary>
	/// Put in front of a group's name with a space, as in SelectionGroupLoader, so a group A shows
	/// as Group followed by A.
	/// </summary>
	public string Group { get; set; }
	public string Knockout { get; set; }
	public string R16 { get; set; }
	public string QuarterFinals { get; set; }
	public string SemiFinals { get; set; }
	public string Finals { get; set; }
	#endregion

	#region Selection
	public string Selected { get; set; }
	public string TournamentAchieved { get; set; }
	public string TournamentOpen { get; set; }
	public string TournamentLocked { get; set; }
	public string TournamentNotAvailable { get; set; }
	#endregion
}
