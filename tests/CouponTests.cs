/*
 * Drives the coupon popup end to end against a local CouponServer that each test starts fresh on a
 * free loopback port and stops in Dispose. The server's address goes into couponUrl before any
 * boot, so Scene.load receives it. Codes go in through submit, and the assertions read the
 * player's fields, the shown message and the save file. A code that is unknown, already used or
 * sent to a stopped server shows the same refusal text, text(370).
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Through the coupon server stand-in, started for each test with the table that ships beside it.
public class CouponTests : GameTest {
    private readonly CouponServer server;

    public CouponTests() {
        // Port 0 lets the system pick a free port; the listener is stopped at once so that the
        // server can bind that same number.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new CouponServer(port, Path.Combine(AppContext.BaseDirectory, "coupons.txt"));
        server.start();
        couponUrl = "http://127.0.0.1:" + port + "/";
    }

    /// <summary>
    /// The server stops before the base class restores the console and deletes the test folder.
    /// </summary>
    public override void Dispose() {
        server.stop();
        base.Dispose();
    }

    /// <summary>
    /// Three presses, each followed by half a second of game time: open the popup, fill its input,
    /// submit.
    /// </summary>
    private static void submit(string _code) {
        press(TitleScene.instance.onAskCoupon);
        type("couponInput", _code);
        press(TitleScene.instance.onSubmitCoupon);
    }

    [Fact]
    public void gemCouponRewardsOnlyItsFirstUse() {
        boot();
        submit("GEM20");
        Assert.Equal(20, Player.instance.dia);
        Assert.Equal("20 宝石を獲得しました。", showing("message"));
        Assert.Contains("dia=20", saved());
        Assert.False(shown("askCoupon"));
        Assert.Equal(GameManager.UI_FOCUS.none, GameManager.instance.getFocusedUI());

        // A second use in the same session is refused with the unknown-code text and leaves the 20
        // gems as they were.
        submit("GEM20");
        Assert.Equal(text(370), showing("message"));
        Assert.Equal(20, Player.instance.dia);
    }

    [Fact]
    public void unknownCodeOrNoServerFails() {
        boot();
        submit("NOSUCHCODE");
        Assert.Equal(text(370), showing("message"));

        server.stop();
        // Two seconds let the earlier message go, so the next read sees only the message for the
        // new submission.
        Host.run(2f);
        submit("GEM5");
        Assert.Equal(text(370), showing("message"));
        Assert.False(shown("askCoupon"));
        Assert.Equal(0, Player.instance.dia);
    }

    [Fact]
    public void package01ShowsItsThreeMessagesInTurn() {
        boot();
        submit("PACKAGE");
        Assert.Equal(1000, Player.instance.dia);
        Assert.Equal(999, Player.instance.heart);
        Assert.True(Player.instance.isPurchasedUnlimitedHearts);
        Assert.True(Player.instance.isPassedInduce_3);
        Assert.Equal("1,000 宝石を獲得しました。", showing("message"));
        // Half a second has already passed in submit, so each 2-second run lands inside the next
        // message, and the third run passes the last one.
        Host.run(2f);
        Assert.Equal("無限 ハートを獲得しました。", showing("message"));
        Host.run(2f);
        Assert.Equal(text(368), showing("message"));
        Host.run(2f);
        Assert.Null(showing("message"));
    }

    [Fact]
    public void removeAdAndPackCouponsGrantWhatTheyList() {
        boot();
        submit("NOADS");
        Assert.True(Player.instance.isPassedInduce_3);
        Assert.Equal(text(368), showing("message"));

        // The gem totals add up: 200 from STARTER, 1,000 more from POWER for 1,200, then 6,000
        // from UNLEASHED for 7,200.
        submit("STARTER");
        Assert.Equal("初心者セットを購入しました。", showing("message"));
        Assert.Equal(200, Player.instance.dia);
        Assert.Equal(3, Player.instance.artifact);

        submit("POWER");
        Assert.Equal("無限セットを購入しました。", showing("message"));
        Assert.Equal(1200, Player.instance.dia);
        Assert.True(Player.instance.isPurchasedUnlimitedHearts);
        Assert.Equal(5, Player.instance.artifactSlot);

        submit("UNLEASHED");
        Assert.Equal("限界突破セットを購入しました。", showing("message"));
        Assert.Equal(7200, Player.instance.dia);
        Assert.Equal(6, Player.instance.scrollAbility);
        Assert.Equal(6, Player.instance.scrollLimitBreak);
        Assert.Contains("scrollLimitBreak=6", saved());
    }

    [Fact]
    public void gStarCouponUnlocksItsHeroOnceOnEachDevice() {
        boot();
        submit("GSTAR");
        Assert.Equal("勇者のクラフトマンが解放しました。", showing("message"));
        Assert.Equal(1, GameManager.instance.getCountUnlockedHeroes());
        Assert.Contains("heroUnlocked_28=1", saved());
        Assert.Contains("isGstarCouponUsed=1", saved());

        // Another device: the server answers EXIST, and the hero is still granted there, once.
        boot();
        // boot writes an empty save, so the used flag and the unlocked hero are gone, while the
        // server, kept for the whole test, still holds the earlier use.
        submit("GSTAR");
        Assert.Equal(1, GameManager.instance.getCountUnlockedHeroes());
        Host.run(2f);
        // The second try on this device is refused with the unknown-code text.
        submit("GSTAR");
        Assert.Equal(text(370), showing("message"));
    }
}
