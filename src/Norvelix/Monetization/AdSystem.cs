/*
 * Shows interstitial ads from several providers based on a call count. Each Interstitial pairs a
 * show order with a show delegate, and each provider subclass binds that delegate to its SDK's
 * show call using the serialised AdData settings. AdInterstitialManager gets its interval from
 * Init and its interstitials from Add; every interval-th AddInterval call shows the one with the
 * lowest show order. AdSystem returns components of its own GameObject, such as that manager, by
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KidozSDK;
using Norvelix.Core;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Norvelix.Monetization
{
    public class AdSystem : GameSystem
    {
        public T GetManager<T>()
        {
            return GetComponent<T>();
        }
    }

    public class AdInterstitialManager : MonoBehaviour
    {
        List<Interstitial> m_interstitials = new List<Interstitial>();
        int m_interval;
        int m_count;

        public bool HasInitialized { get; private set; }

        public void Init(int interval)
        {
            m_interval = interval;
            HasInitialized = true;
        }

        public void Add(Interstitial interstitial)
        {
            m_interstitials.Add(interstitial);
        }

        public void AddInterval()
        {
            // With an interval of 3, calls 1 and 2 return here and call 3 resets the count and
            // shows an ad. Before Init the interval is 0, so every call shows.
            if (++m_count < m_interval)
            {
                return;
            }
            m_count = 0;
            // OrderBy is a stable sort, so among equal show orders the one added first wins; with
            // none added, nothing is shown.
            m_interstitials.OrderBy(x => x.ShowOrder).FirstOrDefault()?.Show();
        }
    }

    [Serializable]
    public class AdData
    {
        public bool m_shouldLoad;
        public int m_showOrder;
        public string m_adUnitId;
    }

    [Serializable]
    public class KidozData : AdData
    {
        public string m_publisherId;
        public string m_securityToken;
    }

    [Serializable]
    public class InterstitialAdmobData : AdData
    {
    }

    [Serializable]
    public class InterstitialFBData : AdData
    {
    }

    [Serializable]
    public class UnityAdData : AdData
    {
    }

    [Serializable]
    public class InterstitialAppLovinData : AdData
    {
    }

    public class Interstitial
    {
        Action m_show;

        public int ShowOrder { get; private set; }

        public Interstitial(int showOrder, Action show)
        {
            ShowOrder = showOrder;
            m_show = show;
        }

        public void Show()
        {
            m_show();
        }
    }

    public class KidozInterstitial : Interstitial
    {
        /// <summary>
        /// Kidoz takes no ad unit id; its static showInterstitial is used as the delegate.
        /// </summary>
        public KidozInterstitial(int showOrder) : base(showOrder, Kidoz.showInterstitial)
        {
        }
    }

    public class AdMobInterstitial : Interstitial
    {
        /// <summary>
        /// The ad object is created once, here, and every Show reuses it.
        /// </summary>
        public AdMobInterstitial(InterstitialAdmobData data) : base(data.m_showOrder, new GoogleMobileAds.Api.InterstitialAd(data.m_adUnitId).Show)
        {
        }
    }

    public class FBAdsInterstitial : Interstitial
    {
        public FBAdsInterstitial(InterstitialFBData data, AdInterstitialManager manager) : base(data.m_showOrder, new AudienceNetwork.InterstitialAd(data.m_adUnitId).Show)
        {
        }
    }

    public class AppLovinInterstitial : Interstitial
    {
        /// <summary>
        /// The lambda reads data.m_adUnitId at each show, so a later change to the data object
        /// takes effect.
        /// </summary>
        public AppLovinInterstitial(InterstitialAppLovinData data) : base(data.m_showOrder, () => MaxSdk.ShowInterstitial(data.m_adUnitId))
        {
        }
    }

    public class UnityAdInterstitial : Interstitial
    {
        public UnityAdInterstitial(UnityAdData data) : base(data.m_showOrder, () => Advertisement.Show(data.m_adUnitId))
        {
        }
    }
}
