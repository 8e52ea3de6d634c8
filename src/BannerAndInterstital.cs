using AudienceNetwork;
using UnityEngine;

/// <summary>
/// Persistent single instance that holds the native ad shown by NativeAdClass.
/// </summary>
public class BannerAndInterstital : MonoBehaviour
{
    public static BannerAndInterstital Instance { get; private set; }

    public string nativeAdPlacementId;

    public NativeAd nativeAd;

    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        // At the first app start the loading screen loads the ads, on the first game.
        if (GeneralSettings.numberOfAppStarts > 1)
            LoadAds();
    }

    public void LoadAds()
    {
        nativeAd = new NativeAd(nativeAdPlacementId);
        nativeAd.LoadAd();
    }
}
