/*
 * Main-menu scene controller whose buttons forward to NordetorPtdSystem, which it fetches from the
 * engine in StartSceneController. Every button handler reads m_ptdSystem, so StartSceneController
 * must run before any of them. Start hides a fixed set of menu objects by path and logs the
 * hierarchy path of each active object, as an error.
 */
using Norvelix.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dravatia.Pretend
{
	public class NordetorPtdMenu : MonoBehaviour, ISceneController
	{
		public GameObject m_soundOffBtn;
		public GameObject[] m_storeBtns;

		NordetorPtdSystem m_ptdSystem;

		public string m_defaultPlayScene;

		public void InitSceneController(ISceneStarter sceneStarter)
		{
		}

		public void StartSceneController(ISceneStarter sceneStarter)
		{
			// The only place m_ptdSystem is assigned. The sound button is drawn right after, so it
			// matches the saved volume.
			m_ptdSystem = sceneStarter.Engine.GetSystem<NordetorPtdSystem>();
		    RenderSoundBtn();
		}

		public void UpdateSceneController(float dt)
		{
		}

		public void ToGame()
		{
		    SceneManager.LoadScene(m_defaultPlayScene);
		}

		public void OnMoreGames1()
		{
			// MoreGameLink returns the Android link on every platform.
			Application.OpenURL(m_ptdSystem.MoreGameLink);
		}

        public void ToggleSound()
        {
            m_ptdSystem.IsSoundOn = !m_ptdSystem.IsSoundOn;
            RenderSoundBtn();
        }

        public void RestorePurchase()
        {
            m_ptdSystem.RestorePurchase();
        }

        public void RemoveAds()
        {
            m_ptdSystem.RemoveAds();
        }
        
        void RenderSoundBtn()
        {
            // The "sound off" overlay is shown only while the volume is zero.
            m_soundOffBtn.SetActive(!m_ptdSystem.IsSoundOn);
        }

        public void Start()
        {
            // AIR 去掉的菜单对象
            HideGameObject("Canvas/MainScreen/Logo");
            HideGameObject("Canvas/MainScreen/DemoButton1");
            HideGameObject("Canvas/MainScreen/Restore");
            HideGameObject("Canvas/MainScreen/Store");
            HideGameObject("Canvas/MainScreen/More");
            HideGameObject("Canvas/MainScreen/Locale");

            // FindObjectsOfType returns only active objects, so anything hidden just above is not
            // logged.
            GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach(GameObject obj in objs)
            {
                Debug.LogError("菜单子对象：" + GetGameObjectPath(obj.transform));
            }
        }

        string GetGameObjectPath(Transform transform)
        {
           string path = transform.name;
           // Walks up to the root and prepends each parent's name, so the Logo object gives
           // "Canvas/MainScreen/Logo".
           while (transform.parent != null)
            {
               transform = transform.parent;
               path = transform.name +"/"+path;
            }
           return path;
        }

        void HideGameObject(string obj_path)
        {
            // GameObject.Find only sees active objects and returns null for a missing path, which
            // is skipped quietly.
            GameObject obj = GameObject.Find(obj_path);
            if(obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

}
