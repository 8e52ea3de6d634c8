/*
 * Builds a native ad panel in the menu scene and re-enables it so that it fills in its content.
 * From the second app start it shows a loaded ad. On the first start it shows one of four
 * cross-promotion games. Play.Output captures what the call-to-action button opens: nothing for a
 * real ad, and a store page with referrer parameters for cross-promotion.
 */
using System;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeAdClassTests
{
    /// <summary>
    /// The panel's first child holds the two objects that only a real ad shows.
    /// </summary>
    static NativeAdClass Panel(int numberOfAppStarts)
    {
        Play.Open("Menu");
        GeneralSettings.numberOfAppStarts = numberOfAppStarts;
        // The banner object is created and a frame is stepped before the panel exists, so
        // BannerAndInterstital.Instance is already set when the panel starts.
        new GameObject("BannerAndInterstital").AddComponent<BannerAndInterstital>();
        Engine.Step(0.1f);

        NativeAdClass panel = Play.Add<NativeAdClass>("NativeAd");
        GameObject holder = Play.Object("Holder", panel.gameObject);
        holder.SetActive(true);
        // The child order matters: AdChoices is index 0 and Sponsored is index 1 under the holder,
        // as the tests' GetChild calls assume.
        Play.Object("AdChoices", holder);
        Play.Object("Sponsored", holder);
        panel.coverImage = Play.Add<Image>("Cover", holder);
        panel.title = Play.Add<TextExtender>("Title", holder);
        panel.callToAction = Play.Add<TextExtender>("CallToAction", holder);
        panel.callToActionButton = Play.Add<Button>("Button", holder);
        // There are four sprites, one for each game, in the same order as the games array in the
        // cross-promotion test.
        panel.crossPromoImages = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        panel.gameObject.SetActive(true);
        return panel;
    }

    [Fact]
    public void AdLoadedFromTheSecondStartShowsUpperCasedWithoutTheCrossPromoLink()
    {
        NativeAdClass panel = Panel(2);
        // The ad is not loaded yet, so the re-enabled panel still shows the placeholder "Play
        // now".
        BannerAndInterstital.Instance.nativeAd = new NativeAd("loading");
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        Play.Seconds(0.3f);
        Assert.Equal("Play now", panel.callToAction.text);

        BannerAndInterstital.Instance.nativeAd.LoadAd();
        Play.Seconds(0.3f);
        // A real ad's button opens nothing.
        Assert.Empty(Play.Output(panel.callToActionButton.onClick.Invoke));

        Assert.Equal("TEST AD", panel.title.text);
        Assert.Equal("INSTALL NOW", panel.callToAction.text);
        Assert.Same(BannerAndInterstital.Instance.nativeAd.CoverImage, panel.coverImage.sprite);
        Assert.True(panel.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void CrossPromoShowsAnotherGameAndOpensItsStorePage()
    {
        NativeAdClass panel = Panel(1);
        // The indices match crossPromoImages, so the shown sprite's index picks the expected game
        // id.
        string[] games = { GeneralSettings.gameOneNativeInfo, GeneralSettings.gameTwoNativeInfo, GeneralSettings.gameThreeNativeInfo, GeneralSettings.gameFourNativeInfo };

        // Twenty re-enables check that index 0 and the title "Leaves" never come up, whatever game
        // is picked.
        for (int enable = 0; enable < 20; enable++)
        {
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            Play.Seconds(0.3f);

            int game = Array.IndexOf(panel.crossPromoImages, panel.coverImage.sprite);
            Assert.NotEqual(0, game);
            Assert.NotEqual("Leaves", panel.title.text);
            Assert.Equal("Play now", panel.callToAction.text);
            Assert.False(panel.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
            Assert.Equal("market://details?id=" + games[game] + "&referrer=utm_source%3DLeaves%26utm_campaign%3DNativeCP", Play.Output(panel.callToActionButton.onClick.Invoke));
        }
    }
}
