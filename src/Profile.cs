/*
 * Keeps the player's progress in memory and writes it back to ExtendedPlayerPrefs. Score and Cup
 * change freely through their setters and are stored only on SaveScore or SaveCup, while
 * AchieveTournament and UnlockTournament store their list at once. The constructor reads all four
 * keys, so a fresh install starts at zero with empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's score, cups and tournaments, read from the saved preferences when made. The id
/// lists are saved as comma-separated text.
/// </summary>
public class Profile {
	private const string KeyScore = "profile_score";
	private const string KeyCup = "profile_cup";
	private const string KeyAchievedTournaments = "profile_achieved_tournaments";
	private const string KeyUnlockedTournaments = "profile_unlocked_tournaments";

	public int Score { get; set; }
	public int Cup { get; set; }
	public List<string> AchievedTournamentsIds { get; private set; }
	public List<string> UnlockedTournamentsIds { get; private set; }

	public Profile() {
		Score = ExtendedPlayerPrefs.GetInt(KeyScore, 0);
		Cup = ExtendedPlayerPrefs.GetInt(KeyCup, 0);
		AchievedTournamentsIds = LoadIds(KeyAchievedTournaments);
		UnlockedTournamentsIds = LoadIds(KeyUnlockedTournaments);
	}

	#region Save
	public void SaveScore() {
		ExtendedPlayerPrefs.SetInt(KeyScore, Score);
	}

	public void SaveCup() {
		ExtendedPlayerPrefs.SetInt(KeyCup, Cup);
	}

	/// <summary>
	/// An id that is already present changes nothing and skips the write, so neither list ever
	/// holds duplicates.
	/// </summary>
	public void AchieveTournament(Tournament tournament) {
		if (!AchievedTournamentsIds.Contains(tournament.Id)) {
			AchievedTournamentsIds.Add(tournament.Id);
			SaveIds(KeyAchievedTournaments, AchievedTournamentsIds);
		}
	}

	public void UnlockTournament(Tournament tournament) {
		if (!UnlockedTournamentsIds.Contains(tournament.Id)) {
			UnlockedTournamentsIds.Add(tournament.Id);
			SaveIds(KeyUnlockedTournaments, UnlockedTournamentsIds);
		}
	}
	#endregion

	#region Helper
	/// <summary>
	/// A missing key gives an empty string and therefore an empty list, because empty entries are
	/// dropped; "a,,b" gives a and b.
	/// </summary>
	private static List<string> LoadIds(string key) {
		string text = ExtendedPlayerPrefs.GetString(key, string.Empty);
		return text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
	}

	private static void SaveIds(string key, List<string> ids) {
		ExtendedPlayerPrefs.SetString(key, string.Join(",", ids));
	}
	#endregion
}
