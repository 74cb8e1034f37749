/*
 * Wraps the ad SDK. It starts the SDK and keeps a bottom banner up. Interstitials are gated behind
 * timeCheck: reklamAralariAyarlamasi clears it, and a delayed Invoke sets it again. A completed
 * rewarded ad restarts that cooldown, runs the one-shot callback in adSuccess, and fetches the
 * next rewarded ad. The second-chance path stores GameController's SecondChance as that callback
 * before showing the ad.
 */
using System;
using DG.Tweening;
using Heyzap;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    /// <summary>
    /// True only once the current cooldown has run out, and false from Start until the first timer
    /// fires.
    /// </summary>
    bool timeCheck;
    int startGameDelayTime = 45;
    int ad2adDelayTime = 45;
    /// <summary>
    /// One-shot reward callback, cleared after it runs so that a later completed ad cannot fire it
    /// again.
    /// </summary>
    System.Action adSuccess;
    int HAS_ACCEPTED_GDPR
    {
        get { return PlayerPrefs.GetInt("HAS_ACCEPTED_GDPR"); }
        set { PlayerPrefs.SetInt("HAS_ACCEPTED_GDPR", value); }
    }
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

        HZIncentivizedAd.AdDisplayListener incentivizedListener = (adState, adTag) =>
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                onIncentivizedAdSuccess();
            }

            if (adState.Equals("available"))
            {
            }
        };

        HZInterstitialAd.AdDisplayListener interstitialListener = (adState, adTag) =>
        {
            if (adState.Equals("hide"))
            {
            }

            if (adState.Equals("available"))
            {
            }
        };

        HZInterstitialAd.SetDisplayListener(interstitialListener);
        HZIncentivizedAd.SetDisplayListener(incentivizedListener);

        fetchIncentivizedAd();
        HZBannerAd.ShowWithOptions(new HZBannerShowOptions() { Position = "bottom" } );

        reklamAralariAyarlamasi(startGameDelayTime);

        // On first launch the stored flag is 0, so consent is given and the flag is saved as 1;
        // later launches skip this block.
        if (HAS_ACCEPTED_GDPR == 0)
        {
            HAS_ACCEPTED_GDPR = 1;
            HeyzapAds.SetGdprConsent(true);
        }
    }
    /// <summary>
    /// CancelInvoke drops any pending timer so only the newest delay counts. For example, a
    /// 45-second wait restarted after 30 s still needs a full 45 s more.
    /// </summary>
    public void reklamAralariAyarlamasi(int delayTime)
    {
        timeCheck = false;
        CancelInvoke("timeCheckActivate");
        Invoke("timeCheckActivate", delayTime);
    }
    void timeCheckActivate()
    {
        timeCheck = true;
    }
    public void showAd()
    {
        if (timeCheck && isInterstitialAdAvailable())
        {
            HZInterstitialAd.Show();
            reklamAralariAyarlamasi(ad2adDelayTime);
        }
    }
    /// <summary>
    /// Ignores the cooldown but still restarts it, so a following showAd waits the full delay.
    /// </summary>
    public void showAdForSure()
    {
        if (isInterstitialAdAvailable())
        {
            HZInterstitialAd.Show();
            reklamAralariAyarlamasi(ad2adDelayTime);
        }
    }
    public bool canShowAd()
    {
        return timeCheck && isInterstitialAdAvailable();
    }
    public void showIncentivizedAd()
    {
        if (isIncentivizedAvailable())
        {
            HZIncentivizedAd.Show();
        }
    }
    public void fetchIncentivizedAd()
    {
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
        }
    }
    public bool isIncentivizedAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }
    public bool isInterstitialAdAvailable()
    {
        return HZInterstitialAd.IsAvailable();
    }
    /// <summary>
    /// Also restarts the interstitial cooldown, so an interstitial cannot follow a rewarded ad
    /// within 45 seconds.
    /// </summary>
    public void onIncentivizedAdSuccess()
    {
        reklamAralariAyarlamasi(ad2adDelayTime);
        if (adSuccess != null)
        {
            adSuccess();
            adSuccess = null;
        }
        HZIncentivizedAd.Fetch();
    }
    public void ShowIncentivizedAdForDoublePrize()
    {
    }
    public void ShowIncentivizedAdForSecondChance()
    {
        adSuccess = GameController.instance.SecondChance;
        showIncentivizedAd();
    }
}
