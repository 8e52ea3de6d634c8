// Stand-in for the ad network's native ad: no ad service is reached, and a loaded ad carries a
// plain test creative.
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public NativeAd(string placementId)
        {
        }

        public string Title { get; private set; }
        public string CallToAction { get; private set; }
        public Sprite CoverImage { get; private set; }
        public string AdChoicesLinkURL { get; private set; }

        public void LoadAd()
        {
            Title = "Test ad";
            CallToAction = "Install now";
            CoverImage = new Sprite();
            AdChoicesLinkURL = "https://www.example.com/adchoices";
        }

        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons)
        {
        }

        public void ExternalLogImpression()
        {
        }
    }
}
