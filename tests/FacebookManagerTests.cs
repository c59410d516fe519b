using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class FacebookManagerTests : GameTest {
    private static FacebookManager fm { get { return FacebookManager.instance; } }

    // Stage 10 gives a bounty of 12.4, rounded to 12, times 25.
    private void victory() {
        boot("lastStage=10", "gold=100");
        // Gold starts at 100, so a bounty of 300 gives the 400 that the posting tests expect.
        press(delegate { fm.showAskPopup(10); });
    }

    private static Texture image(string _popup) {
        // The popup's child named image holds a RawImage, and its texture is the picture that the
        // popup shows.
        return Host.find(_popup).transform.FindChild("image").GetComponent<RawImage>().texture;
    }

    [Fact]
    public void askPopupShowsTheBounty() {
        victory();
        Assert.Equal(text(237) + "300" + text(238), showing("askPost"));
        Assert.Equal(GameManager.UI_FOCUS.popupPost_ask, GameManager.instance.getFocusedUI());
    }

    [Fact]
    public void screenshotIsTheScreenAndItsPng() {
        victory();
        press(delegate { fm.takeScreenshot(false); });
        press(fm.onFacebook);
        // The screenshot covers the whole 720 by 1280 screen.
        Assert.Equal(Screen.width, image("posting").width);
        Assert.Equal(Screen.height, image("posting").height);
        press(delegate { fm.onPostOrNot(1); });
        // The post's printed line must not report an empty PNG.
        Assert.DoesNotContain("with a 0-byte image", printed.ToString());

        // The next victory's screenshot releases the previous one's texture.
        Texture first = image("posting");
        // Destroy marks the old texture, so the Object == overload makes it equal null although
        // the test still holds the reference; Assert.Null compares the reference itself and would
        // fail here.
        press(delegate { fm.takeScreenshot(false); });
        Assert.True(first == null);
    }

    [Fact]
    public void facebookPostAddsTheBountyToGold() {
        victory();
        Assert.False(fm.IsFBLogin());
        press(delegate { fm.takeScreenshot(false); });
        press(fm.onFacebook);
        Assert.True(shown("posting"));
        // The posting field opens empty; whatever is typed is the text that the post prints.
        Assert.Equal("", Host.find("postingInput").GetComponent<InputField>().text);
        type("postingInput", "I won");
        press(delegate { fm.onPostOrNot(1); });

        Assert.Contains("(Facebook) posted \"I won\"", printed.ToString());
        Assert.Equal(text(248), showing("postResult"));
        Assert.Equal(400f, GameManager.instance.gold);
        // The saved value matches the one in memory, so the reward was written to PlayerPrefs.
        Assert.Equal(400f, PlayerPrefs.GetFloat("gold"));
        // Posting logs into Facebook on the way.
        Assert.True(fm.IsFBLogin());
        // After two seconds the result popup is gone and the popup flag is cleared.
        Host.run(2f);
        Assert.False(shown("postResult"));
        Assert.False(fm.isPopupOpen);
    }

    [Fact]
    public void tweetAddsTheBountyToGold() {
        victory();
        press(fm.onTwitter);
        // The composer answers DONE by default, so the tweet goes through with text(253) followed
        // by the link.
        Assert.Contains("(Twitter) tweet \"" + text(253) + GameManager.instance.snsLink + "\"", printed.ToString());
        Assert.Equal(text(250), showing("postResult"));
        Assert.Equal(400f, GameManager.instance.gold);
        Assert.Equal(400f, PlayerPrefs.GetFloat("gold"));
    }

    [Fact]
    public void cancelledTweetOrSkippedWaitGivesNoGold() {
        victory();
        // The answer is set before the tweet, because the composer reads it when it finishes.
        NPBinding.Twitter.composerAnswer = eTwitterComposerResult.CANCELLED;
        press(fm.onTwitter);
        Assert.Equal(text(249), showing("postResult"));
        Assert.Equal(100f, GameManager.instance.gold);

        // Skipping the wait shows the same text as the later and cancel paths and hides the
        // waiting popup.
        press(fm.onSkipWaiting);
        Assert.Equal(text(247), showing("postResult"));
        Assert.False(shown("waiting"));
    }

    [Fact]
    public void laterClosesTheAskPopup() {
        victory();
        press(fm.onLater);
        Assert.False(shown("askPost"));
        Assert.Equal(GameManager.UI_FOCUS.none, GameManager.instance.getFocusedUI());
        Assert.Equal(text(247), showing("postResult"));
    }

    [Fact]
    public void purchasePostAddsATenthOfTheGemsAndRefreshesTheScene() {
        boot("dia=250");
        GameManager.instance.setState(GameManager.STATE.selectHero);
        press(delegate { fm.postAuto(250); });
        // The field is prefilled with the gem count and the link, and Assert.Same checks that the
        // picture is the sample texture object itself.
        Assert.Equal(text(255) + "250" + text(256) + GameManager.instance.snsLink, Host.find("autoPostingInput").GetComponent<InputField>().text);
        Assert.Same(fm.sampleTexture, image("autoPosting"));
        press(delegate { fm.onPostOrNot(1); });

        // 250 gems plus a tenth, 25, gives 275, and both the save and the gem label follow.
        Assert.Equal(275, Player.instance.dia);
        Assert.Equal(275, PlayerPrefs.GetInt("dia"));
        Assert.Equal("275", showing("dia"));
        Assert.Equal(text(248), showing("autoPostResult"));
        Assert.Contains("(Facebook) posted \"" + text(255) + "250", printed.ToString());
    }

    [Fact]
    public void purchaseRewardRoundsHalfUp() {
        boot();
        GameManager.instance.setState(GameManager.STATE.upgrade);
        press(delegate { fm.postAuto(25); });
        press(delegate { fm.onPostOrNot(1); });
        // A tenth of 25 is 2.5, and the expected 3 shows the half rounding up; Mathf.Round(2.5f)
        // would give 2.
        Assert.Equal(3, Player.instance.dia);
        press(delegate { fm.postAuto(24); });
        press(delegate { fm.onPostOrNot(1); });
        // A tenth of 24 is 2.4, which rounds to 2, so 3 + 2 = 5, and the upgrade scene's gem label
        // shows it.
        Assert.Equal(5, Player.instance.dia);
        Assert.Equal("5", Host.find("upgrade").transform.FindChild("dia").GetComponent<Text>().text);
    }

    [Fact]
    public void cancelInEitherPostingPopupGivesNothing() {
        victory();
        // No screenshot is taken first; cancelling the posting popup still shows the
        // nothing-posted text and leaves gold at 100.
        press(fm.onFacebook);
        press(delegate { fm.onPostOrNot(0); });
        Assert.Equal(text(247), showing("postResult"));
        Assert.Equal(100f, GameManager.instance.gold);

        press(delegate { fm.postAuto(100); });
        press(delegate { fm.onPostOrNot(0); });
        Assert.Equal(text(247), showing("autoPostResult"));
        Assert.Equal(0, Player.instance.dia);
        // Neither cancel printed a post.
        Assert.DoesNotContain("(Facebook) posted", printed.ToString());
    }
}
