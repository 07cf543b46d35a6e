/*
 * xUnit tests that rebuild the menu scene with Program.BuildScene and drive it with Program.Send
 * lines, as the console would. They check the log, the scene's objects and the saved prefs. Start
 * resets the statics that outlive a build and points prefs at this test's own folder, so calling
 * it twice in one test acts like quitting and relaunching. Count measures how often a text has
 * been logged since the test began; Popup and FirstEntrysPopup compare the store view's image with
 * the first locked-scene entry.
 */
using System;
using System.IO;
using System.Linq;
using Dravatia.Pretend.Example;
using KidozSDK;
using Norvelix.Core;
using Norvelix.Monetization;
using Norvelix.Pretend;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Dravatia.Pretend.Tests
{
    // One class: the log and the stand-ins' statics are shared.
    public class MenuSceneTests
    {
        StringWriter m_log = new StringWriter();
        string m_dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        NordetorPtdSystem m_system;

        // A new start of the player: only what it saved stays.
        void Start(params string[] owned)
        {
            // Console output, and so every Debug.Log line, goes to m_log, which Count searches;
            // m_log is never cleared, so a second Start keeps the earlier lines.
            Console.SetOut(m_log);
            // xUnit makes a new instance for each test, so each test gets its own random prefs
            // folder and starts with nothing saved.
            Application.persistentDataPath = m_dataPath;
            // Clearing the object list, the scene-load handlers and the Kidoz callback drops the
            // previous build, so Find and the engine see only the new scene.
            GameObject.All.Clear();
            SceneManager.sceneLoaded = null;
            Kidoz.initSuccess = null;
            // Ids listed here come back as purchases when the store starts, as in a restore.
            UnityPurchasing.Owned = owned.ToHashSet();
            Program.BuildScene();
            m_system = CavEngine.Instance.GetSystem<NordetorPtdSystem>();
        }

        static GameObject Find(string name) => GameObject.All.Find(x => x.name == name);

        /// <summary>
        /// A hidden store view yields a fresh Sprite that equals no configured popup, so comparing
        /// it with a popup or with null fails.
        /// </summary>
        Sprite Popup => Find("StoreView").activeSelf ? Find("StoreView").GetComponent<Image>().sprite : new Sprite();

        Sprite FirstEntrysPopup => m_system.m_lockScenesProducts[0].BgPopUp;

        /// <summary>
        /// Split gives one piece more than there are matches: "a x b x" split on "x" is three
        /// pieces, so the count is 2.
        /// </summary>
        int Count(string text) => m_log.ToString().Split(text).Length - 1;

        [Fact]
        public void StartUp()
        {
            Start();
            Assert.Equal("ch", CavEngine.Instance.GetSystem<NordetorPtdLocale>().Lang);
            AudioSource music = Find("Engine").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.loop && music.clip.name == "background");
            Assert.All(new[] { "Logo", "DemoButton1", "Restore", "Store", "More", "Locale", "StoreView", "SoundOff" }, x => Assert.False(Find(x).activeSelf));

            // A second StartSystem is expected neither to add a music source nor to init Kidoz
            // again.
            m_system.StartSystem(CavEngine.Instance);
            Assert.Single(Find("Engine").GetComponents<AudioSource>());
            Assert.Equal(1, Count("Kidoz: init"));
        }

        [Fact]
        public void SoundToggleIsKeptForTheNextStart()
        {
            Start();
            Program.Send("Menu ToggleSound");
            // The rebuilt scene is expected to read the toggled sound from the prefs file, so the
            // mute button shows and the music starts at volume 0.
            Start();
            Assert.True(Find("SoundOff").activeSelf);
            Assert.Equal(0f, Find("Engine").GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void EveryThirdSceneLoadShowsTheFirstInterstitial()
        {
            Start();
            for (int i = 1; i <= 6; i++)
            {
                Program.Send("Menu ToGame");
                // Integer division gives 0 after loads 1 and 2, 1 after loads 3 to 5, and 2 after
                // load 6, matching an interval of 3; AdMob has show order 1, the lowest.
                Assert.Equal(i / 3, Count("AdMob: interstitial"));
            }
            // This text matches every provider's log line, so a count of 2 means no other provider
            // showed.
            Assert.Equal(2, Count(": interstitial"));
        }

        [Fact]
        public void MoreGamesOpensTheAndroidLink()
        {
            Start();
            Program.Send("Menu OnMoreGames1");
            Assert.Equal(1, Count("opening https://moregames.example/android"));
        }

        [Fact]
        public void LockedSceneShowsItsEntrysPopupAndRefuses()
        {
            Start();
            // Beach is in no entry, so it opens without showing the store view.
            Assert.True(m_system.CanOpenScene("Beach") && !Find("StoreView").activeSelf);
            // The lower-case name is expected to be refused like Garden and to show the first
            // entry's popup.
            Assert.False(m_system.CanOpenScene("garden"));
            Assert.Equal(FirstEntrysPopup, Popup);
            Assert.False(m_system.CanOpenScene("Castle"));
            // Castle's entry sets no BgPopUp, so the view's sprite is expected to be null.
            Assert.Null(Popup);
        }

        [Fact]
        public void RemoveAdsShowsTheFirstEntrysPopup()
        {
            Start();
            Program.Send("Menu RemoveAds");
            Assert.Equal(FirstEntrysPopup, Popup);
        }

        [Fact]
        public void PurchaseAsksForARewardVideo()
        {
            Start();
            Program.Send("Menu RemoveAds");
            Program.Send("StoreView Purchase");
            // GetStatic joins the class name and field with a dot and Call appends the method, so
            // this text matches the end of the logged call.
            Assert.Equal(1, Count("UnityPlayer.currentActivity.showRewardVideoAd()"));
        }

        [Fact]
        public void UnlockSceneOpensOnlyTheFirstEntrysScenes()
        {
            Start();
            Program.Send("Menu RemoveAds");
            // After RemoveAds shows the first entry, unlocking is expected to hide the view and to
            // open only that entry's two scenes.
            Program.Send("PtdSystem UnlockScene");
            Assert.False(Find("StoreView").activeSelf);
            Assert.True(m_system.CanOpenScene("Kitchen") && m_system.CanOpenScene("Garden"));
            Assert.False(m_system.CanOpenScene("Castle"));
        }

        [Fact]
        public void OwnedProductIsRecordedWhenTheStoreStarts()
        {
            Start("castle");
            // Starting with castle owned is expected to hide the Kidoz banner once and to open
            // only that entry's scene.
            Assert.Equal(1, Count("Kidoz: banner hidden"));
            Assert.True(m_system.CanOpenScene("Castle"));
            Assert.False(m_system.CanOpenScene("Kitchen"));

            // An event whose id is a scene name, not a product id, is expected not to be saved as
            // a product.
            CavEngine.Instance.GetSystem<StoreManager>().Messenger.SendMessage(new PostPurchaseSuccessEv("Kitchen"));
            Assert.False(new PtdPersister().ProductExists("Kitchen"));
        }

        [Fact]
        public void KidozBannerLoadsOnlyAfterTheInitCallback()
        {
            Start();
            Assert.Equal(0, Count("banner loaded"));
            // Send passes "ok" as the one string argument of initSuccessCallback.
            Program.Send("KidozObject initSuccessCallback ok");
            Assert.Equal(1, Count("banner loaded at TOP"));
        }

        [Fact]
        public void SetLanguageSetsLangAndHidesThePanel()
        {
            Start();
            NordetorPtdLocale locale = CavEngine.Instance.GetSystem<NordetorPtdLocale>();
            locale.Show(true);
            locale.SetLanguage("en");
            Assert.False(locale.Lang != "en" || locale.gameObject.activeSelf);
        }

        [Fact]
        public void RetainRestoresWhatInitPoolItemRecorded()
        {
            // The item's RectTransform is a child of Shelf's transform; making the item its own
            // logical Parent gives a non-null value that Retain has to restore.
            PtdObject item = new GameObject("Cup", new GameObject("Shelf")).AddComponent<PtdObject>();
            RectTransform root = item.RootTransform;
            Transform shelf = root.parent;
            item.SetParent(item);
            root.SetPos(new Vector2(3, 4));
            root.SetRotation(30);
            PoolItemData data = new PoolItemData { m_item = item };
            // InitPoolItem sees parent Shelf, Parent the item, position (3, 4), rotation 30 and
            // scale (1, 1, 1); the lines after Release change all five.
            data.InitPoolItem();
            data.Release();
            root.SetParent(null);
            item.SetParent(null);
            root.SetPos(Vector2.one);
            root.SetRotation(90);
            root.SetScale(new Vector2(2, 2));

            // Retain(false) is expected to restore all five values and to leave the object hidden
            // and not released.
            data.Retain(false);
            Assert.Equal((shelf, item, new Vector2(3, 4), 30f, new Vector3(1, 1, 1)), (root.parent, item.Parent, root.Pos(), root.Rotation(), root.localScale));
            Assert.False(item.gameObject.activeSelf || data.IsReleased);
        }
    }
}
