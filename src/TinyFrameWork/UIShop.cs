/*
 * Shop window with two tabs. The first sells diamond packs through the app store (buy0..buy3) and
 * offers a rewarded ad. The second spends diamonds: 5 for 5000 cash, 10 for +1% tax up to 30, 10
 * for +1% visitors up to 100, and 60 to remove ads. Every button in sBtnPath is routed to
 * OnClickBtn, which dispatches on the GameObject name. RefreshData redraws the next-level
 * percentages and the visibility of the remove-ad item after each diamond purchase and on show.
 */
using UnityEngine;

namespace TinyFrameWork
{
    public class UIShop : UIBaseWindow
    {
        /// <summary>
        /// The last segment of each path is the button name that OnClickBtn matches.
        /// </summary>
        private static string[] sBtnPath = new string[] 
        { 
            "Panel0/scrollview/Table/item0/buy0",
            "Panel0/scrollview/Table/item1/buy1",
            "Panel0/scrollview/Table/item2/buy2",
            "Panel0/scrollview/Table/item3/buy3" ,
            "Panel0/scrollview/Table/itemad/buyad",
             "Panel1/scrollview/Table/item4/buycash",
            "Panel1/scrollview/Table/item5/buytax",
            "Panel1/scrollview/Table/item6/buyvisitor",
            "Panel1/scrollview/Table/item7/removead"
        };

        private UILabel mUINameLabel;        
        private float mLastClickTime=0;
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIShop;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
            mUINameLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name");
            mUINameLabel.text = TableManager.GetString("shop");
            foreach (string path in sBtnPath)
            {
                Transform tran = GameUtility.FindDeepChild(gameObject, path);
                if (tran==null)
                {
                    // Logs the path that was not found.
                    Debug.LogError(path +" 不存在");
                }
                UIEventListener.Get(tran.gameObject).onClick = OnClickBtn;
            }

            UILabel tax = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel1/scrollview/Table/item5/Label");
            tax.text = TableManager.GetString("tax");

            UILabel visitor = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel1/scrollview/Table/item6/Label");
            visitor.text = TableManager.GetString("visitor");

            UILabel removead = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel1/scrollview/Table/item7/Label");
            removead.text = TableManager.GetString("removead");

           

            // The ad button's own label component, fetched by the button's path.
            UILabel adLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/itemad/buyad");
            adLabel.text = TableManager.GetString("clickad");

            // The bounds 0..3 inclusive match the buy0..buy3 packs.
            for (int i = 0; i <=3 ; i++)
            {
                string path = "Panel0/scrollview/Table/item" + i + "/buy" + i;
                UILabel buyLabel = GameUtility.FindDeepChild<UILabel>(gameObject, path);
                buyLabel.text = TableManager.GetString("buy");
            }

            GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name").text = TableManager.GetString("shop");
            GameUtility.FindDeepChild<UILabel>(gameObject, "taptable/btn0/Label").text = TableManager.GetString("diamond");
            GameUtility.FindDeepChild<UILabel>(gameObject, "taptable/btn1/Label").text = TableManager.GetString("other");
           

        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            RefreshData();
        }

        private void RefreshData()
        {
            UILabel tax = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel1/scrollview/Table/item5/cnt");
            // Shows the level after the next purchase, capped at the maximum, so tax 5 shows "+6%"
            // and tax 29 or 30 shows "+30%".
            tax.text = "+" + Mathf.Min(PlayerData.Instance.tax + 1, 30) + "%";

            UILabel visitor = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel1/scrollview/Table/item6/cnt");
            visitor.text = "+" + Mathf.Min(PlayerData.Instance.visitor + 1, 100) + "%";

            GameObject removeAd = GameUtility.FindDeepChild(gameObject, "Panel1/scrollview/Table/item7").gameObject;
            // The remove-ad item is hidden once ads are removed, or while the in-game year, month
            // and day are all 1.
            if (PlayerData.Instance.removeAd==1
                || (PlayerData.Instance.month==1&& PlayerData.Instance.day==1 && PlayerData.Instance.year==1))
            {
                removeAd.SetActive(false);
            }
            else
            {
                removeAd.SetActive(true);
            }



        }

        public void OnClickBtn(GameObject go)
        {
            string name = go.name;            
            // Diamond packs go through the store with the button name as the item key.
            if (name== "buy0" || name == "buy1" || name == "buy2"|| name == "buy3")
            {
                BuyItem(name);
            }
            else if (name == "buyad")
            {
                AdUtil.Instance.ShowRewardAds();
                
            }
            else if (name == "buycash")
            {
                // Each diamond spend checks the balance first and deducts only on success.
                // Otherwise it shows the cost toast and plays the error sound.
                if (GameManager.Instance.CheckDiamond(5))
                {
                    GameManager.Instance.AddDiamond(-5);
                    GameManager.Instance.AddCash(5000, true);
                }
                else
                {
                    UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                    SoundManager.Instance.PlaySound("error");
                }
            }
            else if (name == "buytax")
            {
                // At the tax cap the click is refused before any diamonds are checked or spent.
                if (PlayerData.Instance.tax>= 30)
                {
                    SoundManager.Instance.PlaySound("error");
                    return;
                }
                if (GameManager.Instance.CheckDiamond(10))
                {
                    GameManager.Instance.AddDiamond(-10);
                    PlayerData.Instance.tax++;                             
                }
                else
                {                   
                    UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                    SoundManager.Instance.PlaySound("error");
                }
                // Redraws after either outcome so the percentage labels match the new level.
                RefreshData();
            }
            else if (name == "buyvisitor")
            {
                // At the visitor cap the click is refused before any diamonds are spent.
                if (PlayerData.Instance.visitor == 100)
                {
                    SoundManager.Instance.PlaySound("error");
                    return;
                }
                if (GameManager.Instance.CheckDiamond(10))
                {
                    GameManager.Instance.AddDiamond(-10);
                    PlayerData.Instance.visitor++;
                                
                }
                else
                {                    
                    UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                    SoundManager.Instance.PlaySound("error");
                }
                RefreshData();
            }
            else if (name == "removead")
            {
                // Removing ads is a one-time purchase, so repeat clicks are refused.
                if (PlayerData.Instance.removeAd==1)
                {
                    SoundManager.Instance.PlaySound("error");
                    return;
                }
                if (GameManager.Instance.CheckDiamond(60))
                {
                    GameManager.Instance.AddDiamond(-60);
                    PlayerData.Instance.removeAd = 1;
                               
                }
                else
                {                    
                    UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                    SoundManager.Instance.PlaySound("error");
                }
                RefreshData();
            }
        }

        /// <summary>
        /// Throttles store purchases to one every more than 2 seconds. mLastClickTime moves only on
        /// an accepted click, so clicks at 10.0 and 11.5 show the wait toast, and a click at 12.1
        /// goes through. Because mLastClickTime starts at 0, a click within the first 2 seconds
        /// after startup is also refused.
        /// </summary>
        private void BuyItem(string name)
        {
            float now = Time.realtimeSinceStartup;
            if (Mathf.Abs(mLastClickTime - now) > 2)
            {
                mLastClickTime = now;
                Debug.Log("buy item " + name);                           
                AppStore.BuyItem(name);
            }
            else
            {
                UIMessageToast.ShowToast("Waitting...");
            }
        }
    }
}
