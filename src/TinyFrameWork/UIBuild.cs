/*
 * Runs the build window: five tabbed tables of rooms that can be built, filled from config at
 * awake, plus an infrastructure page that adds a floor or widens the lot by one tile. At awake
 * each room table gets one copy of its template row per config entry. Each copy is named with the
 * entry's key, so later lock checks and click handlers parse that name back into a room code.
 * Every show refreshes the prestige locks on all rows. A row click checks prestige, then cash and
 * diamonds, hides the window and hands the code to BuildManager.AddRoom. The floor and cell
 * buttons pay directly and re-render their prices after each click.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TinyFrameWork
{
    public class UIBuild : UIBaseWindow
    {
        /// <summary>
        /// Each room page has a table object, whose children are the rows, and a template row that
        /// is copied once per config entry; the service page has two templates, chosen by icon
        /// prefix.
        /// </summary>
        GameObject mOfficeTable;
        GameObject mOfficeTableItem;
        GameObject mRestaurantTable;
        GameObject mRestaurantItem;
        GameObject mHotelTable;
        GameObject mHotelItem;
        GameObject mServiceTable;
        GameObject mServiceItemR;
        GameObject mServiceItemO;
        GameObject mRetailTable;
        GameObject mRetailItem;

        UILabel mPageNameLabel;

        /// <summary>
        /// Tutorial pointers: mFinger shows on ShowWindow and gives way to mFinger2 once the
        /// apartments page, page 3, is opened.
        /// </summary>
        GameObject mFinger;
        GameObject mFinger2;

        /// <summary>
        /// Page titles as localization keys indexed by page number: 0 is the infrastructure page
        /// and 1 to 5 are the room pages in Panel order. ShowPage indexes this array directly, so a
        /// page outside 0 to 5 throws.
        /// </summary>
        string[] mNames = { "adarep.button.infra", "adarep.peeps.rowoffices", "adarep.peeps.rowrestaurants", "adarep.peeps.rowapartments", "adarep.peeps.rowretail", "adarep.peeps.rowservices" };

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_UIBuild;
            base.InitWindowOnAwake();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;

            mPageNameLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "bg/name");
            mOfficeTable = GameUtility.FindDeepChild(gameObject, "Panel1/scrollview/Table").gameObject;
            mOfficeTableItem = GameUtility.FindDeepChild(gameObject, "Panel1/scrollview/Table/item").gameObject;

            mRestaurantTable = GameUtility.FindDeepChild(gameObject, "Panel2/scrollview/Table").gameObject;
            mRestaurantItem = GameUtility.FindDeepChild(gameObject, "Panel2/scrollview/Table/item").gameObject;

            mHotelTable = GameUtility.FindDeepChild(gameObject, "Panel3/scrollview/Table").gameObject;
            mHotelItem = GameUtility.FindDeepChild(gameObject, "Panel3/scrollview/Table/item").gameObject;

            mRetailTable = GameUtility.FindDeepChild(gameObject, "Panel4/scrollview/Table").gameObject;
            mRetailItem = GameUtility.FindDeepChild(gameObject, "Panel4/scrollview/Table/item").gameObject;

            mServiceTable = GameUtility.FindDeepChild(gameObject, "Panel5/scrollview/Table").gameObject;
            mServiceItemR = GameUtility.FindDeepChild(gameObject, "Panel5/scrollview/Table/item-r").gameObject;
            mServiceItemO = GameUtility.FindDeepChild(gameObject, "Panel5/scrollview/Table/item-o").gameObject;

            // Tabs btn0 to btn5 share one handler, which reads the page number from the button
            // name.
            for (int i = 0; i <= 5; i++)
            {
                GameObject tabBtn = GameUtility.FindDeepChild(gameObject, "taptable/btn" + i).gameObject;
                UIEventListener.Get(tabBtn).onClick = OnlickTab;
            }

            // Both infrastructure buttons share OnClickBuild, which tells them apart by object
            // name.
            GameObject addfloorBtn = GameUtility.FindDeepChild(gameObject, "Panel0/scrollview/Table/addfloor").gameObject;
            UIEventListener.Get(addfloorBtn).onClick = OnClickBuild;

            GameObject addcellBtn = GameUtility.FindDeepChild(gameObject, "Panel0/scrollview/Table/addcell").gameObject;
            UIEventListener.Get(addcellBtn).onClick = OnClickBuild;


            // Each of these calls appends a fresh copy of every config entry to its table, so they
            // must run only once, here at awake.
            initOfficeData();
            initRestaurantData();
            initHotelData();
            initServiceData();
            initRetailData();

            // Panel0's labels are filled before any page shows, and the window opens on the
            // offices page; ShowPage(1) does not touch the finger fields, so looking them up
            // afterwards is enough.
            RefreshBuildPageInfo();
            ShowPage(1);

            mFinger = GameUtility.FindDeepChild(gameObject, "finger").gameObject;
            mFinger2 = GameUtility.FindDeepChild(gameObject, "finger2").gameObject;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Lock panels are recomputed on every show because the player's prestige can change
            // after the tables were built.
            UpdateLockState(mOfficeTable);
            UpdateLockState(mRestaurantTable);
            UpdateLockState(mHotelTable);
            UpdateLockState(mRetailTable);
            UpdateLockState(mServiceTable);

            // Both pointers are hidden first so that only mFinger shows in the tutorial, even when
            // an earlier show had switched to mFinger2.
            mFinger.SetActive(false);
            mFinger2.SetActive(false);
            if (PlayerData.Instance.tutorial)
            {
                mFinger.SetActive(true);
            }
        }

        /// <summary>
        /// Walks every row of a table. A child whose name does not parse to a nonzero code, such as
        /// the template named item, is skipped, and so is a code with no config. Otherwise the lock
        /// panel hides once the player's prestige reaches the row's star value, and otherwise shows
        /// current over required, e.g. prestige 3 against star 5 reads 3/5.
        /// </summary>
        private void UpdateLockState(GameObject tableObj)
        {
            int len = tableObj.transform.childCount;
            for (int i = 0; i < len; i++)
            {
                int code = 0;
                int.TryParse(tableObj.transform.GetChild(i).name, out code);
                if (code == 0)
                    continue;

                Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
                if (dic == null) continue;

                int star = int.Parse(dic["star"]);
                GameObject lockpanel = GameUtility.FindDeepChild(tableObj.transform.GetChild(i).gameObject, "lockpanel").gameObject;
                UILabel limitLabel = GameUtility.FindDeepChild<UILabel>(tableObj.transform.GetChild(i).gameObject, "lockpanel/locklimit");

                if (PlayerData.Instance.star >= star)
                {
                    lockpanel.SetActive(false);
                }
                else
                {
                    lockpanel.SetActive(true);
                    limitLabel.text = PlayerData.Instance.star + "/" + star;
                }
            }

        }


        /// <summary>
        /// Strips btn from the button name to get the page, so btn3 opens page 3; a name that fails
        /// to parse leaves page at 0, the infrastructure page.
        /// </summary>
        private void OnlickTab(GameObject go)
        {
            Debug.Log("onlick " + go.name);
            string name = go.name;
            int page = 0;
            int.TryParse(name.Replace("btn", string.Empty), out page);
            ShowPage(page);
        }

        /// <summary>
        /// Activates only Panel&lt;page&gt; among Panel0 to Panel6, skipping any panel that is not
        /// found, then sets the title from mNames.
        /// </summary>
        private void ShowPage(int page)
        {
            for (int i = 0; i <= 6; i++)
            {
                Transform panel = GameUtility.FindDeepChild(gameObject, "Panel" + i);
                if (panel != null)
                {
                    panel.gameObject.SetActive(page == i);
                }
            }

            mPageNameLabel.text = LocalizeManager.GetString(mNames[page]);

            // In the tutorial, opening page 3 moves the pointer from mFinger to mFinger2.
            if(page==3 && PlayerData.Instance.tutorial)
            {
                mFinger.SetActive(false);
                mFinger2.SetActive(true);
            }
        }

        /// <summary>
        /// The four plain room pages differ only in their table, template, config dictionary and
        /// room type; services use their own loop because they need two templates.
        /// </summary>
        private void initOfficeData()
        {
            initTableWithData(mOfficeTable, mOfficeTableItem, TableManager.Instance.mOfficeConfig, BuildManager.RoomType.OFFICE);

        }

        private void initRestaurantData()
        {
            initTableWithData(mRestaurantTable, mRestaurantItem, TableManager.Instance.mRestaurantConfig, BuildManager.RoomType.Restaurant);
        }

        private void initHotelData()
        {
            initTableWithData(mHotelTable, mHotelItem, TableManager.Instance.mHotelConfig, BuildManager.RoomType.Hotel);
        }

        private void initRetailData()
        {
            initTableWithData(mRetailTable, mRetailItem, TableManager.Instance.mRetailConfig, BuildManager.RoomType.Retail);
        }

        /// <summary>
        /// Fills rows the same way initTableWithData does, except that the icon prefix service-r or
        /// service-o picks the template, and every row gets OnClickBuildService.
        /// </summary>
        private void initServiceData()
        {
            foreach (string key in TableManager.Instance.mServiceConfig.Keys)
            {
                Dictionary<string, string> dic = TableManager.Instance.mServiceConfig[key];
                string icon = dic["icon"];
                string name = LocalizeManager.GetString(dic["name"]);
                int cash = int.Parse(dic["cash"]);
                int diamond = int.Parse(dic["diamond"]);
                int people=int.Parse(dic["people"]);
                GameObject itemObj=null;
                if (icon.StartsWith("service-r"))
                {
                    itemObj=GameCommon.Instantiate(mServiceTable, mServiceItemR);
                }
                else if (icon.StartsWith("service-o"))
                {
                    itemObj=GameCommon.Instantiate(mServiceTable, mServiceItemO);
                }
                else
                {
                    Debug.LogError("initServiceData error");
                }
                itemObj.SetActive(true);
                itemObj.name=key;

                UISprite iconSprite=GameUtility.FindDeepChild<UISprite>(itemObj, "icon");
                iconSprite.spriteName=icon;

                UILabel nameLabel=GameUtility.FindDeepChild<UILabel>(itemObj, "name");
                nameLabel.text=name;

                UILabel costLabel = GameUtility.FindDeepChild<UILabel>(itemObj, "cost");
                costLabel.text = cash + string.Empty;

                UILabel personLabel=GameUtility.FindDeepChild<UILabel>(itemObj, "person");
                personLabel.text=people+string.Empty;

                UILabel diamondLabel = GameUtility.FindDeepChild<UILabel>(itemObj, "diamond");
                diamondLabel.text = diamond + string.Empty;
                if (diamond == 0)
                {
                    diamondLabel.gameObject.SetActive(false);
                }
                UIEventListener.Get(itemObj).onClick = OnClickBuildService;
            }
            // Rows are laid out once, after every copy exists.
            mServiceTable.GetComponent<UITable>().Reposition();

        }
        /// <summary>
        /// For each config key, copies the template into the table, activates the copy and names it
        /// with the key, then fills the icon, localized name, cash, people and diamond labels from
        /// that entry. Every entry needs icon, name, cash, diamond and people fields, and the
        /// numeric ones must parse as int, or int.Parse throws and filling stops at that entry.
        /// </summary>
        private void initTableWithData(GameObject tableObj, GameObject itemObj, Dictionary<string, Dictionary<string, string>> dataDic, BuildManager.RoomType type)
        {
           
            foreach (string key in dataDic.Keys)
            {
                Dictionary<string, string> dic = dataDic[key];
                string icon = dic["icon"];
                string name = LocalizeManager.GetString(dic["name"]);
                int cash = int.Parse(dic["cash"]);
                int diamond = int.Parse(dic["diamond"]);
                int people = int.Parse(dic["people"]);

                GameObject obj = GameCommon.Instantiate(tableObj, itemObj);
                obj.SetActive(true);
                // This name is what UpdateLockState and the click handlers parse back into a room
                // code.
                obj.name = key;

                UISprite iconSprite = GameUtility.FindDeepChild<UISprite>(obj, "icon");
                iconSprite.spriteName = icon;

                UILabel nameLabel = GameUtility.FindDeepChild<UILabel>(obj, "name");
                nameLabel.text = name;

                UILabel costLabel = GameUtility.FindDeepChild<UILabel>(obj, "cost");
                costLabel.text = cash + string.Empty;

                UILabel personLabel = GameUtility.FindDeepChild<UILabel>(obj, "person");
                personLabel.text = people + string.Empty;

                UILabel diamondLabel = GameUtility.FindDeepChild<UILabel>(obj, "diamond");
                diamondLabel.text = diamond + string.Empty;
                // A zero diamond cost hides the diamond label, so the row shows only its cash
                // price.
                if (diamond == 0)
                {
                    diamondLabel.gameObject.SetActive(false);
                }

                // The room type only chooses which click handler the row gets; any other type
                // leaves the row with no handler.
                if (type == BuildManager.RoomType.OFFICE)
                {
                    UIEventListener.Get(obj).onClick = OnClickBuildOffice;
                }
                else if (type == BuildManager.RoomType.Restaurant)
                {
                    UIEventListener.Get(obj).onClick = OnClickBuildRestaurant;
                }
                else if (type == BuildManager.RoomType.Hotel)
                {
                    UIEventListener.Get(obj).onClick = OnClickBuildHotel;
                }
                else if (type == BuildManager.RoomType.Retail)
                {
                    UIEventListener.Get(obj).onClick = OnClickBuildRetail;
                }
            }
            // Reposition lays out the rows after all are added, and ResetPosition then scrolls the
            // view back to its start, so the table's parent must carry a UIScrollView.
            tableObj.GetComponent<UITable>().Reposition();
            tableObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        }

        /// <summary>
        /// The five room handlers share one flow and differ only in the room type passed to
        /// AddRoom. Each parses the row name into a code and shows the prestige toast when the
        /// player's star is below the room's. Otherwise it requires both CheckCash and CheckDiamond
        /// to pass before hiding this window and calling AddRoom. These handlers deduct nothing
        /// themselves.
        /// </summary>
        private void OnClickBuildOffice(GameObject go)
        {
            int code = 0;
            if (!int.TryParse(go.name, out code))
                return;

            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
            int cash = int.Parse(dic["cash"]);
            int diamond = int.Parse(dic["diamond"]);

            int star = int.Parse(dic["star"]);
            if (PlayerData.Instance.star < star)
            {
                // The prestige text drops its sprite tag and gets the required star in {value},
                // e.g. 5 for a room that needs five stars.
                string mes = LocalizeManager.GetString("reqs.prestige").Replace("<sprite=0>", string.Empty).Replace("{value}", star.ToString());
                UIMessageToast.ShowToast(mes);
                SoundManager.Instance.PlaySound("error");
                return;
            }

            // If either currency check fails, the player gets the cost toast and the error sound,
            // and the window stays open.
            if (GameManager.Instance.CheckCash(cash) && GameManager.Instance.CheckDiamond(diamond))
            {
                UIManager.GetInstance().HideWindow(windowID);
                BuildManager.Instance.AddRoom(code, BuildManager.RoomType.OFFICE);
            }
            else
            {
                UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                SoundManager.Instance.PlaySound("error");
            }
        }
        /// <summary>
        /// Same flow as OnClickBuildOffice, adding a Restaurant room.
        /// </summary>
        private void OnClickBuildRestaurant(GameObject go)
        {
            int code = 0;
            if (!int.TryParse(go.name, out code))
                return;


            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
            int cash = int.Parse(dic["cash"]);
            int diamond = int.Parse(dic["diamond"]);

            int star = int.Parse(dic["star"]);
            if (PlayerData.Instance.star < star)
            {
                string mes = LocalizeManager.GetString("reqs.prestige").Replace("<sprite=0>", string.Empty).Replace("{value}", star.ToString());
                UIMessageToast.ShowToast(mes);
                SoundManager.Instance.PlaySound("error");
                return;
            }

            if (GameManager.Instance.CheckCash(cash) && GameManager.Instance.CheckDiamond(diamond))
            {
                UIManager.GetInstance().HideWindow(windowID);
                BuildManager.Instance.AddRoom(code, BuildManager.RoomType.Restaurant);
            }
            else
            {
                UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                SoundManager.Instance.PlaySound("error");
            }
        }
        /// <summary>
        /// Same flow as OnClickBuildOffice, adding a Hotel room.
        /// </summary>
        private void OnClickBuildHotel(GameObject go)
        {
            int code = 0;
            if (!int.TryParse(go.name, out code))
                return;

            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
            int cash = int.Parse(dic["cash"]);
            int diamond = int.Parse(dic["diamond"]);

            int star = int.Parse(dic["star"]);
            if (PlayerData.Instance.star < star)
            {
                string mes = LocalizeManager.GetString("reqs.prestige").Replace("<sprite=0>", string.Empty).Replace("{value}", star.ToString());
                UIMessageToast.ShowToast(mes);
                SoundManager.Instance.PlaySound("error");
                return;
            }

            if (GameManager.Instance.CheckCash(cash) && GameManager.Instance.CheckDiamond(diamond))
            {
                UIManager.GetInstance().HideWindow(windowID);
                BuildManager.Instance.AddRoom(code, BuildManager.RoomType.Hotel);
            }
            else
            {
                UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                SoundManager.Instance.PlaySound("error");
            }
        }
        /// <summary>
        /// Rows built from both service templates land here and add a Servicce room.
        /// </summary>
        private void OnClickBuildService(GameObject go)
        {
            int code = 0;
            if (!int.TryParse(go.name, out code))
                return;

            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
            int cash = int.Parse(dic["cash"]);
            int diamond = int.Parse(dic["diamond"]);

            int star = int.Parse(dic["star"]);
            if (PlayerData.Instance.star < star)
            {
                string mes = LocalizeManager.GetString("reqs.prestige").Replace("<sprite=0>", string.Empty).Replace("{value}", star.ToString());
                UIMessageToast.ShowToast(mes);
                SoundManager.Instance.PlaySound("error");
                return;
            }

            if (GameManager.Instance.CheckCash(cash) && GameManager.Instance.CheckDiamond(diamond))
            {
                UIManager.GetInstance().HideWindow(windowID);
                BuildManager.Instance.AddRoom(code, BuildManager.RoomType.Servicce);
            }
            else
            {
                UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                SoundManager.Instance.PlaySound("error");
            }
        }

        /// <summary>
        /// Same flow as OnClickBuildOffice, adding a Retail room.
        /// </summary>
        private void OnClickBuildRetail(GameObject go)
        {
            int code = 0;
            if (!int.TryParse(go.name, out code))

                return;
            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(code);
            int cash = int.Parse(dic["cash"]);
            int diamond = int.Parse(dic["diamond"]);

            int star=int.Parse(dic["star"]);

            if(PlayerData.Instance.star< star)
            {
                string mes = LocalizeManager.GetString("reqs.prestige").Replace("<sprite=0>", string.Empty).Replace("{value}", star.ToString());
                UIMessageToast.ShowToast(mes);
                SoundManager.Instance.PlaySound("error");
                return;
            }

            if (GameManager.Instance.CheckCash(cash) && GameManager.Instance.CheckDiamond(diamond))
            {
                UIManager.GetInstance().HideWindow(windowID);
                BuildManager.Instance.AddRoom(code, BuildManager.RoomType.Retail);
            }
            else
            {
                UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                SoundManager.Instance.PlaySound("error");
            }
        }

        /// <summary>
        /// Renders the infrastructure page from the current lot size. The floor row shows height
        /// -&gt; height+1, e.g. 5 -&gt; 6, with the price for the current height, and the cell row
        /// does the same with width. It is public and runs again after every infrastructure click,
        /// so the labels show the next step's price.
        /// </summary>
        public void RefreshBuildPageInfo()
        {
            UILabel addFloorName = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addfloor/name");
            UILabel addFloorDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addfloor/desc");
            UILabel addFloorCash = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addfloor/cash");
            UILabel addFloorDiamond = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addfloor/diamond");

            addFloorName.text = LocalizeManager.GetString("ui.mode.addfloor");
            string desc = LocalizeManager.GetString("ui.size.floors").Replace("{x}", PlayerData.Instance.height + " -> " + (PlayerData.Instance.height + 1));
            addFloorDesc.text = desc;

            addFloorCash.text = GameManager.GetCostWhenAddFloor(PlayerData.Instance.height).ToString();
            addFloorDiamond.text = GameManager.GetCostDiamondWhenAddFloor(PlayerData.Instance.height).ToString();

            // Below 8 floors a floor costs cash, and from 8 up it costs diamonds; only the
            // matching label shows, the same split OnClickBuild pays by, though both costs are
            // computed either way.
            if (PlayerData.Instance.height < 8)
            {
                addFloorCash.gameObject.SetActive(true);
                addFloorDiamond.gameObject.SetActive(false);
            }
            else
            {
                addFloorCash.gameObject.SetActive(false);
                addFloorDiamond.gameObject.SetActive(true);
            }

            UILabel addCellName = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addcell/name");
            UILabel addCellDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addcell/desc");
            UILabel addCellCash = GameUtility.FindDeepChild<UILabel>(gameObject, "Panel0/scrollview/Table/addcell/cash");

            addCellName.text = LocalizeManager.GetString("ui.lot.infoleft");
            string cdesc = LocalizeManager.GetString("ui.size.tiles").Replace("{x}", PlayerData.Instance.width + " -> " + (PlayerData.Instance.width + 1));
            addCellDesc.text = cdesc;

            addCellCash.text = GameManager.GetCostWhenAddCell(PlayerData.Instance.width).ToString();
        }

        /// <summary>
        /// Pays for and applies one infrastructure step, chosen by button name. Unlike the room
        /// rows, it deducts the price itself and builds at once without closing the window.
        /// </summary>
        public void OnClickBuild(GameObject go)
        {
            if (go.name == "addfloor")
            {

                if (PlayerData.Instance.height < 8)
                {
                    // The cost comes from the height before AddOneFloor, the same height the label
                    // was built from.
                    int cash = GameManager.GetCostWhenAddFloor(PlayerData.Instance.height);
                    if (GameManager.Instance.CheckCash(cash))
                    {
                        // The cash paid is also subtracted from reortBuild, for floors and cells
                        // alike, but the diamonds of a diamond-priced floor are not.
                        GameManager.Instance.AddCash(-cash, true);
                        PlayerData.Instance.reortBuild -= cash;
                        BuildManager.Instance.AddOneFloor();
                    }
                    else
                    {
                        UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                        SoundManager.Instance.PlaySound("error");
                    }
                }
                else
                {
                    int diamond = GameManager.GetCostDiamondWhenAddFloor(PlayerData.Instance.height);
                    if (GameManager.Instance.CheckDiamond(diamond))
                    {
                        GameManager.Instance.AddDiamond(-diamond);
                        BuildManager.Instance.AddOneFloor();
                        // Only the diamond-priced branch calls UpdateZoom after adding the floor.
                        GameManager.Instance.UpdateZoom();
                    }
                    else
                    {
                        UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                        SoundManager.Instance.PlaySound("error");
                    }
                }

            }
            else if (go.name == "addcell")
            {
                int cost = GameManager.GetCostWhenAddCell(PlayerData.Instance.width);
                if (GameManager.Instance.CheckCash(cost))
                {
                    GameManager.Instance.AddCash(-cost, true);
                    PlayerData.Instance.reortBuild -= cost;
                    BuildManager.Instance.AddCell();
                }
                else
                {
                    UIMessageToast.ShowToast(LocalizeManager.GetString("ui.mohint.cost"));
                    SoundManager.Instance.PlaySound("error");
                }
            }

            // Runs after every outcome, including a failed payment or an unknown name, so the
            // labels match the current height and width.
            RefreshBuildPageInfo();
        }

    }
}
