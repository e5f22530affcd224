/*
 * Fills the report window's reason text and its rating display. At awake it caches the "reason"
 * label, and each time the window is shown it localizes the stored report reason. A negative daily
 * total shows the sad face with no stars. Otherwise it shows the happy face and a single star
 * object chosen from the star count.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public partial class UIReport : UIBaseWindow
    {
        /// <summary>
        /// Child paths for five star and number positions, indexed 0 to 4.
        /// </summary>
        public static string[] sStarPos = new string[] { "Stars/pos0", "Stars/pos1", "Stars/pos2", "Stars/pos3", "Stars/pos4" };
        public static string[] sNumPos = new string[] { "NumLeft/pos0", "NumLeft/pos1", "NumLeft/pos2", "NumLeft/pos3", "NumLeft/pos4" };
        UILabel mBuildHint;
        /// <summary>
        /// Called from InitWindowOnAwake in UIReport.cs.
        /// </summary>
        void InitReasonOnAwake()
        {
            // The label that receives the localized report reason on every show.
            mBuildHint = GameUtility.FindDeepChild<UILabel>(gameObject, "reason");

            for (int i = 0; i < 12; i++)
            {
                 UILabel cashbalance= GameUtility.FindDeepChild<UILabel>(gameObject, "col" + i + "/cashbalance");
                UILabel maintenance = GameUtility.FindDeepChild<UILabel>(gameObject, "col" + i + "/maintenance");
                UILabel rent = GameUtility.FindDeepChild<UILabel>(gameObject, "col" + i + "/Rent");
            }
        }
        
        /// <summary>
        /// Called from ShowWindow in UIReport.cs once reportTotal holds the day's net.
        /// </summary>
        void ShowReasonAndRating()
        {
            // reportreason holds a localization key, not display text.
            mBuildHint.text = LocalizeManager.GetString(PlayerData.Instance.reportreason);
            // The sign of the day's net picks the face: below zero is sad, and zero or above is
            // happy and rated.
            if (PlayerData.Instance.reportTotal < 0)
            {
                
                GameUtility.SetActive(gameObject, "Editor/stars", false);
                GameUtility.SetActive(gameObject, "sad", true);
                GameUtility.SetActive(gameObject, "happy", false);
            }
            else
            {
                int star = GameManager.Instance.GetStarNum();
                // Clamping keeps the name in star1..star5, so a count of 0 shows star1 and a count
                // of 7 shows star5.
                star = Mathf.Clamp(star, 1, 5);
                // Every star is hidden before the chosen one is shown, so a star left active from
                // an earlier show does not stay visible.
                for (int i = 1; i <= 5; i++)
                    GameUtility.SetActive(gameObject, "Editor/stars/star" + i, false);
                GameUtility.SetActive(gameObject, "Editor/stars", true);
                GameUtility.SetActive(gameObject, "Editor/stars/star" + star, true);
                GameUtility.SetActive(gameObject, "happy", true);
                GameUtility.SetActive(gameObject, "sad", false);
            }
            Transform stars = GameUtility.FindDeepChild<Transform>(gameObject, "Editor/stars");
            

        }
    }
}
