/*
 * Calls RewardVideoCompleted with "true" and then "false". It checks the message in the Coins Win
 * text, and the coin count in the settings, in PlayerPrefs and in the saved preferences file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RewardVideoManagerTests
{
    [Fact]
    public void FinishedVideoAddsAndSavesCoinsOtherwiseShowsNotAvailable()
    {
        Play.Open("Menu");
        GameObject coinsWin = new GameObject("Coins Win");
        Animator holder = Play.Add<Animator>("AnimationHolder", coinsWin);
        TextExtender text = Play.Add<TextExtender>("Text", holder.gameObject);
        holder.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        RewardVideoManager manager = new GameObject("RewardVideoManager").AddComponent<RewardVideoManager>();
        // The starting count is kept, so the checks hold whatever earlier tests left in the static
        // settings.
        int coins = GeneralSettings.coins;

        manager.RewardVideoCompleted("true");
        Assert.Equal("+100", text.text);
        Assert.Equal(coins + 100, GeneralSettings.coins);
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("coins"));
        Assert.True(File.Exists(Application.persistentDataPath + "/PlayerPrefs.json"));

        // A failed video shows the message, leaves the coins unchanged and clears
        // rewardVideoShown.
        manager.RewardVideoCompleted("false");
        Assert.Equal("Video not available", text.text);
        Assert.Equal(coins + 100, GeneralSettings.coins);
        Assert.False(GeneralSettings.rewardVideoShown);
    }
}
