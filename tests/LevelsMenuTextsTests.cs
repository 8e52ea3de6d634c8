/*
 * Checks which LevelsMenuTexts strings are written at once and which only when their object is
 * enabled, for the tutorial (isTutorial 0) and a normal level (1), against the English strings.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelsMenuTextsTests
{
    /// <summary>
    /// Every text starts hidden, as the menus that hold them are.
    /// </summary>
    static LevelsMenuTexts Texts(int isTutorial)
    {
        Play.Open("Level 1");
        GeneralSettings.isTutorial = isTutorial;
        LevelsMenuTexts texts = Play.Add<LevelsMenuTexts>("LevelsMenuTexts");

        // Every public field declared on LevelsMenuTexts itself gets a TextExtender named after
        // it; a field of another type would make SetValue throw.
        foreach (FieldInfo field in typeof(LevelsMenuTexts).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            field.SetValue(texts, Play.Add<TextExtender>(field.Name));

        texts.gameObject.SetActive(true);
        Engine.Step(0.1f);
        return texts;
    }

    static string Shown(TextExtender text)
    {
        // Enabling runs TextExtender.OnEnable, which writes TextOnEnable into text unless it is
        // null.
        text.gameObject.SetActive(true);
        return text.text;
    }

    [Fact]
    public void TutorialSetsItsButtonsAtOnceAndTheMenusOnEnable()
    {
        LevelsMenuTexts texts = Texts(0);

        Assert.Equal("Pause", texts.pauseBtn.text);
        Assert.Equal("Tap to continue", texts.tapToContinueText.text);
        Assert.Null(texts.pauseMenuTitle.text);
        Assert.Equal("Paused", Shown(texts.pauseMenuTitle));
        Assert.Equal("Points to next star", Shown(texts.pointsToNextStar));
        // Ready is null even once shown, because the tutorial writes it neither at once nor on
        // enable.
        Assert.Null(Shown(texts.ready));
    }

    [Fact]
    public void NormalLevelSetsReadyGoAtOnceAndTheRestOnEnable()
    {
        LevelsMenuTexts texts = Texts(1);

        Assert.Equal("Ready", texts.ready.text);
        Assert.Equal("Go!", texts.go.text);
        Assert.Null(texts.pauseBtn.text);
        Assert.Equal("Pause", Shown(texts.pauseBtn));
        Assert.Equal("Yes", Shown(texts.videoYes));
        Assert.Equal("Paused", Shown(texts.penaltyPauseTitle));
        Assert.Null(Shown(texts.skipText));
    }
}
