/*
 * Options window with a rate button, an exit button and six language toggles. ShowWindow reads the
 * current language into mSelectLague and turns on its toggle. Selecting a toggle only records the
 * choice. When the window hides, a choice that differs from the current language is saved,
 * localization is reloaded and the Main scene is loaded again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace TinyFrameWork
{
    public class UISetting : UIBaseWindow
    {
        public static UISetting Instance;
        /// <summary>
        /// The chosen language code. It is reset to the current language on every show, so closing
        /// without a change triggers no reload.
        /// </summary>
        private string mSelectLague;
        public override void InitWindowOnAwake()
        {
            Instance = this;
            windowID = WindowID.WindowID_UISetting;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
            GameUtility.FindDeepChild<UILabel>(gameObject, "rate").text = TableManager.GetString("rate");
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "rate").gameObject).onClick = delegate (GameObject a) 
            {
                // Opens the rating page, then closes the options window.
                GameManager.Instance.OpenRateAppUrl();
                UIManager.GetInstance().HideWindow(windowID);
            };
            GameUtility.FindDeepChild<UILabel>(gameObject, "exit").text = TableManager.GetString("exit");
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "exit").gameObject).onClick = delegate (GameObject a)
            {
                UIManager.GetInstance().HideWindow(windowID);
                
                // Game data is saved before the application quits.
                PlayerData.SaveGameData();
                Application.Quit();
            };

            // Toggles btn0 to btn5 map in order to en, zh, es, fr, it and de. OnSelect and
            // ShowWindow both rely on this order.
            for (int i = 0; i < 6; i++)
            {
                GameObject obj = GameUtility.FindDeepChild(gameObject, "taptable/btn" + i).gameObject;
                
                UIEventListener.Get(obj).onSelect = OnSelect;
            }
            GameUtility.FindDeepChild<UILabel>(gameObject, "language").text = LocalizeManager.GetString("ui.options.lang");
            GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name").text = LocalizeManager.GetString("ui.options.options");
        }

        public void OnSelect(GameObject go,bool select)
        {
            Debug.Log(go.name + " " + select);
            // Only select events change the choice, so the deselect event of the previous toggle
            // does not clear it.
            if (select)
            {
                if (go.name.Equals("btn0"))
                {
                    mSelectLague = "en";
                }
                else if (go.name.Equals("btn1"))
                {
                    mSelectLague = "zh";
                }
                else if (go.name.Equals("btn2"))
                {
                    mSelectLague = "es";
                }
                else if (go.name.Equals("btn3"))
                {
                    mSelectLague = "fr";
                }
                else if (go.name.Equals("btn4"))
                {
                    mSelectLague = "it";
                }
                else if (go.name.Equals("btn5"))
                {
                    mSelectLague = "de";
                }
            }
            
        }
        public override void ShowWindow()
        {
            base.ShowWindow();
             // A language outside the six codes turns on no toggle but still equals itself in
             // HideWindow, so it triggers no reload.
             mSelectLague = GameManager.GetLanguage();

            if (mSelectLague == "en")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn0").Set(true, true);
            }else if (mSelectLague == "zh")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn1").Set(true, true);
            }else if (mSelectLague == "es")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn2").Set(true, true);
            }
            else if (mSelectLague == "fr")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn3").Set(true, true);
            }
            else if (mSelectLague == "it")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn4").Set(true, true);
            }
            else if (mSelectLague == "de")
            {
                GameUtility.FindDeepChild<UIToggle>(gameObject, "taptable/btn5").Set(true, true);
            }
        }

        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            // Switching from en to fr, for example, stores "fr" under the "lang" key, saves,
            // rebuilds the localization table and loads Main in single mode, which replaces the
            // scenes that are loaded.
            if (!GameManager.GetLanguage().Equals(mSelectLague))
            {
                PlayerPrefs.SetString("lang", mSelectLague);
                PlayerData.SaveGameData();
                // isLoad is cleared just before InitTable is called again.
                LocalizeManager.Instance.isLoad = false;
                LocalizeManager.Instance.InitTable();
                SceneManager.LoadScene("Main", LoadSceneMode.Single);
            }
        }

    }
}
