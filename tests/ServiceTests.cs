/*
 * Tests for the shop, ads, leaderboard, sharing, store links and the unicorn bonus. Store results
 * are controlled by AndroidInAppPurchaseManager.Paid, the skus a purchase completes for, and
 * Owned, the skus already held, both cleared by Launch. Each fact clicks through the scene and
 * reads the outcome from engine log lines, core.rotation_cnt and the "rotations" and "Ads" prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Form = FigureGroup.FigureForm;

public class ServiceTests
{
    [Fact]
    public void Shop_opens_and_closes_from_the_menu_and_from_play_and_an_unpaid_purchase_grants_nothing()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click shop");
        Assert.StartsWith("panels: menu, shop\nmenu best 0\nshop ghost elements shown\n", s.Screen());
        Play.Do(s, "click close");
        Assert.StartsWith("panels: menu\n", s.Screen());
        // Closing the shop fires the menu buttons' "show" animator trigger.
        Assert.Equal("show", s.menu.anim_buttons.lastTrigger);

        Play.Do(s, "click play");
        Play.Do(s, "click plus");
        string screen = s.Screen();
        Assert.StartsWith("panels: play, shop\nscore", screen);
        Assert.Contains("board dimmed", screen);
        // Buying 5 asks the store for pay_2; unpaid, the count stays at the default 10.
        Play.Do(s, "click buy 5");
        Assert.True(Play.Said("store: purchase of pay_2 asked") && Play.Said("store: pay_2 not paid"));
        Assert.Equal(10, s.core.rotation_cnt);
        Engine.Log.Clear();
        // Buy 3 sends no store request at all.
        Play.Do(s, "click buy 3");
        Assert.False(Play.Said("store:"));
        Play.Do(s, "click close");
        Assert.StartsWith("panels: play\n", s.Screen());
        Assert.DoesNotContain("board dimmed", s.Screen());
    }

    [Theory]
    [InlineData("click buy 1", "pay_1", false, 10, 0)]
    [InlineData("click buy 1", "pay_1", true, 11, 0)]
    [InlineData("click buy 9999", "pay_5", false, 10, 0)]
    [InlineData("click buy 9999", "pay_5", true, 10009, 1)]
    [InlineData("click noads", "remove_ad", true, 10, 1)]
    public void Purchases_grant_only_when_paid(string click, string sku, bool paid, int rotations, int ads)
    {
        Scene s = Play.Launch();
        if (paid) AndroidInAppPurchaseManager.Paid.Add(sku);
        // Buy buttons are clicked in the open shop; the no-ads button is on the menu itself.
        if (click.StartsWith("click buy")) Play.Do(s, "click shop");
        Play.Do(s, click);
        // The saved count defaults to 10 when read, so an unchanged count also matches when
        // nothing was saved.
        Assert.Equal((rotations, rotations), (s.core.rotation_cnt, PlayerPrefs.GetInt("rotations", 10)));
        Assert.Equal(ads, PlayerPrefs.GetInt("Ads"));
        // pay_1 adds one rotation and never stays Owned; pay_5 adds 9999, sets Ads to 1 and stays
        // Owned, as does remove_ad.
        Assert.Equal(paid && sku != "pay_1", AndroidInAppPurchaseManager.Owned.Contains(sku));
    }

    [Fact]
    public void Owned_purchases_are_applied_at_launch()
    {
        Scene s = Play.Launch(prefs: () => AndroidInAppPurchaseManager.Owned.UnionWith(new[] { "pay_1", "pay_5" }));
        // At launch both owned skus are applied: 10 + 1 + 9999 = 10010 rotations and ads removed,
        // after which only pay_5 remains owned.
        Assert.Equal(10 + 1 + 9999, s.core.rotation_cnt);
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
        Assert.Equal(new[] { "pay_5" }, AndroidInAppPurchaseManager.Owned);
    }

    [Fact]
    public void The_shop_opened_from_the_rotation_panel_closes_back_to_it()
    {
        // The same board as the rotation-panel test: the dot at (2,2) opens the rotation panel,
        // from which the shop is opened.
        string[] rows = Play.Set(Play.Diagonal(), 0, 4, '.');
        Scene s = Play.Resume(rows, 0, Form.DOT, Form.LINE_2_HORISONTAL, Form.CUBE_2x2, () => PlayerPrefs.SetInt("rotations", 0));
        Play.Do(s, "drag left 2 2");
        Play.Do(s, "click shop");
        Assert.StartsWith("panels: play, shop\n", s.Screen());
        Play.Do(s, "click close");
        // Closing the shop returns to the rotation panel and the board stays dimmed.
        Assert.StartsWith("panels: play, rotation\n", s.Screen());
        Assert.Contains("board dimmed", s.Screen());
    }

    [Fact]
    public void No_ads_asks_for_remove_ad_and_unpaid_the_ads_stay()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click noads");
        // An unpaid remove_ad leaves Ads at 0, so the banner still shows in play.
        Assert.True(Play.Said("store: purchase of remove_ad asked") && Play.Said("store: remove_ad not paid"));
        Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
        Play.Do(s, "click play");
        Assert.True(s.ads.banner1.IsOnScreen);
    }

    [Fact]
    public void With_ads_removed_no_banner_or_interstitial_shows()
    {
        Scene s = Play.Resume(Play.Diagonal(), 0, Form.DOT, Form.CUBE_2x2, Form.CUBE_2x2, () => PlayerPrefs.SetInt("Ads", 1));
        Play.Do(s, "drag left 2 2");
        Assert.Contains("game over", s.Screen());
        // With Ads 1 even a direct banner request leaves banner1 null, and no ad line is logged
        // during the whole game over.
        s.ads.BannerDestroy();
        s.ads.CreateBannerCustomPos(0, 0);
        Assert.Null(s.ads.banner1);
        Assert.False(Play.Said("ad: "));
    }

    [Fact]
    public void Rating_signs_in_then_shows_the_submitted_best_and_a_second_press_shows_it_at_once()
    {
        Scene s = Play.Launch(prefs: () => PlayerPrefs.SetInt("best_score", 30));
        Play.Do(s, "click play");
        Play.Do(s, "click menu");
        Play.Do(s, "click rating");
        // The first rating press signs in, then reports the local best of 30.
        Assert.True(Play.Said("sign-in: signed in") && Play.Said("leaderboard: local player 30"));
        Engine.Log.Clear();
        Assert.Null(s.Click("rating", 0));
        // The second press logs only the leaderboard line, sounds aside, with no new sign-in.
        Assert.Equal(new[] { "leaderboard: local player 30" }, Engine.Log.Where(l => !l.StartsWith("sound")));
    }

    [Fact]
    public void Share_carries_the_best_score_and_the_store_link()
    {
        Scene s = Play.Launch(prefs: () => PlayerPrefs.SetInt("best_score", 42));
        Play.Do(s, "click share");
        string share = Engine.Log.Single(l => l.StartsWith("share sheet:"));
        // The share text holds the best score between spaces and a store details link.
        Assert.Contains(" 42 ", share);
        Assert.Contains("store/apps/details?id=", share);
    }

    [Fact]
    public void Like_more_games_and_the_menu_banners_open_their_pages()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click like");
        Assert.True(Play.Said("open URL: market://details?id="));
        Play.Do(s, "click more");
        Assert.True(Play.Said("open URL: market://search?q=pub:"));
        Play.Do(s, "click banner 2");
        // Banner 2 opens the URL of the listUrlsBuffer entry whose name_img is its sprite.
        Assert.True(Play.Said("open URL: " + s.menu.listUrlsBuffer.Single(a => a.name_img == s.menu.banner_2.sprite).url));
    }

    [Fact]
    public void The_unicorn_shows_after_120_seconds_of_play_and_a_tap_gives_three_rotations()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click play");
        // 100 s of play in 0.5 s steps shows no unicorn; at 120 s it appears.
        Engine.Run(100, 0.5f);
        Assert.DoesNotContain("unicorn", s.Screen());
        Engine.Run(20, 0.5f);
        Assert.Contains("unicorn at", s.Screen());
        Play.Do(s, "tap unicorn");
        Assert.DoesNotContain("unicorn", s.Screen());
        // A tap hides it and adds 3 rotations, 10 to 13, saved along with unicorn = 1.
        Assert.Equal((13, 13, 1), (s.core.rotation_cnt, PlayerPrefs.GetInt("rotations"), PlayerPrefs.GetInt("unicorn")));
    }

    [Fact]
    public void Once_a_best_exists_the_unicorn_comes_every_600_seconds_but_waits_for_an_open_panel()
    {
        // With unicorn already 1 and a best set, no unicorn appears by 580 s.
        Scene s = Play.Launch(prefs: () => { PlayerPrefs.SetInt("unicorn", 1); PlayerPrefs.SetInt("best_score", 5); });
        Play.Do(s, "click play");
        Engine.Run(580, 0.5f);
        Assert.DoesNotContain("unicorn", s.Screen());
        Play.Do(s, "click plus");
        // The shop stays open past 600 s and the unicorn waits; it shows as soon as the panel
        // closes.
        Engine.Run(30, 0.5f);
        Assert.DoesNotContain("unicorn", s.Screen());
        Play.Do(s, "click close");
        Assert.Contains("unicorn at", s.Screen());
    }
}
