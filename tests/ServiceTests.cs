/*
 * Drives the game through TestGame's commands and checks host output or manager state for ads,
 * settings, reminders, game services, the rate and other-games prompts, audio and overlay fades.
 * Play returns only what was printed since the previous call. Each assertion therefore sees just
 * the output of its own batch of commands, so the order of Play calls within a fact matters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Ads, settings, notifications, game services, prompts, sound and overlays.</summary>
public class ServiceTests : TestGame
{
    [Fact]
    public void AnInterstitialFollowsAClosedPanelAtMostEveryTwoMinutesBehindTheLoadingPanel()
    {
        // The bare Play() returns the start-up output, where the top banner appears. Closing
        // Settings one second into the session must not yet bring an interstitial.
        Assert.Contains("Ad: banner shown at the top", Play());
        Assert.DoesNotContain("interstitial shown", Play("click Settings", "click SettingsClose", "wait 1"));

        // After 120 s, closing a panel brings up the loading panel first. Show prints its text
        // while the interstitial is still pending.
        var shown = Play("wait 120", "click Settings", "click SettingsClose", "show");
        Assert.Contains("LoadingPanelText: W8 M8", shown);
        // Half a second later the interstitial is shown and the loading panel is hidden again.
        Assert.Contains("Ad: interstitial shown", Play("wait 0.5"));
        Assert.False(LoadingPanel.Instance.Loading.activeSelf);

        // Only 60 s after the last interstitial, closing a panel shows none, so the two-minute
        // spacing counts from the previous ad.
        Assert.DoesNotContain("interstitial shown", Play("wait 60", "click Settings", "click SettingsClose", "wait 1"));

        // With a paid transaction set, the same panel close after 120 s followed by a premium case
        // purchase must leave the loading panel hidden.
        UM_InAppPurchaseManager.Client.PayWith("GPA.0002");
        Play("wait 120", "click Settings", "click SettingsClose", "click OpenCase6", "click PremiumBuy", "wait 1");
        Assert.False(LoadingPanel.Instance.Loading.activeSelf);
    }

    [Fact]
    public void ARewardedVideoPausesGameTimeUntilItCloses()
    {
        // A tier 3 weapon is stored with the device clock and the app pauses for 100 s, so the
        // case opens with offline earnings to double.
        SeedAndLeave(0, Stored(maxTier: 3, tiers: new[] { 3 }), 100);
        Open(0);
        var scaleDuringReward = -1f;
        // The handler runs when the doubling reward finishes and captures the time scale while the
        // reward is still active. It must be 0 there and back to 1 afterwards.
        AdsManager.OnDoubleOfflineFinished += () => scaleDuringReward = Time.timeScale;

        Play("click Double", "click Yes");

        Assert.Equal(0, scaleDuringReward);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsToggleSoundAndNotificationsAndOpenRatingMailAndGameServices()
    {
        // Both toggles start ON on a fresh PlayerPrefs file.
        var shown = Play("click Settings", "show");
        Assert.Contains("SFXState: ON", shown);
        Assert.Contains("NotificationsState: ON", shown);

        // One batch flips both toggles and presses the rate, mail, achievements and leaderboard
        // buttons, and each prints its own line into the returned output.
        shown = Play("click SFX", "click Notifications", "click SettingsRate", "click Email", "click AchievementsUI", "click LeaderboardsUI", "show");

        Assert.Contains("SFXState: OFF", shown);
        Assert.Contains("NotificationsState: OFF", shown);
        Assert.False(SettingsManager.Instance.SFX);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.caldevio.casemerge", shown);
        Assert.Contains("Open URL: mailto:support@caldevio.example?subject=Case%20Merge!&body=Hello%20CaldeVio!", shown);
        Assert.Contains("Game services: achievements shown", shown);
        Assert.Contains("Game services: leaderboard cm_unlockedweapons shown", shown);

        // Restart boots on the same PlayerPrefs file, so the OFF sound setting has to come back
        // from storage.
        Restart();
        Assert.Contains("SFXState: OFF", Play("click Settings", "show"));
    }

    [Fact]
    public void ThreeRemindersAreScheduledInTheBackgroundUnlessTurnedOff()
    {
        // Pausing sends the app to the background, where the reminders are scheduled. Their delays
        // are checked in the order they were added.
        Play("pause 5");
        var scheduled = UM_NotificationController.Instance.Scheduled;
        Assert.Equal(new[] { 84600, 259200, 10800 }, scheduled.Select(n => n.seconds));

        // Turning notifications off empties the same list, and a later pause schedules nothing
        // new.
        Play("click Settings", "click Notifications");
        Assert.Empty(scheduled);
        Play("pause 5");
        Assert.Empty(scheduled);
    }

    [Fact]
    public void GameServicesSignInAndNameThePlayerAndTakeTheScore()
    {
        // Sign-in happens during start-up, so the first output holds the player name, taken from
        // the OS user name, and a score of 0 sent to the leaderboard.
        var started = Play();

        Assert.Contains("Game services: signed in as " + Environment.UserName, started);
        Assert.Contains("Game services: score 0 submitted to cm_unlockedweapons", started);
        Assert.Equal(Environment.UserName, SocialManager.Instance.PlayerName);
        Assert.True(SocialManager.Instance.IsConnected);
    }

    [Fact]
    public void TheRatePromptComesAfterPlayWithTenWeaponsAndNoInterstitialAndStopsOnceRated()
    {
        // Indices 0 to 9 mark ten weapons found. Over 240 s of play and a panel close set up the
        // conditions named by the fact before case 0 is seeded and opened.
        GlobalStatsManager.Instance.SetupLastItem(0, 0, 9);
        Play("wait 241", "click Settings", "click SettingsClose", "wait 1");
        Seed(0, Stored(tiers: new[] { 0 }));

        var shown = Play("click OpenCase0", "wait 1", "show");
        Assert.Contains("RateText: Do you like the game? Rate it!", shown);

        // Rating opens the store page and ends the prompt, so reopening the case after leaving it
        // shows no prompt.
        shown = Play("click RateNow", "key Escape", "wait 1", "click OpenCase0", "wait 1", "show");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.caldevio.casemerge", shown);
        Assert.DoesNotContain("RateText", shown);
    }

    [Fact]
    public void ClosingTheRatePromptPutsItOffByTenMinutes()
    {
        GlobalStatsManager.Instance.SetupLastItem(0, 0, 9);
        Seed(0, Stored(tiers: new[] { 0 }));
        Play("wait 900", "click Settings", "click SettingsClose", "wait 1");
        Assert.Contains("RateText", Play("click OpenCase0", "wait 1", "show"));

        // RateLater hides the prompt. It returns only after 600 more seconds and another panel
        // close.
        Assert.DoesNotContain("RateText", Play("click RateLater", "key Escape", "wait 1", "show"));

        Play("wait 600", "click Settings", "click SettingsClose", "wait 1");
        Assert.Contains("RateText", Play("click OpenCase0", "wait 1", "show"));
    }

    [Fact]
    public void TheOtherGamesPromptComesEveryThirdLaunchUntilItsPageWasOpened()
    {
        // The first launch shows no prompt, and after two restarts the third launch shows it.
        Assert.DoesNotContain("OtherGamesText", Play("show"));
        Restart();
        Restart();
        var shown = Play("show");
        Assert.Contains("OtherGamesText: Try our other game!", shown);

        // Opening the page stops the prompt for good: three more launches, which reach the next
        // third launch, show nothing.
        shown = Play("click OtherGamesOpen", "show");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.caldevio.reactor", shown);
        Assert.DoesNotContain("OtherGamesText", shown);
        Restart();
        Restart();
        Restart();
        Assert.DoesNotContain("OtherGamesText", Play("show"));
    }

    [Fact]
    public void MusicLoopsAndMutesAndSoundsUseThePoolUnlessOff()
    {
        // Music plays looped from the manager's own AudioSource at volume 0.5. Turning music off
        // drops that volume to 0.
        var music = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal("Main theme", music.clip.name);
        Assert.Equal(0.5f, music.volume);
        SettingsManager.Instance.Music = false;
        Assert.Equal(0, music.volume);

        // The pool holds 25 distinct sources. Playing the merge sound 25 times must leave Merge 2
        // on more sources than Merge 1.
        var pool = AudioSourcePoolManager.Instance._audioSources;
        Assert.Equal(25, pool.Distinct().Count());
        for (int i = 0; i < 25; i++) SfxManager.Instance.MergeSound.Play();
        Assert.True(pool.Count(s => s.clip.name == "Merge 2") > pool.Count(s => s.clip.name == "Merge 1"));
        // A GUI touch takes exactly one pool source, with volume from 0.9 to 1 and pitch from 0.9
        // to 1.1.
        SfxManager.Instance.GUITouch.Play();
        var touch = pool.Single(s => s.clip == SfxManager.Instance.GUITouch.Clip);
        Assert.InRange(touch.volume, 0.9f, 1f);
        Assert.InRange(touch.pitch, 0.9f, 1.1f);

        // With SFX off, playing a sound puts its clip on no pool source.
        SettingsManager.Instance.SFX = false;
        SfxManager.Instance.GUIWrong.Play();
        Assert.DoesNotContain(pool, s => s.clip == SfxManager.Instance.GUIWrong.Clip);
    }

    [Fact]
    public void LoadingOverlaysCurtainsAndBlinkingTextFade()
    {
        var text = LoadingImage.Instance.Loading.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);

        // 0.05 s after opening a case, the loading text is already fading while the overlay is
        // fully opaque. One second later the overlay is transparent and inactive.
        Play("click OpenCase0", "wait 0.05");
        Assert.True(text.color.a < 1);
        Assert.Equal(1, LoadingImage.Instance.canvasGroup.alpha);

        Play("wait 1");
        Assert.Equal(0, LoadingImage.Instance.canvasGroup.alpha);
        Assert.False(LoadingImage.Instance.Loading.activeSelf);

        // Opening Settings darkens the curtain to alpha 0.6 within 0.3 s, and closing it fades
        // back to 0, both checked to three decimals.
        Play("click Settings", "wait 0.3");
        Assert.Equal(0.6f, Curtain.Instance.CurtainImage.color.a, 3);
        Play("click SettingsClose", "wait 0.3");
        Assert.Equal(0, Curtain.Instance.CurtainImage.color.a, 3);
    }
}
