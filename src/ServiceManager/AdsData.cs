namespace ServiceManager{
/// <summary>
/// Local video ad counters. Keys differ from the interstitial ones, since AdsUtil puts both in one
/// table.
/// </summary>
public class VAdsData {
	public static DataField[] DataFileds = new DataField[] {
		new DataField("vads_play_count", 0, false),
		new DataField("vads_last_show_time", 0, false)
	};
}

/// <summary>
/// Local interstitial ad counters.
/// </summary>
public class IAdsData {
	public static DataField[] DataFileds = new DataField[] {
		new DataField("iads_play_count", 0, false),
		new DataField("iads_last_show_time", 0, false)
	};
}
}
