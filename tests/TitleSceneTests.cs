using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class TitleSceneTests : GameTest {
    private static TitleScene title { get { return TitleScene.instance; } }
    private static GameManager gm { get { return GameManager.instance; } }

    [Fact]
    public void bootLoadsTheSaveAndShowsTheTitle() {
        boot("gold=1500", "dia=30", "lastStage=7");

        Assert.Equal(GameManager.STATE.title, gm.state);
        Assert.Equal(1500f, gm.gold);
        Assert.Equal(7, gm.lastStage);
        Assert.Equal(30, Player.instance.dia);
        string screen = Host.screen();
        // Each button's Animator got the Normal trigger, which the screen prints in brackets after
        // the name.
        Assert.Contains("btnClassic [Normal]", screen);
        Assert.Contains("btnColosseum [Normal]", screen);
        Assert.Contains("btnRaid [Normal]", screen);
        foreach (string hidden in new string[] { "gameplay", "askCloud", "askCoupon", "askPost", "posting", "postResult", "waiting", "autoPosting", "autoPostResult", "selectHero" }) {
            Assert.False(shown(hidden), hidden);
        }
        // FB is initialised during boot, and the Facebook manager prints that it is done.
        Assert.True(FB.IsInitialized);
        Assert.Contains("FacebookManager.init : done", printed.ToString());
    }

    [Fact]
    public void startGoesToTheHeroSelection() {
        boot();
        press(title.onStart);
        Assert.Equal(GameManager.STATE.selectHero, gm.state);
        Assert.True(shown("selectHero"));
        Assert.False(shown("title"));
        Assert.Contains("(sound) start", printed.ToString());
    }

    [Fact]
    public void colosseumNeedsThreeUnlockedHeroes() {
        // Hero 2 has a stage but no unlock flag, so only two heroes count, and the colosseum
        // refuses with text(404) and the error sound.
        boot("heroUnlocked_0=1", "heroUnlocked_1=1", "heroStage_2=40");
        press(title.onColosseum);
        Assert.Equal(GameManager.STATE.title, gm.state);
        Assert.Equal(text(404), showing("message"));
        Assert.Contains("(sound) error", printed.ToString());
        // The message hides within two seconds.
        Host.run(2f);
        Assert.Null(showing("message"));

        // Unlocked heroes need not be consecutive: 0, 1 and 28 make three.
        boot("heroUnlocked_0=1", "heroUnlocked_1=1", "heroUnlocked_28=1");
        press(title.onColosseum);
        Assert.Equal(GameManager.STATE.colosseum, gm.state);
    }

    [Fact]
    public void raidNeedsThreeUnlockedHeroesThatClearedStage40() {
        // Heroes 0 and 1 qualify at stages 40 and 41; hero 2 is at 39, and hero 3 is at 40 but not
        // unlocked, so only two meet the rule.
        boot("heroUnlocked_0=1", "heroUnlocked_1=1", "heroUnlocked_2=1", "heroStage_0=40", "heroStage_1=41", "heroStage_2=39", "heroStage_3=40");
        press(title.onRaid);
        Assert.Equal(GameManager.STATE.title, gm.state);
        Assert.Equal(text(405), showing("message"));

        // Raising hero 2 to exactly 40 makes three, so stage 40 itself counts.
        boot("heroUnlocked_0=1", "heroUnlocked_1=1", "heroUnlocked_2=1", "heroStage_0=40", "heroStage_1=41", "heroStage_2=40");
        press(title.onRaid);
        Assert.Equal(GameManager.STATE.raid, gm.state);
    }

    [Fact]
    public void escapeClosesTheFocusedPopupUnpausesOrQuits() {
        boot();
        press(title.onAskCloud);
        // A single frame with the key down closes the focused popup instead of quitting.
        Host.press(KeyCode.Escape);
        Assert.False(shown("askCloud"));
        press(title.onAskCoupon);
        Host.press(KeyCode.Escape);
        Assert.False(shown("askCoupon"));
        Assert.Equal(GameManager.UI_FOCUS.none, gm.getFocusedUI());

        // While paused, Escape only unpauses.
        gm.onPause();
        Host.press(KeyCode.Escape);
        Assert.False(gm.isPaused);
        Assert.False(Host.hasQuit);

        // From the credits reached from the title, Escape does not quit either.
        gm.setState(GameManager.STATE.credits_fromTitle);
        Host.press(KeyCode.Escape);
        Assert.False(Host.hasQuit);

        gm.setState(GameManager.STATE.title);
        Host.press(KeyCode.Escape);
        // Only in the title state with nothing open does Escape quit, and Application.Quit also
        // writes PlayerPrefs to the file.
        Assert.True(Host.hasQuit);
    }

    [Fact]
    public void gameplaySignsInThenTogglesThePanel() {
        boot();
        // The refusal is set after boot, because Host.reset builds new game services.
        NPBinding.GameServices.refuseSignIn = true;
        press(title.onGameplay);
        // A refused sign-in leaves the panel hidden.
        Assert.False(shown("gameplay"));

        NPBinding.GameServices.refuseSignIn = false;
        press(title.onGameplay);
        Assert.True(shown("gameplay"));
        press(title.onGameplay);
        Assert.False(shown("gameplay"));
    }

    [Fact]
    public void achievementsAndLeaderboardOpenAfterSigningIn() {
        boot();
        press(title.onAchievement);
        Assert.True(NpManager.instance.checkSignedIn());
        press(title.onLeaderboard);
        Assert.Contains("the achievements UI is open", printed.ToString());
        Assert.Contains("the leaderboard UI is open", printed.ToString());
    }

    [Fact]
    public void cloudPopupOpensAndCancels() {
        boot();
        press(title.onAskCloud);
        Assert.True(shown("askCloud"));
        Assert.Equal(GameManager.UI_FOCUS.popupCloud, gm.getFocusedUI());
        press(title.onCloudCancel);
        Assert.False(shown("askCloud"));
        Assert.Equal(GameManager.UI_FOCUS.none, gm.getFocusedUI());
    }

    [Fact]
    public void cloudSaveReportsItsResult() {
        boot("dia=12");
        press(title.onAskCloud);
        press(title.onCloudSave);
        Assert.Equal(text(357), showing("message"));
        // Once the save reports, the cover is hidden again and the focus is cleared.
        Assert.False(shown("cover"));
        Assert.Equal(GameManager.UI_FOCUS.none, gm.getFocusedUI());

        // The store's folder cannot be made: the save fails.
        CloudServices.folder = PlayerPrefs.path;
        press(title.onCloudSave);
        Assert.Equal(text(358), showing("message"));
    }

    [Fact]
    public void cloudLoadBringsTheSavedDataBack() {
        boot("gold=700", "dia=40", "heart=3", "heroUnlocked_3=1", "heroStage_3=12");
        // Nothing is stored yet, so Load hands on null and text(360) shows.
        press(title.onCloudLoad);
        Assert.Equal(text(360), showing("message"));

        press(title.onCloudSave);
        // Gold, gems and an unlock flag are changed after the cloud save, so the load has to bring
        // back each of them.
        gm.gold = 1;
        Player.instance.dia = 5;
        PlayerPrefs.SetInt("heroUnlocked_3", 0);
        press(title.onCloudLoad);

        Assert.Equal(text(359), showing("message"));
        Assert.Equal(700f, gm.gold);
        Assert.Equal(40, Player.instance.dia);
        Assert.Equal(3, Player.instance.heart);
        // The hero unlock comes back from the cloud even though the save had set it to 0.
        Assert.Equal(1, gm.getCountUnlockedHeroes());
        Assert.Contains("dia=40", saved());
    }

    [Fact]
    public void couponPopupSignsInOpensEmptyAndCancels() {
        boot();
        // Text typed before the popup opens is cleared when it opens.
        type("couponInput", "OLD");
        press(title.onAskCoupon);
        Assert.True(shown("askCoupon"));
        Assert.Equal("", Host.find("couponInput").GetComponent<UnityEngine.UI.InputField>().text);
        Assert.Equal(GameManager.UI_FOCUS.popupCoupon, gm.getFocusedUI());
        press(title.onCancelAskCoupon);
        Assert.False(shown("askCoupon"));
        Assert.Equal(GameManager.UI_FOCUS.none, gm.getFocusedUI());
    }

    [Fact]
    public void creditsShowTheCredits() {
        boot();
        press(title.onCredits);
        Assert.Equal(GameManager.STATE.credits_fromTitle, gm.state);
        Assert.True(shown("credits"));
    }
}
