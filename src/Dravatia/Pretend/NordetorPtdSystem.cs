/*
 * Links the pretend-play game to the store, ads, persistence, localisation and audio systems,
 * which StartSystem fetches from the engine. The members below read those fields, so StartSystem
 * has to run first. CanOpenScene blocks a locked scene whose product is not recorded and shows the
 * store popup. ReceiveMessage records the product after a successful purchase. The first locked
 * entry is also the remove-ads product: its scenes open once AdsRemoved is set.
 */
using Norvelix.Core;
using Norvelix.Monetization;
using Norvelix.Serialization;
using Norvelix.Pretend;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Norvelix.Generic;
using Norvelix.Locale;
using Norvelix.Audio;

using KidozSDK;

namespace Dravatia.Pretend
{
    public class NordetorPtdSystem : PtdSystem, Norvelix.Generic.IObserver<PostPurchaseSuccessEv>
    {
        AdSystem m_adsSystem;
        AdInterstitialManager m_interstitialManager;

        SfxManager m_sfxManager;

        GamePersisters m_persisters;
        PtdPersister m_ptdPersister;

        /// <summary>
        /// Sound id of the background music. StartSystem starts it only if it is not already
        /// playing.
        /// </summary>
        const string m_bgmName = "background";

        public string MoreGameLink
        {
            get
            {
                return MoreAndroid1;
            }
        }
        
        [Header("More Games Link")]
        public string MoreAndroid1 = "https://moregames.example/android";
        public string MoreIOS1 = "https://moregames.example/ios";

        [Header("IAP")]
        public bool m_iapOn;

        [ConditionalHide("m_iapOn", true)]
        public KidozData m_kidozData;
        [ConditionalHide("m_iapOn", true)]
        public InterstitialAdmobData m_interstitialAdmob;
        [ConditionalHide("m_iapOn", true)]
        public InterstitialFBData m_interstitialFacebook;
        [ConditionalHide("m_iapOn", true)]
        public UnityAdData m_unityData;
        [ConditionalHide("m_iapOn", true)]
        public InterstitialAppLovinData m_interstitialAppLovin;

        /// <summary>
        /// The order matters: index 0 is the remove-ads entry in CanOpenScene and RemoveAds, so
        /// RemoveAds needs at least one entry.
        /// </summary>
        [ConditionalHide("m_iapOn", true)]
        public List<LockedStoreData> m_lockScenesProducts = new List<LockedStoreData>();

        StoreManager m_store;
        NordetorPtdStoreView m_storeView;
        
        [Header("ADS")]
        [ConditionalHide("m_iapOn", true)]
        public int m_interstitialInterval = 3;

        public override void StartSystem(CavEngine gameEngine)
        {
            base.StartSystem(gameEngine);

            

            // 商店处理
            m_store = gameEngine.GetSystem<StoreManager>();
            // Registers for purchase events, so ReceiveMessage runs on each successful purchase.
            m_store.Messenger.AddObserver(this);
            // The view must be a NordetorPtdStoreView. Otherwise this is null and every
            // locked-scene popup throws.
            m_storeView = m_store.View as NordetorPtdStoreView;

            // ADS 处理
            m_adsSystem = gameEngine.GetSystem<AdSystem>();
            m_interstitialManager = m_adsSystem.GetManager<AdInterstitialManager>();

            // 持久化处理
            m_persisters = gameEngine.GetSystem<GamePersisters>();
            m_ptdPersister = m_persisters.GetPersister<PtdPersister>();
            // Forces the language to "ch" whenever the system starts.
            gameEngine.GetSystem<LocalizationManager>().Lang = "ch";

            // 音频处理
            m_sfxManager = gameEngine.GetSystem<AudioSystem>().GetManager<SfxManager>();
            // Restores the saved volume. Because IsSoundOn writes only 0 or 1, the saved value is
            // normally one of those.
            m_sfxManager.Volume = m_ptdPersister.SoundVolume;
            if (!m_sfxManager.IsSoundPlaying(m_bgmName))
            {
                m_sfxManager.PlaySound(m_bgmName, -1);
            }


            // 解锁游戏场景处理
            if (m_iapOn)
            {
                // The store is set up only once. Its product list follows m_lockScenesProducts,
                // one product per locked entry, in the same order.
                if (!m_store.HasInitialized)
                {
                    print("init store");
                    List<StoreProductData> products = new List<StoreProductData>();

                    for (int i = 0; i < m_lockScenesProducts.Count; i++)
                    {
                        products.Add(m_lockScenesProducts[i].ProductData) ;
                    }

                    m_store.InitStore(products, StoreType.Unity);
                }
                

                if (ShouldShowAds())
                {
                    // Interstitial providers are registered only on first set-up. Each provider is
                    // added only if its data has m_shouldLoad set.
                    if (!m_interstitialManager.HasInitialized)
                    {
                        m_interstitialManager.Init(m_interstitialInterval);
                        if (m_kidozData.m_shouldLoad)
                        {
                            Kidoz.Create();
                            Kidoz.init(m_kidozData.m_publisherId, m_kidozData.m_securityToken);
                            // The Kidoz top banner is requested only after Kidoz reports a
                            // successful init.
                            Kidoz.initSuccess += (obj) =>
                            {
                                Kidoz.loadBanner(true, Kidoz.BANNER_POSITION.TOP);
                            };
                            m_interstitialManager.Add(new KidozInterstitial(m_kidozData.m_showOrder));
                            
                        }

                        if (m_interstitialAdmob.m_shouldLoad)
                        {
                            m_interstitialManager.Add(new AdMobInterstitial(m_interstitialAdmob));
                        }

                        if (m_interstitialFacebook.m_shouldLoad)
                        {
                            m_interstitialManager.Add(new FBAdsInterstitial(m_interstitialFacebook, m_interstitialManager));
                        }

                        if (m_interstitialAppLovin.m_shouldLoad)
                        {
                            m_interstitialManager.Add(new AppLovinInterstitial(m_interstitialAppLovin));
                        }

                        if (m_unityData.m_shouldLoad)
                        {
                            m_interstitialManager.Add(new UnityAdInterstitial(m_unityData));
                        }
                    }
                }
            }
        }

        public override void OnChangeScene(int index)
        {
            base.OnChangeScene(index);

            // ShouldShowAds always returns true, so every scene change reaches AddInterval.
            if (!ShouldShowAds())
                return;

            m_interstitialManager.AddInterval();
        }


        public override bool CanOpenScene(string id)
        {
            // Each locked entry is checked in order, and scene ids are compared without regard to
            // case. Suppose "Farm" is listed under entry 1 and that product is not recorded: the
            // popup for entry 1 opens and false is returned. A scene listed under no entry, or
            // only under owned products, returns true.
            for (int i = 0; i < m_lockScenesProducts.Count; i++)
            {
                // 如果场景包含在锁定的场景的列表之中
                if (m_lockScenesProducts[i].LockedScenes.FindIndex(y => y.Equals(id, StringComparison.InvariantCultureIgnoreCase)) != -1)
                {
                    // For entry 0, AdsRemoved alone opens the scene. Without it, the check falls
                    // through to the product test like every other entry.
                    if (i == 0)
                    {
                        if (m_ptdPersister.AdsRemoved)
                        {
                            return true;
                        }
                    }
                    // 不包含实际的产品信息
                    if (!m_ptdPersister.ProductExists(m_lockScenesProducts[i].ProductData.m_id))
                    {
                        print(m_lockScenesProducts[i].ProductData.m_id);
                        m_storeView.Show(m_lockScenesProducts[i]);
                        return false;
                    }
                }
            }

            return true;
        }
        
        public void ReceiveMessage(PostPurchaseSuccessEv ev)
        {
            // The event id is matched against each locked entry's product id. An unmatched
            // purchase records nothing, but all persisters are still saved and the Kidoz banner is
            // hidden.
            LockedStoreData storeData = m_lockScenesProducts.Find(x => x.ProductData.m_id == ev.PurchaseId);
            if (storeData != null)
            {
                m_ptdPersister.SetProduct(storeData.ProductData.m_id);
            }
            m_persisters.SaveAll();
            Kidoz.hideBanner();
        }

        public bool IsSoundOn
        {
            // Sound counts as on for any volume above zero. Setting it writes 1 or 0 to both the
            // sfx manager and the persister, so a saved 0.5 becomes 1 after an off-then-on toggle.
            get { return m_sfxManager.Volume > 0f; }
            set { m_sfxManager.Volume = m_ptdPersister.SoundVolume = (!value) ? 0f : 1f; }
        }

        public bool ShouldShowAds()
        {
            return true;
        }

        public void RestorePurchase()
        {
        }


        public void RemoveAds()
        {
            // Shows the popup for entry 0, whose scenes CanOpenScene lets through once AdsRemoved
            // is set.
            m_storeView.Show(m_lockScenesProducts[0]);
        }

        public void Start()
        {
            Debug.LogError("解锁游戏对象：" + gameObject.name);
        }


        public void UnlockScene()
        {
            // Setting AdsRemoved opens entry 0's scenes in CanOpenScene, and the popup is then
            // hidden.
            m_ptdPersister.AdsRemoved = true;

            // 隐藏解锁广告
            m_storeView.ShowStoreView(false);
        }
    }
}
