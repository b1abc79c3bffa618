using System.Collections.Generic;
using UnityEngine;

public static class Settings {
	#region Vars
	public static class Vars {
		/// <summary>
		/// The penalty spot, 11 m in front of the goal line at z = 0.
		/// </summary>
		public static readonly Vector3 BallDefaultPos = new Vector3(0, 0.11f, -11f);
		/// <summary>
		/// Level of the current opponent; raises the points given for goals and saves.
		/// </summary>
		public static int OppoLevel;
		/// <summary>
		/// Penalty-shootout scores for simulated matches, the winner's first.
		/// </summary>
		public static readonly List<int[]> SimulatedResult = new List<int[]> {
			new int[] { 5, 4 },
			new int[] { 4, 2 },
			new int[] { 3, 1 },
			new int[] { 4, 3 },
			new int[] { 5, 3 }
		};
	}
	#endregion

	#region Local
	public static class Local {
		public static readonly DataField IsFirstTime = new DataField("is_first_time", true, false);
		public static readonly DataField IsMatchSimulated = new DataField("is_match_simulated", false, false);
		public static readonly DataField IsGuideShowed = new DataField("is_guide_showed", false, false);
		public static readonly DataField IsMusicOn = new DataField("is_music_on", true, false);
		public static readonly DataField IsSoundOn = new DataField("is_sound_on", true, false);
	}
	#endregion
}
