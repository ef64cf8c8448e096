/// <summary>
/// Passes ad requests to CrossPlatform.Instance and gates banners and interstitials on a stored
/// flag. Once CloseAllADForever stores 1 under KEY_AD_REMOVED, later showBannerAD and ShowScreenAD
/// calls do nothing. HideBannerAd and the reward calls pass through whatever the flag holds.
/// </summary>
public static class ADManager
{
    public const string KEY_AD_REMOVED = "KEY_AD_REMOVED";

    private static bool adRemoved
    {
        get
        {
            // An absent key reads as 0, and any value other than 1 counts as not removed.
            return GamePlayerPrefs.GetInt(KEY_AD_REMOVED, 0) == 1;
        }
    }

    public static void showBannerAD(bool isBottom)
    {
        if (!adRemoved)
        {
            CrossPlatform.Instance.ShowBannerAD(isBottom);
        }
    }

    public static void HideBannerAd()
    {
        CrossPlatform.Instance.HideBannerAD();
    }

    public static bool HasRewardAD()
    {
        return CrossPlatform.Instance.HasRewardAD();
    }

    public static void ShowRewardAD()
    {
        CrossPlatform.Instance.ShowRewardAD();
    }

    //loadFirst: load the interstitial before showing it
    public static void ShowScreenAD(bool loadFirst)
    {
        if (!adRemoved)
        {
            if (loadFirst)
            {
                CrossPlatform.Instance.LoadScreenAD();
            }
            CrossPlatform.Instance.ShowScreenAD();
        }
    }

    //the banner and the interstitial are never shown again; reward videos still are
    public static void CloseAllADForever()
    {
        GamePlayerPrefs.SetInt(KEY_AD_REMOVED, 1);
        // The flag only stops future calls, so a banner already on screen is hidden here.
        HideBannerAd();
    }
}
