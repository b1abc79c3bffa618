/*
 * Static helpers for ads. They merge ad data and settings into Hashtables, copy a received
 * Hashtable onto the settings fields, and show a throttled ad that tries VAds before IAds. They
 * also answer enable checks that an IP ignore list can override. Times are whole UTC seconds from
 * GetCurrentSecondTime, kept in ExtendedPlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace ServiceManager{
public class AdsUtil {
	public static DataField showAdsPlayCount = new DataField("key_show_ads_play_count",0,false);

	/// <summary>
	/// Hashtable.Add throws if a key appears in both lists, so keys must be unique across VAdsData
	/// and IAdsData. The same holds in GetAdsSettings.
	/// </summary>
	public static Hashtable GetAdsData(){
		Hashtable dics = new Hashtable();
		foreach(DataField data in VAdsData.DataFileds){
			dics.Add(data.Key,data.Value);
		}
		foreach(DataField data in IAdsData.DataFileds){
			dics.Add(data.Key,data.Value);
		}
		return dics;
	}

	public static Hashtable GetAdsSettings(){
		Hashtable dicsSetting = new Hashtable();
		foreach(DataField data in VAdsSettings.SettingsField){
			dicsSetting.Add(data.Key,data.Value);
		}
		foreach(DataField data in IAdsSettings.SettingsField){
			dicsSetting.Add(data.Key,data.Value);
		}
		return dicsSetting;
	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC. The cast drops the fraction.
	/// </summary>
	public static int GetCurrentSecondTime(){
		TimeSpan t = (DateTime.UtcNow - new DateTime(1970, 1, 1));
		int secondsSinceEpoch = (int)t.TotalSeconds;
		return secondsSinceEpoch;
	}

	/// <summary>
	/// Only fields whose key is in data are overwritten, and the others keep their values. A null
	/// or empty table changes nothing. An exception is logged and stops the rest of the loop.
	/// </summary>
	public static void StoreAdSettings(Hashtable data){
		List<DataField> datas = new List<DataField>();
		datas.AddRange(VAdsSettings.SettingsField);
		datas.AddRange(VAdsSettings.AdsTypeField);
		datas.AddRange(IAdsSettings.SettingsField);
		datas.AddRange(IAdsSettings.IAdsTypeField);
		datas.AddRange(BAdsSettings.SettingsField);
		if(data == null || data.Count==0){return;}
		try{
			for(int i = 0; i < datas.Count(); i ++){
				DataField settObj = datas[i];
				if (data.ContainsKey(settObj.Key)){
					settObj.Value = data[settObj.Key];
				}
			}
		}catch(Exception ex){
			Debug.Log("StoreAdSettings-err:"+ex.Message);
		}
	}

	#region Quangcao
	public static void ShowAds(){
		if ((bool)UserData.IsRemoveAds.Value){
			return;
		}

		// The play count goes up on every call past the remove-ads check, even if no ad is shown.
		int playCount = (int)showAdsPlayCount.Value;
		playCount ++;
		showAdsPlayCount.Value = playCount;
		Debug.Log("ShowAds-playCount:"+playCount);

		string keyTimeLastAds = "key_last_show_iv_ads_time";
		int timeLastShowAds = ExtendedPlayerPrefs.GetInt(keyTimeLastAds, 0);
		int currentTime = GetCurrentSecondTime();
		int spentTimeLastAds = currentTime - timeLastShowAds;
		// Enforces a gap of more than 10 seconds. If the last show was at 1000, a call at 1008
		// does nothing and one at 1011 proceeds.
		if (spentTimeLastAds > 10){
			bool isShowed = false;

            if (VAdsManager.Instance != null){
				isShowed = VAdsManager.Instance.ShowWithPlayCount(null, false, -1, -1);
                Debug.Log("ShowVAds-isShowed:" + isShowed);
			}

			if (!isShowed && IAdsManager.Instance != null){
				isShowed = IAdsManager.Instance.ShowWithPlayCount(null, -1, -1);
				Debug.Log("ShowIAds-isShowed:"+isShowed);
			}
				
			// The time is stored only on a real show, so a failed attempt does not restart the
			// gap.
			if (isShowed){
				ExtendedPlayerPrefs.SetInt(keyTimeLastAds,currentTime);
			}
		}
	}

	public static int anyAdsLastShowTime{
		get{
			string key = "key_any_show_ads_last_time";
			return ExtendedPlayerPrefs.GetInt(key, 0);
		}

		set{
			string key = "key_any_show_ads_last_time";
			ExtendedPlayerPrefs.SetInt(key,value);
		}
	}

	public static bool IsAdModBackupMode(){
		return (bool)BAdsSettings.IsAdMobBackupMode.Value;
	}

	public static bool IsIgnoreThisIP(){
		string[] listIgnoreIps = BaseSettings.ListIgnoreIPs.Value.ToString().Split(',');
        if (listIgnoreIps.Length > 0)
        {
            // A first entry of "all", in any case, ignores every IP.
            if (listIgnoreIps[0].ToLower().Equals("all"))
            {
                return true;
            }
            string localIP = BaseUserData.LocalIP.Value.ToString();
            Debug.Log("localIP:" + localIP);
            if (!localIP.Equals(string.Empty))
            {
                return listIgnoreIps.Contains(localIP);
            }
        }
		return false;
	}

	/// <summary>
	/// An ignored IP turns ads off whatever the enable flag says. The same applies to the three
	/// checks below.
	/// </summary>
	public static bool IsShowBAds(){
		if (IsIgnoreThisIP()){
			return false;
		}
		return (bool)BAdsSettings.IsBAdsEnable.Value;
	}

	public static bool IsShowIAds(){
		if (IsIgnoreThisIP()){
			return false;
		}
		return (bool)IAdsSettings.IsIAdsEnable.Value;
	}

	public static bool IsShowVAds(){
		if (IsIgnoreThisIP()){
			return false;
		}
		return (bool)VAdsSettings.IsVAdsEnable.Value;
	}

	public static bool AdsEnable(){
		if (IsIgnoreThisIP()){
			return false;
		}
		return (bool)BaseSettings.EnableAds.Value;
	}
	#endregion
}
}
