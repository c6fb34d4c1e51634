/*
 * Loads the MainMenu scene through Play and checks the menu's buttons, ads, store purchases,
 * platform-dependent actions and button feel by what reaches the console and PlayerPrefs. Platform
 * and store ownership are set in Start's setup, before the scene loads; Output holds only what is
 * written after that setup. Each Start resets the host, so the career test can start the menu
 * twice.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MenuStartLoadsAndShowsAdsAndPulsesLogoAndPlay()
    {
        Start("MainMenu");
        // Play button scale is checked to two decimals: 0.35 after 1 s, 0.3 after 2 s, while the
        // logo grows between the two reads.
        Do("wait 1");
        float logoAtOne = Find("Logo").transform.localScale.x;
        Assert.Equal(0.35f, Find("PlayButton").transform.localScale.x, 2);
        Do("wait 1");
        Assert.Equal(0.3f, Find("PlayButton").transform.localScale.x, 2);
        Assert.True(Find("Logo").transform.localScale.x > logoAtOne);
        Assert.Contains("ads: networks loaded", Output);
        Assert.Contains("ads: Leadbolt interstitial shown", Output);
        Assert.True(Shown("RemoveAdsButton"));
    }

    [Fact]
    public void StoredRemoveAdsKeepsAdsOffAndHidesRemoveAndRestore()
    {
        // Start sets ads on before setup, and setup only stores the pref, so the false read must
        // come from the scene acting on removeads; no ads line may be logged.
        Start("MainMenu", setup: () => PlayerPrefs.SetInt("removeads", 1));
        Do("wait 0.1");
        Assert.False(GameConstants.isAdsEnabled);
        Assert.DoesNotContain("ads:", Output);
        Assert.False(Shown("RemoveAdsButton"));
        Assert.False(Shown("RestoreButton"));
    }

    [Fact]
    public void PlayShowsTheCarSelectionScreenWithTheModeButtons()
    {
        Start("MainMenu");
        Do("click PlayButton", "wait 0.1");
        Assert.False(Shown("PlayButton"));
        Assert.True(Shown("CareerModeButton") && Shown("FreeModeButton") && Shown("BackButton"));
        Assert.Contains("sound: ButtonSoundObject", Output);
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    public void MoreOpensTheMoreAppsAddress(RuntimePlatform platform, bool logged)
    {
        // More opens the same address on both platforms tried; only the iPhone run logs the
        // analytics event.
        Start("MainMenu", platform);
        Do("click MoreButton");
        Assert.Contains("OpenURL: " + AdNetworkID_Android.MORE_APPS_URL, Output);
        Assert.Equal(logged, Output.Contains("analytics: More Button Clicked"));
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    [InlineData(RuntimePlatform.Android, true)]
    public void FeedbackSendsTheMailOnPhonesOnly(RuntimePlatform platform, bool mailed)
    {
        // The button sound plays on both platforms, but the mail and the analytics event only on
        // Android.
        Start("MainMenu", platform);
        Do("click FeedbackButton");
        Assert.Contains("sound: ButtonSoundObject", Output);
        Assert.Equal(mailed, Output.Contains("android: com.oas.emailcompose.EmailActivity.sendEmail(Feedback, com.lg.crazy.taxi.driver"));
        Assert.Equal(mailed, Output.Contains("analytics: Feedback Button Clicked"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoveAdsChangesNothingUnpaidAndTurnsAdsOffWhenOwned(bool owned)
    {
        // When the remove-ads product is not owned, the click logs not paid and keeps ads and the
        // button; when owned, ads go off, the button hides and removeads is stored as 1.
        Start("MainMenu", RuntimePlatform.Android, () =>
        {
            if (owned)
            {
                StoreScript.MarkOwnedForTest(AdNetworkID_Android.PACKAGE_NAME + ".removeads");
            }
        });
        Do("click RemoveAdsButton");
        Assert.Equal(!owned, Output.Contains("not paid"));
        Assert.Equal(!owned, GameConstants.isAdsEnabled);
        Assert.Equal(!owned, Shown("RemoveAdsButton"));
        Assert.Equal(owned ? 1 : 0, PlayerPrefs.GetInt("removeads"));
    }

    [Fact]
    public void RestoreAppliesOwnedProductsAndHidesItsButton()
    {
        // Restoring the three owned products turns ads off and stores the full unlocks: 15 levels,
        // unlocked 1 and car3 1.
        Start("MainMenu", RuntimePlatform.Android, () =>
        {
            foreach (var product in new[] { ".removeads", ".unlockall", ".unlockcars" })
            {
                StoreScript.MarkOwnedForTest(AdNetworkID_Android.PACKAGE_NAME + product);
            }
        });
        Do("click RestoreButton");
        Assert.False(Shown("RestoreButton"));
        Assert.False(Shown("RemoveAdsButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
        Assert.Equal(15, PlayerPrefs.GetInt("unlockedlevels"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("car3"));
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, AdNetworkID_IOS.PACKAGE_NAME + ".unlockall", true)]
    [InlineData(RuntimePlatform.IPhonePlayer, AdNetworkID_Android.PACKAGE_NAME + ".unlockall", false)]
    [InlineData(RuntimePlatform.LinuxPlayer, ".unlockall", true)]
    public void RestoreMapsProductIdsByThePlatformsBundle(RuntimePlatform platform, string productId, bool unlocked)
    {
        // A product counts only under the running platform's bundle id: the iOS id on iPhone
        // unlocks, the Android id on iPhone does not, and on Linux the bare suffix matches.
        Start("MainMenu", platform, () => StoreScript.MarkOwnedForTest(productId));
        Do("click RestoreButton");
        Assert.Equal(unlocked ? 15 : 0, PlayerPrefs.GetInt("unlockedlevels"));
    }

    [Fact]
    public void PurchaseOnIPhoneDoesNotApplyTheAndroidProductId()
    {
        Start("MainMenu", RuntimePlatform.IPhonePlayer, () => StoreScript.MarkOwnedForTest(AdNetworkID_Android.PACKAGE_NAME + ".removeads"));
        Do("click RemoveAdsButton");
        Assert.True(GameConstants.isAdsEnabled);
        Assert.True(Shown("RemoveAdsButton"));
    }

    [Theory]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true)]
    [InlineData(NetworkReachability.NotReachable, false)]
    public void AndroidBackKeyShowsTheExitDialog(NetworkReachability reachability, bool interstitial)
    {
        // The exit dialog opens either way; the interstitial is shown only when the network is
        // reachable.
        Start("MainMenu", RuntimePlatform.Android, () => Host.SetReachability(reachability));
        Do("wait 0.1", "key Escape");
        Assert.Contains("android: com.unity.exitdialog.MainActivity.ShowExitDialog()", Output);
        Assert.Equal(interstitial, Output.Contains("ads: AdMob interstitial shown"));
    }

    [Fact]
    public void QuitEndsTheAnalyticsSession()
    {
        Start("MainMenu");
        Do("wait 0.1");
        // Quitting the host must end the analytics session.
        Host.Quit();
        Assert.Contains("analytics: session ended", Output);
    }

    [Fact]
    public void CareerStartsATimedLevelFromCarSelectionBackReturnsAndFreeLoadsTheGame()
    {
        // Free mode is preset so that choosing Career must switch it; the 4:59 after 2 s shows the
        // level is timed. Free mode then loads scene 1 at its objective.
        Start("MainMenu", setup: () => GameConstants.CurrentGameMode = GameMode.FreeMode);
        Do("click PlayButton", "click CareerModeButton", "wait 0.1");
        Assert.Equal(GameMode.CareerMode, GameConstants.CurrentGameMode);
        Assert.True(Shown("CareerModeButton"));
        Do("click StartButton", "wait 0.1", "click CrossButton", "wait 2");
        Assert.Equal("4:59", Text("text_gametime"));
        Start("MainMenu");
        Do("click PlayButton", "click BackButton", "wait 0.1");
        Assert.True(Shown("PlayButton"));
        Assert.False(Shown("BackButton"));
        Do("click PlayButton", "click FreeModeButton", "wait 0.1");
        Assert.Equal(GameMode.FreeMode, GameConstants.CurrentGameMode);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("CrossButton"));
    }

    [Fact]
    public void ButtonShrinksAndSwapsSpriteWhilePressedAndClicksOnRelease()
    {
        // At 1280×720 the button's resting scale is 640/960 × 1280/720 ≈ 1.185 and its x is -4
        // times that ≈ -4.741. Holding it swaps in the pressed sprite and shrinks it below 1
        // without clicking; the click comes on release.
        Start("MainMenu", setup: () => (Screen.width, Screen.height) = (1280, 720));
        Do("wait 0.1");
        var more = Find("MoreButton");
        Assert.Equal(640f / 960 * 1280 / 720, more.transform.localScale.x, 3);
        Assert.Equal(-4f * 640 / 960 * 1280 / 720, more.transform.localPosition.x, 3);
        var point = ScreenPoint("MoreButton");
        Host.Press(point);
        Do("wait 0.5");
        Assert.Equal("pressed", more.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(more.transform.localScale.x < 1);
        Assert.DoesNotContain("OpenURL", Output);
        Host.Release(point);
        Do("wait 0.5");
        Assert.Equal("normal", more.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("OpenURL", Output);
    }

    [Fact]
    public void ClickNeedsReleaseOnTheButtonDisabledSkipsTheLookAndInactiveIgnores()
    {
        Start("MainMenu");
        Do("wait 0.1");
        var more = Find("MoreButton").GetComponent<DialogButton>();
        Host.Press(ScreenPoint("MoreButton"));
        Do("wait 0.1");
        // Releasing on a different button cancels the click, so neither the address nor the button
        // sound is logged.
        Host.Release(ScreenPoint("FeedbackButton"));
        Do("wait 0.1");
        Assert.DoesNotContain("OpenURL", Output);
        Assert.DoesNotContain("sound", Output);

        // A disabled button keeps its normal sprite and scale 1 while pressed, yet still clicks on
        // release.
        more.SetDisable(true);
        Host.Press(ScreenPoint("MoreButton"));
        Do("wait 0.5");
        Assert.Equal("normal", more.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1f, more.transform.localScale.x, 3);
        Host.Release(ScreenPoint("MoreButton"));
        Do("wait 0.1");
        Assert.Contains("OpenURL", Output);

        // An inactive button ignores the click entirely.
        Find("RemoveAdsButton").GetComponent<DialogButton>().SetActive(false);
        Do("click RemoveAdsButton");
        Assert.DoesNotContain("Remove Ads Clicked", Output);
    }
}
