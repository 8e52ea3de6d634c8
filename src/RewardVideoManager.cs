/*
 * Keeps one reward-video result handler alive across scene loads and reacts to the result string
 * it is given. Only the exact, case-sensitive string "true" counts as a finished video: it sets
 * rewardVideoShown, adds 100 coins, saves them to PlayerPrefs, and plays the "Coins Win" popup
 * with "+100" if that object is found. Any other string clears the flag and shows the unavailable
 * message in the same popup.
 */
using UnityEngine;

public class RewardVideoManager : MonoBehaviour {

    public static RewardVideoManager Instance { get; private set; }

    GameObject coinsWin;
    Animator coinsWinAnimator;
    TextExtender coinsWinText;

    int coinsWinStateHash;

    void Awake()
    {
        // A second instance is destroyed at once, so the first one keeps receiving results.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            coinsWinStateHash = Animator.StringToHash("Base Layer.CoinsWinAnimation");
        }
    }

    public void RewardVideoCompleted(string videoShown)
    {
        if (videoShown.Equals("true"))
        {
            GeneralSettings.rewardVideoShown = true;

            // GameObject.Find returns only active objects, so when the popup is absent or inactive
            // the coins are still added but nothing is shown.
            coinsWin = GameObject.Find("Coins Win");

            if (coinsWin != null)
            {
                coinsWinText = coinsWin.transform.Find("AnimationHolder/Text").GetComponent<TextExtender>();
                coinsWinText.text = "+100";
                coinsWinText.lineSpacing = 1f;
                coinsWinText.resizeTextMaxSize = 60;
                coinsWinAnimator = coinsWin.transform.Find("AnimationHolder").GetComponent<Animator>();
                coinsWinAnimator.Play(coinsWinStateHash, -1, 0f);
            }

            GeneralSettings.coins += 100;

            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.Save();
        }
        else
        {
            GeneralSettings.rewardVideoShown = false;

            coinsWin = GameObject.Find("Coins Win");

            if (coinsWin != null)
            {
                coinsWinText = coinsWin.transform.Find("AnimationHolder/Text").GetComponent<TextExtender>();
                coinsWinText.Set(LanguageManager.VideoNotAvailable);
                coinsWinText.lineSpacing = 0.9f;
                coinsWinText.resizeTextMaxSize = 40;
                coinsWinAnimator = coinsWin.transform.Find("AnimationHolder").GetComponent<Animator>();
                coinsWinAnimator.Play(coinsWinStateHash, -1, 0f);
            }
        }
    }
}
