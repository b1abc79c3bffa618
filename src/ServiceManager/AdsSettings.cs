namespace ServiceManager{
/// <summary>
/// Video ad settings. Keys differ from the interstitial ones, since AdsUtil puts both in one
/// table.
/// </summary>
public class VAdsSettings {
	public static readonly DataField IsVAdsEnable = new DataField("is_vads_enable", true, false);

	public static DataField[] SettingsField = new DataField[] { IsVAdsEnable };
	public static DataField[] AdsTypeField = new DataField[] { new DataField("vads_type", "unityads", false) };
}

/// <summary>
/// Interstitial ad settings.
/// </summary>
public class IAdsSettings {
	public static readonly DataField IsIAdsEnable = new DataField("is_iads_enable", true, false);

	public static DataField[] SettingsField = new DataField[] { IsIAdsEnable };
	public static DataField[] IAdsTypeField = new DataField[] { new DataField("iads_type", "admob", false) };
}

/// <summary>
/// Banner ad settings.
/// </summary>
public class BAdsSettings {
	public static readonly DataField IsBAdsEnable = new DataField("is_bads_enable", true, false);
	public static readonly DataField IsAdMobBackupMode = new DataField("is_admob_backup_mode", false, false);

	public static DataField[] SettingsField = new DataField[] { IsBAdsEnable, IsAdMobBackupMode };
}
}
