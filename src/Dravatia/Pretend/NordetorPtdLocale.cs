/*
 * Locale manager that keeps its own game object hidden: SetLanguage and InitSystem both call
 * Show(false), which only toggles the active state. Awake sets the language to "ch" before
 * anything else runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Norvelix.Locale;

namespace Dravatia.Pretend
{
    public class NordetorPtdLocale : LocalizationManager
    {
        public void SetLanguage(string id)
        {
            Debug.LogError("设置语言：" + id);
            this.Lang = id;
            Show(false);
        }

        public override void Show(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public override void InitSystem()
        {
            base.InitSystem();
            Show(false);
        }

        public void Awake()
        {
            // 设置默认的语言
            SetLanguage("ch");
        }
    }
}
