// Stand-in for the ad SDK (AdsManager, AdmobAds, UnityEngine.Advertisements). No ad is fetched or shown:
// the banner's place (top, bottom or hidden) is kept so the host can show it.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized;
    }
}

public static class AdsManager
{
    public static void initAds()
    {
        UnityEngine.Advertisements.Advertisement.isInitialized = true;
        if (AdmobAds.instance == null) new GameObject("AdmobAds").AddComponent<AdmobAds>();
    }
}

public class AdmobAds : MonoBehaviour
{
    public static AdmobAds instance = null;
    public string banner = "hidden";

    void Awake() { instance = this; }

    public void showBannerTop() { banner = "top"; }
    public void showBannerBottom() { banner = "bottom"; }
    public void hideBanner() { banner = "hidden"; }
}
