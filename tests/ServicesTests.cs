/*
 * Checks the services the game starts, covering ads, push, Parse, Facebook, sign-in and purchases,
 * by capturing lines from Debug.Logged and reading saved settings. Many tests change static
 * settings such as Settings.Local, AdsUtil counters or AdsManager.CancelShowAdOnStart. The
 * assembly attribute in Play.cs runs tests one at a time, so these changes don't leak into
 * parallel runs. Logs wraps one action, and WinTournament collects logs over a whole simulated
 * tournament.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServiceManager;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// The log lines written while the action runs.
	/// </summary>
	static List<string> Logs(Action action) {
		// The handler is attached only while the action runs. The finally block detaches it even
		// if the action throws, so later log lines never reach this list.
		var lines = new List<string>();
		Action<string> add = lines.Add;
		Debug.Logged += add;
		try {
			action();
		} finally {
			Debug.Logged -= add;
		}
		return lines;
	}

	/// <summary>
	/// Matches by prefix, because many log lines carry details after the call name.
	/// </summary>
	static bool Has(List<string> logs, string start) => logs.Any(l => l.StartsWith(start));

	[Fact]
	public void FirstLaunchStoresDefaultsOnceAndCreatesTheServices() {
		Play play = null;
		// Creating the Play inside Logs captures everything logged during startup.
		var logs = Logs(() => play = new Play());
		Assert.True(Has(logs, "LoadDefaultSettings"));
		// The "none" fallback tells a missing key apart from the stored default.
		Assert.Equal("admob", PlayerPrefs.GetString("iads_type", "none"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AdsManager>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PushBehaviour>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Parse.ParseInitializeBehaviour>());
		Assert.True(Has(logs, "ParseClient.Initialize"));
		// This object is found by its Unity "(Clone)" name, as it comes from an instantiated
		// prefab.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "AdwordsConversionTracking(Clone)");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<FacebookWrapper>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameCenter>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<IAPManager>());

		// The defaults are not loaded again on the second start, so this changed value survives
		// Restart.
		BaseSettings.BackroundMinimumTime.Value = 5;
		logs = Logs(() => play = play.Restart());
		Assert.False(Has(logs, "LoadDefaultSettings"));
		Assert.Equal(5, BaseSettings.BackroundMinimumTime.Value);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AdsManager>());
	}

	[Fact]
	public void EachMatchEndAsksForAnInterstitial() {
		var play = new Play();
		// With simulated matches and the guide already shown, each click plays a whole match and
		// returns to the schedule. That makes exactly two match ends and two interstitial
		// requests.
		Settings.Local.IsMatchSimulated.Value = true;
		Settings.Local.IsGuideShowed.Value = true;
		play.ToSchedule();
		var logs = Logs(() => {
			play.Do("click MatchBtn");
			play.WaitFor("MatchBtn");
			play.Do("click MatchBtn");
			play.WaitFor("MatchBtn");
		});
		Assert.Equal(2, logs.Count(l => l == "IAdsManager.Show: no ad ready"));
	}

	/// <summary>
	/// Plays simulated matches from the group schedule until the player's team is champion.
	/// </summary>
	static List<string> WinTournament(Play play) {
		// Each step clicks the first of MatchBtn, NextStageBtn or CloseBtn on the buttons line, in
		// that order, or just waits. Every step then waits one more second. It stops at the
		// champion line or after 60 steps. First throws if no buttons line shows.
		var logs = new List<string>();
		Action<string> add = logs.Add;
		Debug.Logged += add;
		for (int i = 0; i < 60 && !Has(logs, "You are the champion"); i++) {
			string buttons = play.Screen.Split('\n').First(l => l.StartsWith("buttons:"));
			string next = new[] { "MatchBtn", "NextStageBtn", "CloseBtn" }.FirstOrDefault(buttons.Contains);
			play.Do(next == null ? "wait 1" : "click " + next, "wait 1");
		}
		Debug.Logged -= add;
		return logs;
	}

	[Fact]
	public void TournamentWinCountsThePlayAndTriesVideoThenInterstitial() {
		var play = new Play();
		Settings.Local.IsMatchSimulated.Value = true;
		play.ToSchedule();
		var logs = WinTournament(play);
		// The five lines right after the champion line must come in this order: the play is
		// counted, then a video ad is tried, then an interstitial.
		int won = logs.FindIndex(l => l.StartsWith("You are the champion"));
		Assert.True(won >= 0, string.Join("\n", logs));
		Assert.Equal(new[] { "ShowAds-playCount:1", "VAdsManager.ShowWithPlayCount: no ad ready", "ShowVAds-isShowed:False",
			"IAdsManager.ShowWithPlayCount: no ad ready", "ShowIAds-isShowed:False" }, logs.Skip(won + 1).Take(5));
		Assert.Equal(1, AdsUtil.showAdsPlayCount.Value);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void LaunchFlowRunsAtStartThenEveryReturnTakesTheMinimumTimeRule() {
		var play = new Play();
		// Four seconds after start, the launch flow asks for the start interstitial.
		Assert.Contains("IAdsManager.ShowOnStart: no ad ready", Logs(() => play.Do("wait 4")));

		// Going back to the foreground straight away is cancelled and asks for no ad.
		var logs = Logs(() => play.Do("background", "foreground", "wait 4"));
		Assert.Equal(new[] { "OnBackround count canceled" }, logs);

		BaseSettings.BackroundMinimumTime.Value = 1;
		play.Do("background");
		// This pause is real time via Thread.Sleep, not a game wait. At 2.1 s against a 1 s
		// minimum, the return is counted and asks for the start ad.
		System.Threading.Thread.Sleep(2100);
		logs = Logs(() => play.Do("foreground"));
		Assert.Equal(new[] { "OnBackround counted", "IAdsManager.ShowOnStart: no ad ready" }, logs);

		// The flag is static, so finally resets it for later tests. With it set, a restarted
		// session shows no start ad.
		AdsManager.CancelShowAdOnStart = true;
		try {
			Assert.DoesNotContain("IAdsManager.ShowOnStart: no ad ready", Logs(() => play.Restart().Do("wait 4")));
		} finally {
			AdsManager.CancelShowAdOnStart = false;
		}
	}

	[Fact]
	public void RemoveAdsSwitchesAdsOff() {
		var play = new Play();
		// Remove-ads is set before Restart so the new session starts with it. No ad or background
		// line may appear, and ShowAds counts no play.
		UserData.IsRemoveAds.Value = true;
		play = play.Restart();
		var logs = Logs(() => {
			play.Do("wait 4", "background", "foreground", "wait 4");
			AdsUtil.ShowAds();
		});
		Assert.DoesNotContain(logs, l => l.Contains("Ads") || l.StartsWith("OnBackround"));
		Assert.Equal(0, AdsUtil.showAdsPlayCount.Value);
	}

	[Fact]
	public void ShowAdsKeepsTenSecondsAfterTheLastShownAd() {
		new Play();
		// The last ad was shown 9 s ago, inside the ten-second gap, so ShowAds only counts the
		// play. At 12 s ago it also tries an interstitial, and the count reaches 2.
		ExtendedPlayerPrefs.SetInt("key_last_show_iv_ads_time", AdsUtil.GetCurrentSecondTime() - 9);
		var logs = Logs(AdsUtil.ShowAds);
		Assert.Equal(new[] { "ShowAds-playCount:1" }, logs);

		ExtendedPlayerPrefs.SetInt("key_last_show_iv_ads_time", AdsUtil.GetCurrentSecondTime() - 12);
		logs = Logs(AdsUtil.ShowAds);
		Assert.Equal("ShowAds-playCount:2", logs[0]);
		Assert.Contains("ShowIAds-isShowed:False", logs);
	}

	[Fact]
	public void IgnoreListSwitchesAdsOff() {
		var play = new Play(adsTestScreen: true);
		Assert.Contains("gui buttons:", play.Screen);
		Assert.True(AdsUtil.IsShowIAds());

		// An IP in the ignore list turns off all three ad kinds, and the debug buttons vanish
		// after one frame. A different IP turns ads back on, while "ALL" turns them off for any
		// IP.
		BaseUserData.LocalIP.Value = "10.0.0.2";
		BaseSettings.ListIgnoreIPs.Value = "10.0.0.1,10.0.0.2";
		Assert.False(AdsUtil.IsShowIAds() || AdsUtil.IsShowVAds() || AdsUtil.IsShowBAds());
		Assert.DoesNotContain("gui buttons:", play.Do("wait 0.1") + play.Screen);

		BaseUserData.LocalIP.Value = "10.0.0.3";
		Assert.True(AdsUtil.AdsEnable());
		BaseSettings.ListIgnoreIPs.Value = "ALL";
		Assert.False(AdsUtil.AdsEnable());
	}

	[Fact]
	public void ReceiptQueueNumbersEachReceiptAndIsSavedBetweenRuns() {
		var play = new Play();
		// Receipts get sequence numbers 1 and 2, and the queue survives Restart. Removing 1
		// succeeds once and then reports false. The next receipt gets 3, so numbers are not
		// reused, and 2 and 3 remain after another restart.
		Assert.Equal(1, IAPUtil.AddProcessReceipt(new Hashtable { { "receipt", "a" } }));
		Assert.Equal(2, IAPUtil.AddProcessReceipt(new Hashtable { { "receipt", "b" } }));
		play = play.Restart();
		Assert.Equal(new object[] { "a", "b" }, IAPUtil.IAPProcessingReceipt.Cast<Hashtable>().Select(r => r["receipt"]));

		Assert.True(IAPUtil.RemoveProcessReceiptBySeqNo(1));
		Assert.False(IAPUtil.RemoveProcessReceiptBySeqNo(1));
		Assert.Equal(3, IAPUtil.AddProcessReceipt(new Hashtable { { "receipt", "c" } }));
		play.Restart();
		Assert.Equal(new object[] { 2, 3 }, IAPUtil.IAPProcessingReceipt.Cast<Hashtable>().Select(r => r["seq_no"]));
	}

	[Fact]
	public void SignInIsAskedAtStartAndForTheLeaderboardAndNoScoreGoesOut() {
		Play play = null;
		// Sign-in fails at start. Asking for the leaderboard retries it, but nothing shows the
		// board or reports a score.
		var logs = Logs(() => play = new Play());
		Assert.Contains("Failed to authenticate", logs);

		logs = Logs(() => {
			GameCenter.Instance.ShowLeaderBoard();
			play.Do("background", "foreground");
		});
		Assert.Contains("Social.localUser.Authenticate: sign-in refused", logs);
		Assert.DoesNotContain(logs, l => l.StartsWith("Social.ShowLeaderboardUI") || l.StartsWith("Social.ReportScore") || l.StartsWith("Reporting score"));
	}

	[Fact]
	public void FacebookIsInitialisedAndTheAppActivated() {
		var logs = Logs(() => new Play());
		// Right after Facebook init, exactly these three calls must follow in order.
		int init = logs.IndexOf("FB.Init: initialised without a Facebook server");
		Assert.True(init >= 0);
		Assert.Equal(new[] { "FB.ActivateApp", "FB.Mobile.FetchDeferredAppLinkData: no deferred link", "FB.LogAppEvent: fb_mobile_activate_app" },
			logs.Skip(init + 1).Take(3));
	}

	[Fact]
	public void PushReachesTheAndroidHelper() {
		const string call = "AndroidJavaClass.CallStatic: no Android runtime for com.parse.ParsePushUnityHelper.handleParsePushNotificationReceived";
		var play = new Play();
		// Each delivery, with or without an alert, reaches the Android helper exactly once, and
		// still only once after a restart.
		Assert.Single(Logs(() => Parse.ParsePush.Deliver("{\"alert\":\"hi\"}")), l => l == call);
		play.Restart();
		Assert.Single(Logs(() => Parse.ParsePush.Deliver("{}")), l => l == call);
	}

	[Fact]
	public void AdsDebugScreenShowsItsButtonsAndAsksTheStandIns() {
		Play play = null;
		var logs = Logs(() => play = new Play(adsTestScreen: true));
		Assert.Contains("ShowAds-playCount:1", logs);
		Assert.Contains("gui buttons: UnityAd Waiting... | VAds Waiting... | VAds With Count Waiting... | iAdMob Waiting... | iAds Waiting...", play.Screen);
		// Each button label maps to the log prefix its click must produce. The trailing colon on
		// "VAdsManager.Show:" and "IAdsManager.Show:" keeps them from matching the
		// ShowWithPlayCount lines under Has's prefix check.
		var asked = new Dictionary<string, string> {
			{ "UnityAd Waiting...", "VUnityAdsWrapper.Show" }, { "VAds Waiting...", "VAdsManager.Show:" },
			{ "VAds With Count Waiting...", "VAdsManager.ShowWithPlayCount" }, { "iAdMob Waiting...", "IAdmobWrapper.Show" },
			{ "iAds Waiting...", "IAdsManager.Show:" } };
		foreach (var button in asked)
			Assert.True(Has(Logs(() => play.Do("click " + button.Key)), button.Value), button.Key);
	}

	[Fact]
	public void TestPanelSlidesInAndTheTestButtonSlidesItOut() {
		var play = new Play();
		play.WaitFor("TournamentName");
		CanvasManager canvas = CanvasManager.Instance;
		// After 0.6 s the panel is the holder's only child, resting at anchored position zero. The
		// click on TestBtn removes it in the same time.
		EventManager.EnableTestPanel();
		play.Do("wait 0.6");
		Assert.Equal(1, canvas.TestHolder.childCount);
		Assert.Equal(Vector2.zero, ((RectTransform)canvas.TestHolder.GetChild(0)).anchoredPosition);
		Assert.Contains("SimulateBtnText: Simulate matches: OFF", play.Screen);

		canvas.TestBtn.onClick.Invoke();
		play.Do("wait 0.6");
		Assert.Equal(0, canvas.TestHolder.childCount);
		Assert.DoesNotContain("SimulateBtn", play.Screen);
	}
}
