using GleyMobileAds;
using UnityEngine;

/// <summary>
/// The one ad manager, kept across scene loads like SoundController: it initializes the ads and
/// shows or hides the banner.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Ins;

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(gameObject);
            Advertisements.Instance.Initialize();
            ShowBanner();
        }
        else if (Ins != this)
            Destroy(gameObject);
    }

    public void ShowBanner()
    {
        Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM);
    }

    public void HideBanner()
    {
        Advertisements.Instance.HideBanner();
    }
}
