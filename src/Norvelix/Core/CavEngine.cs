/*
 * Runs a list of game systems through a fixed lifecycle. On Awake the engine stores itself in the
 * static Instance, calls InitSystem on every system and then StartSystem on every system, each
 * pass in list order. From then on it passes each loaded scene's build index to OnChangeScene.
 * SceneStarter gives its scene controller that static engine and calls the controller's init
 * method and then its start method.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Norvelix.Core
{
    public class GameSystem : MonoBehaviour
    {
        public virtual void InitSystem()
        {
        }

        public virtual void StartSystem(CavEngine gameEngine)
        {
        }

        public virtual void OnChangeScene(int index)
        {
        }
    }

    public class CavEngine : MonoBehaviour
    {
        public static CavEngine Instance { get; private set; }

        public List<GameSystem> m_systems = new List<GameSystem>();

        public T GetSystem<T>()
        {
            // Gives the first listed system of type T, or default when there is none.
            return m_systems.OfType<T>().FirstOrDefault();
        }

        public void Awake()
        {
            Instance = this;
            // Every system is initialised before any is started, so a StartSystem may rely on the
            // other systems' InitSystem having run.
            m_systems.ForEach(x => x.InitSystem());
            m_systems.ForEach(x => x.StartSystem(this));
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            m_systems.ForEach(x => x.OnChangeScene(scene.buildIndex));
        }
    }

    public interface ISceneStarter
    {
        CavEngine Engine { get; }
    }

    public interface ISceneController
    {
        void InitSceneController(ISceneStarter sceneStarter);
        void StartSceneController(ISceneStarter sceneStarter);
        void UpdateSceneController(float dt);
    }

    public class SceneStarter : MonoBehaviour, ISceneStarter
    {
        public MonoBehaviour m_controller;

        public CavEngine Engine
        {
            get { return CavEngine.Instance; }
        }

        public void Start()
        {
            ISceneController controller = (ISceneController)m_controller;
            controller.InitSceneController(this);
            controller.StartSceneController(this);
        }
    }
}
