/*
 * Builds the menu scene from new game objects and then drives it from text lines. BuildScene puts
 * the store, ad, audio, persister, locale and Pretend systems on one engine object, fills in the
 * ad providers and the locked-scene products, and adds the main screen's buttons. It then runs the
 * Awake and Start methods itself in a fixed order. Main passes each console line to Send, which
 * uses reflection to invoke a method named in the line on a component of a named object; the tests
 * call BuildScene and Send directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravatia.Pretend;
using Norvelix.Audio;
using Norvelix.Core;
using Norvelix.Monetization;
using Norvelix.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace Dravatia.Pretend.Example
{
    // Unity's part: the menu scene, woken and started, and the messages of its buttons and of Android.
    public static class Program
    {
        public static NordetorPtdMenu BuildScene()
        {
            GameObject engineObject = new GameObject("Engine");
            CavEngine engine = engineObject.AddComponent<CavEngine>();

            GameObject storeViewObject = new GameObject("StoreView");
            NordetorPtdStoreView storeView = storeViewObject.AddComponent<NordetorPtdStoreView>();
            storeView.m_bg = storeViewObject.AddComponent<Image>();
            storeView.m_title = storeViewObject.AddComponent<Text>();
            storeView.m_desc = storeViewObject.AddComponent<Text>();
            storeView.m_price = storeViewObject.AddComponent<Text>();
            // StoreManager reaches the view only by casting m_view to IStoreView, so the view type
            // must implement that interface or StartSystem throws.
            StoreManager store = engineObject.AddComponent<StoreManager>();
            store.m_view = storeView;

            engineObject.AddComponent<AdInterstitialManager>();
            // The tests expect a looping source playing this clip after start-up; PlaySound finds
            // clips by name in m_clips.
            engineObject.AddComponent<SfxManager>().m_clips.Add(new AudioClip { name = "background" });

            NordetorPtdLocale locale = new GameObject("Locale").AddComponent<NordetorPtdLocale>();
            NordetorPtdSystem system = new GameObject("PtdSystem").AddComponent<NordetorPtdSystem>();
            system.m_iapOn = true;
            system.m_interstitialAdmob = new InterstitialAdmobData { m_shouldLoad = true, m_showOrder = 1, m_adUnitId = "admob-interstitial" };
            system.m_kidozData = new KidozData { m_shouldLoad = true, m_showOrder = 2, m_publisherId = "5", m_securityToken = "kidoz-token" };
            system.m_unityData = new UnityAdData { m_shouldLoad = true, m_showOrder = 3, m_adUnitId = "video" };
            system.m_interstitialFacebook = new InterstitialFBData();
            system.m_interstitialAppLovin = new InterstitialAppLovinData();
            // The tests expect refusing Kitchen or Garden, and also RemoveAds, to put this entry's
            // popup sprite in the store view.
            system.m_lockScenesProducts.Add(new LockedStoreData { ProductData = new StoreProductData { m_id = "unlock_all" }, LockedScenes = new List<string> { "Kitchen", "Garden" }, BgPopUp = new Sprite { name = "unlock_all_popup" } });
            // This entry sets no BgPopUp, so the tests expect the store view's sprite to be null
            // when Castle is refused.
            system.m_lockScenesProducts.Add(new LockedStoreData { ProductData = new StoreProductData { m_id = "castle" }, LockedScenes = new List<string> { "Castle" } });
            // CavEngine.Awake initialises and then starts these in list order, and GetSystem
            // returns the first match of a type. AdSystem and AudioSystem sit on the engine object
            // because their GetManager uses GetComponent, which finds the AdInterstitialManager
            // and SfxManager added there.
            engine.m_systems.AddRange(new GameSystem[] { store, engineObject.AddComponent<AdSystem>(), engineObject.AddComponent<AudioSystem>(), engineObject.AddComponent<GamePersisters>(), locale, system });

            GameObject mainScreen = new GameObject("MainScreen", new GameObject("Canvas"));
            foreach (string item in new[] { "Logo", "DemoButton1", "Restore", "Store", "More", "Locale", "Play" })
            {
                new GameObject(item, mainScreen);
            }
            NordetorPtdMenu menu = new GameObject("Menu").AddComponent<NordetorPtdMenu>();
            menu.m_soundOffBtn = new GameObject("SoundOff", mainScreen);
            menu.m_defaultPlayScene = "Play";
            SceneStarter starter = new GameObject("SceneStarter").AddComponent<SceneStarter>();
            starter.m_controller = menu;

            // Unity would make these calls itself; here the Awake methods run first. engine.Awake
            // sets CavEngine.Instance, which SceneStarter.Engine returns, so it must run before
            // starter.Start. starter.Start in turn runs the menu's init and start methods before
            // menu.Start.
            locale.Awake();
            engine.Awake();
            system.Start();
            starter.Start();
            menu.Start();
            return menu;
        }

        public static void Send(string line)
        {
            // Splits into at most three parts: the object, the method, and the rest of the line as
            // one argument with its spaces kept. "KidozObject initSuccessCallback ok" gives the
            // single argument "ok"; "Menu ToggleSound" gives none.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string[] arguments = words.Skip(2).ToArray();
            Type[] types = arguments.Select(x => typeof(string)).ToArray();
            // The line does nothing when target is null: fewer than two words, no active object
            // whose path ends with the name, or no component with a public method of that name
            // taking that many strings. When several components match, the first one wins.
            MonoBehaviour target = words.Length < 2 ? null : GameObject.Find(words[0])?.GetComponents<MonoBehaviour>().FirstOrDefault(x => x.GetType().GetMethod(words[1], types) != null);
            object result = target?.GetType().GetMethod(words[1], types).Invoke(target, arguments);
            // Invoke returns null for void methods, so only methods that return a non-null value
            // are echoed.
            if (result != null)
            {
                Console.WriteLine(words[1] + " -> " + result);
            }
        }

        public static void Main()
        {
            BuildScene();
            string line;
            // ReadLine returns null at end of input, which ends the program.
            while ((line = Console.ReadLine()) != null)
            {
                Send(line);
            }
        }
    }
}
