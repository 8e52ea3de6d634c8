/*
 * Fills the level scene's button and label texts with the current language's strings once, when
 * the scene starts. LanguageManager.RefreshJSON runs before any string is read.
 * GeneralSettings.isTutorial then picks one of two assignment sets. The tutorial set covers the
 * pause, hint, result, tap-to-continue and skip texts, while the normal set adds the video prompt,
 * penalty pause and ready/go texts and leaves out tap-to-continue and skip. A few labels are
 * written through Set and the rest through TextOnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsMenuTexts : MonoBehaviour
{
    //show when the game is in pause
    public TextExtender pauseBtn;
    public TextExtender hintBtn;

    //video in levels
    public TextExtender videoTitle;
    public TextExtender videoYes;
    public TextExtender videoNo;

    //pause menu
    public TextExtender pauseMenuTitle;
    public TextExtender resumeBtn;
    public TextExtender quitBtn;

    //penalty pause menu
    public TextExtender penaltyPauseTitle;
    public TextExtender penaltyContinue;

    //continue puzzle
    public TextExtender continueBtn;

    //ready, set, go
    public TextExtender ready;
    public TextExtender go;

    //high score during game
    public TextExtender highScore;
    //score in completion evaluation
    public TextExtender pointsWon;
    public TextExtender coinsReward; //in evaluation
    public TextExtender pointsToNextStar;
    public TextExtender pts;

    //tap to continue text
    public TextExtender tapToContinueText;

    //skip text
    public TextExtender skipText;

    void Start()
    {
        SetLanguageInLevels();
    }

    void SetLanguageInLevels()
    {
        LanguageManager.RefreshJSON();

        // A value of 0 selects the tutorial set; the video, penalty, ready and go fields are never
        // touched in this branch, so the tutorial scene can leave them unassigned without this
        // method failing.
        if (GeneralSettings.isTutorial == 0) //if it is tutorial
        {
            pauseBtn.Set(LanguageManager.pauseBtn);
            hintBtn.Set(LanguageManager.hintBtn);

            pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
            quitBtn.TextOnEnable = LanguageManager.quitBtn;

            continueBtn.TextOnEnable = LanguageManager.continueBtn;

            highScore.TextOnEnable = LanguageManager.highScore;

            pointsWon.TextOnEnable = LanguageManager.pointsWon;

            coinsReward.TextOnEnable = LanguageManager.coinsReward;

            pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;

            pts.TextOnEnable = LanguageManager.pts;

            tapToContinueText.Set(LanguageManager.tapToContinueText);

            skipText.Set(LanguageManager.skipText);
        }
        else //if the game is in normal mode
        {
            pauseBtn.TextOnEnable = LanguageManager.pauseBtn;
            hintBtn.TextOnEnable = LanguageManager.hintBtn;

            videoTitle.TextOnEnable = LanguageManager.videoTitle;
            // The video prompt's yes and no buttons reuse the quit dialog's yes and no strings.
            videoYes.TextOnEnable = LanguageManager.quitYes;
            videoNo.TextOnEnable = LanguageManager.quitNo;

            pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
            quitBtn.TextOnEnable = LanguageManager.quitBtn;

            // The penalty pause screen reuses the normal pause title and continue-button strings
            // rather than strings of its own.
            penaltyPauseTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            penaltyContinue.TextOnEnable = LanguageManager.continueBtn;

            continueBtn.TextOnEnable = LanguageManager.continueBtn;

            ready.Set(LanguageManager.ready);
            go.Set(LanguageManager.go);

            highScore.TextOnEnable = LanguageManager.highScore;

            pointsWon.TextOnEnable = LanguageManager.pointsWon;

            coinsReward.TextOnEnable = LanguageManager.coinsReward;

            pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;

            pts.TextOnEnable = LanguageManager.pts;
        }
    }
}
