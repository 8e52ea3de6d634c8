/*
 * Fills a native ad panel every 0.1 seconds while the object is enabled, showing a loaded native
 * ad when one is available and a random cross-promotion picture otherwise. The ad branch registers
 * the panel and its call-to-action button once per enable, then keeps refreshing the cover, title
 * and button text. The cross-promo branch picks its picture, title and store link once per enable.
 * The ad branch is checked first on each tick, so an ad that arrives later replaces a cross-promo
 * already on screen. OnEnable resets both once-only flags and starts the loop, and OnDestroy stops
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdClass : MonoBehaviour {

    //MAX picture
    [Header("Images:")]
    public Image coverImage;

    //MAX texts
    [Header("Texts:")]
    public TextExtender title;
    /// <summary>
    /// Indexes 0 to 2 match the first three cross-promo games and any higher index the fourth. The
    /// array must not be empty and must hold at most four entries, because GetRandomCrossPromo
    /// indexes a four-entry list with it. It also needs at least one entry that is not this game.
    /// </summary>
    public Sprite[] crossPromoImages;

    //MAX buttons
    [Header("Buttons:")]
    public TextExtender callToAction;
    public Button callToActionButton;

    bool isGameObjectRegisteredForImpression;
    bool isCrossPromoPictureShown;

    Coroutine updateCoroutine;

    void OnEnable()
    {
        isGameObjectRegisteredForImpression = isCrossPromoPictureShown  = false;
	    
        updateCoroutine = StartCoroutine(UpdateCoroutine());
    }

    IEnumerator UpdateCoroutine()
    {
        WaitForSeconds delay = new WaitForSeconds(0.1f);

        for( ; ; )
        {
            // On the first app start the ad branch is never taken, so only the cross-promo is
            // shown.
            if((BannerAndInterstital.Instance.nativeAd != null) && (BannerAndInterstital.Instance.nativeAd.CoverImage != null) && GeneralSettings.numberOfAppStarts > 1)
            {
                if(!isGameObjectRegisteredForImpression)
                {
                    // Drops a cross-promo store link shown before the ad arrived.
                    callToActionButton.onClick.RemoveAllListeners();
                    BannerAndInterstital.Instance.nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] { callToActionButton });
                    BannerAndInterstital.Instance.nativeAd.ExternalLogImpression();
                    isGameObjectRegisteredForImpression = !isGameObjectRegisteredForImpression;
                }

                // The first child's first two children are hidden by the cross-promo branch and
                // shown again here on every tick.
                gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			    
                coverImage.sprite = BannerAndInterstital.Instance.nativeAd.CoverImage;
                callToAction.text = BannerAndInterstital.Instance.nativeAd.CallToAction.ToUpper();
                title.text = BannerAndInterstital.Instance.nativeAd.Title.ToUpper();
            }
            else
            {
                if(!isCrossPromoPictureShown)
                {
                    int randomCrossPromoNumber = GetRandomCrossPromo(crossPromoImages.Length);
			        
                    coverImage.sprite = crossPromoImages[randomCrossPromoNumber];
			        
                    gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                    gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

                    string nativeInfo = string.Empty;

                    if(randomCrossPromoNumber == 0)
                    {
                        nativeInfo = GeneralSettings.gameOneNativeInfo;
				        title.Set(LanguageManager.CrossPromoGameOne);
                    }
                    else
                    {
                        if(randomCrossPromoNumber == 1)
                        {
                            nativeInfo = GeneralSettings.gameTwoNativeInfo;
					        title.Set(LanguageManager.CrossPromoGameTwo);
                        }
                        else
                        {
                            if(randomCrossPromoNumber == 2)
                            {
                                nativeInfo = GeneralSettings.gameThreeNativeInfo;
						        title.Set(LanguageManager.CrossPromoGameThree);
                            }
                            else
                            {
                                nativeInfo = GeneralSettings.gameFourNativeInfo;
						        title.Set(LanguageManager.CrossPromoGameFour);
                            }
                        }
                    }

                    callToActionButton.onClick.RemoveAllListeners(); 
                    // The listener opens a store page for the chosen game's package, with this
                    // game's name as the referral source.
                    callToActionButton.onClick.AddListener(() => Application.OpenURL("market://details?id=" + nativeInfo + "&referrer=utm_source%3D" + GeneralSettings.GameName + "%26utm_campaign%3DNativeCP"));

                    callToAction.Set(LanguageManager.playNow);

                    isCrossPromoPictureShown = !isCrossPromoPictureShown;
                }
            }

            yield return delay;
        }
    }

    int GetRandomCrossPromo(int crossPromoImagesLength)
    {
        int randomResult = Random.Range(0, crossPromoImagesLength);

        string[] gamesNatives = new string[] { GeneralSettings.gameOneNativeInfo.ToLower(), GeneralSettings.gameTwoNativeInfo.ToLower(), GeneralSettings.gameThreeNativeInfo.ToLower(), GeneralSettings.gameFourNativeInfo.ToLower() };
        string thisGameName = GeneralSettings.GameName.ToLower();

        // Redraws while the drawn slot's lower-cased package text contains this game's lower-cased
        // name, so the game never promotes itself; with few usable slots this can take several
        // draws.
        while(gamesNatives[randomResult].Contains(thisGameName))
        {
            randomResult = Random.Range(0, crossPromoImagesLength);
        }

        return randomResult;
    }

    void OnDestroy()
    {
        if(updateCoroutine != null)
            StopCoroutine(updateCoroutine);
    }

    void AdChoicesButton()
    {
        Application.OpenURL(BannerAndInterstital.Instance.nativeAd.AdChoicesLinkURL);        
    }
}
