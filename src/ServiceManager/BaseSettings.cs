namespace ServiceManager{
/// <summary>
/// Remote settings shared by every service, stored by DataUtil.StoreSettings.
/// </summary>
public class BaseSettings {
	public static readonly DataField EnableAds = new DataField("enable_ads", true, false);
	/// <summary>
	/// Seconds the app must stay in the background before a resume shows an ad; 0 turns it off.
	/// </summary>
	public static readonly DataField BackroundMinimumTime = new DataField("background_minimum_time", 30, false);
	/// <summary>
	/// Comma-separated device IPs that never see ads; "all" first ignores every device.
	/// </summary>
	public static readonly DataField ListIgnoreIPs = new DataField("list_ignore_ips", string.Empty, false);

	public static DataField[] SettingsField = new DataField[] { EnableAds, BackroundMinimumTime, ListIgnoreIPs };
}
}
