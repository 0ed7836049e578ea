using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;

public enum eGameStates
{
    MAINMENU,
    GAMEOVER
}

public enum eAdsNetworkType
{
    Chartboost
}

public enum eAdsType
{
    Interstitial
}

/// <summary>
/// Holds the ad slots edited in the inspector and shows the one for a game state.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public List<AdNetworkInfo> adNetworks = new List<AdNetworkInfo>();

    /// <summary>
    /// Shows the state's slot with the best (lowest) adPriority through its network, unless ads are off.
    /// </summary>
    public static void ShowGameStateAd(eGameStates state)
    {
        if (!Singleton<GameManager>.Instance.isAdShow)
            return;
        AdNetworkInfo ad = Singleton<AdsManager>.Instance.adNetworks.Where(a => a.showThisAdAt == state).OrderBy(a => a.adPriority).FirstOrDefault();
        if (ad != null && ad.adNetworkType == eAdsNetworkType.Chartboost)
            Chartboost.showInterstitial(CBLocation.Default);
    }
}
