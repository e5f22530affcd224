/*
 * Builds a tower scene from the saved grid size and rooms, and lets the player place new rooms.
 * Start finds the "building" and "room" scene roots, then InitMap lays out floors, cells, lifts
 * and roof from PlayerData width and height, and InitRoom instantiates each saved room. AddRoom
 * loads a room prefab and DoAddRoom enters edit mode. Update then drags the preview along the cell
 * grid and tints its mask by CheckRoomFitState, and FinishEditor either commits the room to
 * PlayerData.sRoomDatas and RoomContentMap, charging its cost, or destroys it. PlayerData.Instance
 * and RoomContentMap are the shared state that every placement and removal updates.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using TinyFrameWork;

/// <summary>
/// Single scene instance reached through the static Instance field, which Awake assigns, so other
/// code must not use it before this object has woken.
/// </summary>
public class BuildManager : MonoBehaviour
{
    public static BuildManager Instance = null;

    /// <summary>
    /// Categories that pick which TableManager config and which prefab folder AddRoom uses.
    /// </summary>
    public enum RoomType
    {
        OFFICE = 0,
        Restaurant,
        Hotel,
        Servicce,
        Retail,
    }
    /// <summary>
    /// Parent for floors, cells and roof; null until Start, so nothing that instantiates under it
    /// may run earlier.
    /// </summary>
    private GameObject mBuildingObject;
    /// <summary>
    /// Parent for rooms, lifts and the edit preview; room positions are local to it.
    /// </summary>
    private GameObject mRoomContent;

    /// <summary>
    /// True from DoAddRoom until FinishEditor; gates Update's key handling and drag logic.
    /// </summary>
    private bool isEditMode;
    private GameObject mEditorRoom;   //editor room road
    /// <summary>
    /// Config code of the previewed room, set in AddRoom and read by FinishEditor to fetch build
    /// time and price.
    /// </summary>
    private int mEditorRoomCode;        //room code
    private UISprite mEditorRoomUISpite;
    private UISprite mEditorRoomMaskSpite;
    private TweenAlpha mEditorRoomMaskSpiteTweenAlpha;
    public GameObject mCurClickRoom;


	#region temp
    /// <summary>
    /// Floor n sits at y = -900 + 300n in the building layer, so floor 2 is at -300. In the room
    /// layer, row n is simply y = 300n.
    /// </summary>
    private int floorBase=-900;  //0 cell base location 
    private int cellBase =100;   //cell width
    private int floorHeigh = 300;   
    #endregion

    /// <summary>
    /// Lifts use code 10000 and RoomID LiftRoomIDBase + floor, so floor 3 gets -99997.
    /// </summary>
    public static int liftCode = 10000;
    public static int LiftRoomIDBase = -100000;

    private string PrefabPath = "Prefab/wall/";
    private string PrefabPathOffice = "Prefab/office/";
    private string PrefabPathRestaurant = "Prefab/rest/";
    private string PrefabPathHotel = "Prefab/hotel/";
    private string PrefabPathRetail = "Prefab/retail/";
    private string PrefabPathService = "Prefab/service/";

    private string PrefabPathLift = "Prefab/wall/lift";
    private string PrefabPathHall = "Prefab/wall/hall";

	/// <summary>
	/// Mouse position seen on the last processed edit frame; Update skips work while it is
	/// unchanged.
	/// </summary>
	public Vector3 mLastMousePostion=Vector3.one;

    /// <summary>
    /// Maps RoomID to its scene object, lifts included; Dictionary.Add throws on a repeated ID, so
    /// each ID may be registered only once.
    /// </summary>
    public Dictionary<int, GameObject> RoomContentMap = new Dictionary<int,GameObject>();

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // InitMap and InitRoom instantiate under these roots, so the lookups must come first.
        mBuildingObject = GameCommon.FindScene("building");
        mRoomContent = GameCommon.FindScene("room");
        // Floors are built before rooms; AddFloor also creates each lift and adds its data.
        InitMap();
        InitRoom();
    }

    /// <summary>
    /// Debug panel of IMGUI buttons to grow the tower, wipe PlayerPrefs, test a toast, reload the
    /// Main scene, grant 10000 cash and 100 diamonds, and log the count of shown windows.
    /// </summary>
    void OnGUI_BACK()
    {
        if (GUILayout.Button("+ cell"))
        {
            AddCell();
        }
        if (GUILayout.Button("+ floor"))
        {
            AddOneFloor();
        }
        if (GUILayout.Button("clear"))
        {
            PlayerPrefs.DeleteAll();
        }
        if (GUILayout.Button("tost"))
        {
            UIMessageToast.ShowToast("test " + UnityEngine.Random.Range(0, 100));
        }
        if (GUILayout.Button("restart"))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        }
        if (GUILayout.Button("cash"))
        {
            GameManager.Instance.AddCash(10000);
            GameManager.Instance.AddDiamond(100);
        }
        if (GUILayout.Button("cnt"))
        {
            Debug.Log("show window cnt ="+UIManager.GetInstance().shownWindows.Count);
        }
    }

    /// <summary>
    /// Raises the roof one row, builds the floor at index height, then increments height. With
    /// height 3 the top moves to -900 + 300*4 = 300 and the new floor lands at 0.
    /// </summary>
    public void AddOneFloor()
    {
        GameObject go = GameCommon.FindScene("top");
        go.transform.localPosition = new Vector3(0, floorBase + floorHeigh * (PlayerData.Instance.height+1), 0);

        AddFloor(PlayerData.Instance.height);

        PlayerData.Instance.height++;

    }
    /// <summary>
    /// init default floor
    /// </summary>
    public void InitMap()
    {
        

        // One floor per saved height row; each call also places that floor's lift.
        for (int floor = 0; floor < PlayerData.Instance.height; floor++)
        {
            AddFloor(floor);
        }

        // Roof row sits on top of the highest floor: with height 3 it is at -900 + 900 = 0.
        GameObject go = Resources.Load<GameObject>(PrefabPath + "top");
        GameObject top = GameCommon.Instantiate(mBuildingObject, go);
        top.name = "top";
        top.transform.localPosition = new Vector3(0, floorBase + floorHeigh * PlayerData.Instance.height, 0);

        for (int i = 0; i < PlayerData.Instance.width; i++)
        {
            // Every third roof segment, at i = 1, 4, 7 and so on, uses the roofmid1 variant;
            // AddCell follows the same rule.
            string prefabname = (i%3==1)?"roofmid1":"roofmid";
            GameObject roofPrefab = Resources.Load<GameObject>(PrefabPath + prefabname);
            GameObject roof = GameCommon.Instantiate(top, roofPrefab);
            roof.name = "top_" + i;
            roof.transform.localPosition = new Vector3(cellBase * i, 0, 0);
        }

        GameObject roofRightPrefab = Resources.Load<GameObject>(PrefabPath + "roofright");
        GameObject roofRight = GameCommon.Instantiate(top, roofRightPrefab);
        roofRight.name = "roofright";
        // Right cap goes just past the last cell, so width 6 puts it at x = 600.
        roofRight.transform.localPosition = new Vector3(cellBase * PlayerData.Instance.width, 0, 0);


    }

    /// <summary>
    /// init room
    /// </summary>
    public void InitRoom()
    {
        // Lifts stored in sRoomDatas have no config entry, so they are skipped here and rebuilt by
        // AddFloor instead.
        foreach (RoomData data in PlayerData.Instance.sRoomDatas)
        {
            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(data.code);
            if (dic == null)
            {
                Debug.LogWarning("init room error dic == null.. is it Lift?");
                continue;
            }
            else
            {
                string icon = dic["icon"];
                // The folder from GetRoomPrefabsPathbyCode plus the config "icon" value names the
                // prefab.
                string prefabspath = GetRoomPrefabsPathbyCode(data.code);
                GameObject go = Resources.Load<GameObject>(prefabspath + icon);
              

                if (go == null)
                {
                    Debug.LogError(PrefabPathOffice + icon + " not exsit");
                }
                GameObject room = GameCommon.Instantiate(mRoomContent, go);
                // Saved locX and locY are local to the room root, the same space the editor snaps
                // in.
                room.transform.localPosition = new Vector3(data.locX, data.locY, 0);

                RoomComponet roomComponent = room.AddComponent<RoomComponet>();
                roomComponent.roomData = data;

                // Add throws if this RoomID is already in the map.
                RoomContentMap.Add(data.RoomID, room);

                // time holds the construction time left; only rooms still building get a progress
                // bar.
                if (data.time > 0)
                {
                    AddProgressToRoom(room, data);
                }

               

              
             
                UIEventListener.Get(room).onClick = OnClickRoom;

          
            }
        }

    }

    /// <summary>
    /// Creates the lift for floor n at (0, 300n) in the room layer, 300 wide, and registers it
    /// under RoomID LiftRoomIDBase + n. Its RoomData goes into sRoomDatas only if no entry with
    /// that ID exists, because saved data already holds lifts from earlier sessions and InitMap
    /// rebuilds every floor on load. Because lift data sits in sRoomDatas, CheckRoomFitState blocks
    /// x 0 to 300 on every floor.
    /// </summary>
    public void AddLift(int n)
    {
        GameObject go = Resources.Load<GameObject>(PrefabPathLift);

        if (go == null)
        {
            Debug.LogError(PrefabPathLift + " not exsit");
        }

        GameObject room = GameCommon.Instantiate(mRoomContent, go);
        room.transform.localPosition = new Vector3(0, n * floorHeigh, 0);

        RoomComponet roomComponent = room.AddComponent<RoomComponet>();
        
        RoomData data = new RoomData();
        data.code = liftCode;
        data.locX = 0;
        data.locY =n * floorHeigh;
        data.width = 300;
        data.RoomID = LiftRoomIDBase + n;
        data.time = 0;
        data.buildtime = 0;
        
        roomComponent.roomData = data;

        RoomContentMap.Add(data.RoomID, room);

        bool isexist = false;
        foreach (RoomData d in PlayerData.Instance.sRoomDatas)
        {
            if (d.RoomID == data.RoomID)
            {
                isexist = true;
                break;
            }
        }
        if (!isexist)
        {
            PlayerData.Instance.sRoomDatas.Add(data);
        }
        


    }

    /// <summary>
    /// Code ranges choose the prefab folder: below 99 office, 99 to 198 restaurant, 199 to 298
    /// hotel, 299 to 398 service, 399 to 498 retail. For example, 150 gives "Prefab/rest/". Codes
    /// of 499 and up, the lift code included, return null.
    /// </summary>
    public string GetRoomPrefabsPathbyCode(int code)
    {
        if (code < 99)
        {
            return PrefabPathOffice;
        }
        else if (code < 199)
        {
            return PrefabPathRestaurant;
        }
        else if (code < 299)
        {
            return PrefabPathHotel;
        }
        else if (code < 399)
        {
            return PrefabPathService;
        }
        else if (code < 499)
        {
            return PrefabPathRetail;
        }
        return null;
    }

    /// <summary>
    /// add new floor
    /// </summary>
    public void AddFloor(int floor)
    {
        // Floor 0 uses the floor0 prefab and the others use the plain one. The floor goes at y =
        // -900 + 300*floor and is filled with width cells 100 apart, then a right edge at
        // width*100, and finally its lift.
        string name = floor==0?"floor0":"floor";
        GameObject go = Resources.Load<GameObject>(PrefabPath + name);
        GameObject floorgo = GameCommon.Instantiate(mBuildingObject, go);
        floorgo.name = "floor" + floor;
        floorgo.transform.localPosition = new Vector3(0, floorBase + floorHeigh * floor, 0);
        

        // Cells are named cell_floor_index and the edge right_floor; AddCell finds edges by that
        // name.
        for (int i = 0; i < PlayerData.Instance.width; i++)
        {
            GameObject cellPrefab = Resources.Load<GameObject>(PrefabPath + "cell");
            GameObject cell = GameCommon.Instantiate(floorgo, cellPrefab);
            cell.name = "cell_"+floor+"_"+ i;
            cell.transform.localPosition = new Vector3(cellBase * i, 0, 0);
        }
        GameObject edgePrefab = Resources.Load<GameObject>(PrefabPath + "rightedge");
        GameObject rightedg = GameCommon.Instantiate(floorgo, edgePrefab);
        rightedg.name = "right_" + floor;

        rightedg.transform.localPosition = new Vector3(cellBase * PlayerData.Instance.width, 0, 0);

        AddLift(floor);

    }
    /// <summary>
    /// add one cell
    /// </summary>
    public void AddCell()
    {
        // Widens every floor by one cell: each floor's right edge moves from width*100 to
        // (width+1)*100 and a new cell fills x = width*100, then the roof cap and a new roof
        // segment do the same. width is incremented only at the end, so all positions use the old
        // width; with width 5 the new cells sit at 500 and the caps at 600.
        for (int floor = 0; floor < PlayerData.Instance.height; floor++)
        {

            // Found by the right_n name AddFloor gave it; the new cell is parented to the same
            // floor object.
            GameObject right = GameCommon.FindScene("right_" + floor);
            right.transform.localPosition = new Vector3(cellBase * (PlayerData.Instance.width+1), 0, 0);

            GameObject cellPrefab = Resources.Load<GameObject>(PrefabPath + "cell");
            GameObject cell = GameCommon.Instantiate(right.transform.parent.gameObject, cellPrefab);
            cell.name = "cell_" + floor + "_" + (PlayerData.Instance.width);
            cell.transform.localPosition = new Vector3(cellBase * PlayerData.Instance.width, 0, 0);
        }



        GameObject roofRight = GameCommon.FindScene("roofright");
        roofRight.transform.localPosition = new Vector3(cellBase * (PlayerData.Instance.width+1), 0, 0);
        string prefabname = (PlayerData.Instance.width % 3 == 1) ? "roofmid1" : "roofmid";
        GameObject go = Resources.Load<GameObject>(PrefabPath + prefabname);
        GameObject top = GameCommon.Instantiate(roofRight.transform.parent.gameObject, go);
        top.name = "top_" + (PlayerData.Instance.width);
        top.transform.localPosition = new Vector3(cellBase * PlayerData.Instance.width, 0, 0);


        PlayerData.Instance.width++;
    }


    public void Update()
    {
        if (isEditMode)
        {
            // Y commits and N cancels the preview through FinishEditor, and the frame ends there.
            if (Input.GetKeyDown(KeyCode.Y))
            {
                if (Config.Debug)
                {
                    Debug.Log("click Y");
                }
                FinishEditor(true);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                if (Config.Debug)
                {
                    Debug.Log("click N");
                }
                FinishEditor(false);
                return;
            }
        }

        if (isEditMode)
        {

            // While the pointer is over a UI object the preview stays put, so dragging on the
            // build controls does not move it.
            if (UICamera.mRayHitObject != null)
            {
                //ignore UI MOVE
                if (UICamera.mRayHitObject.layer == LayerMask.NameToLayer("UI"))
                {
                    Debug.Log("mRayHitObject UI Object ingore");
                    return;
                }
            }

            // Skips snapping and the fit check on frames where the mouse has not moved.
            if(mLastMousePostion==Input.mousePosition)
            {
                return;
            }
            mLastMousePostion = Input.mousePosition;
            Vector3 mousePos = (UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition) - mRoomContent.transform.position);
            // Preview jumps to the mouse in world space, then its local position is snapped below.
            mEditorRoom.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

            //align mouse position
            Vector3 r = mEditorRoom.transform.localPosition;
            float mwidth = mEditorRoom.GetComponent<UISprite>().width;
            float mheight = mEditorRoom.GetComponent<UISprite>().height;

            // Snaps the preview's left side to a 100 grid measured from its centre, and y down to
            // a 300 row. For example, x 430 with width 200 gives floor(330/100)*100 = 300, and y
            // 650 gives 600.
            r = new Vector3((Mathf.Floor((r.x-mwidth*0.5f) / cellBase))*cellBase, (Mathf.Floor(r.y / floorHeigh))*floorHeigh, 0);

            // Keeps the preview inside the tower; see CheckAlignPosition.
            r = CheckAlignPosition(r, mwidth);

            mEditorRoom.transform.localPosition = r;

            //designed room can not exceed the boundary
            
            bool isfit = CheckRoomFitState(r);
            // Mask turns green where FinishEditor would accept and red where it would refuse; the
            // name is compared first so it is set only on a change.
            if (isfit)
            {
                if (!mEditorRoomMaskSpite.spriteName.Equals("green"))
                    mEditorRoomMaskSpite.spriteName = "green";
            }
            else
            {
                if (!mEditorRoomMaskSpite.spriteName.Equals("red"))
                    mEditorRoomMaskSpite.spriteName = "red";

            }
        }

    }

    RaycastHit _hit;


    public void AddRoom(int index, RoomType roomType)
    {
        // index is both the config key, as a string such as "3", and the room code FinishEditor
        // later uses. The config indexer throws if the key is absent. A null prefab stops here
        // without entering edit mode.
        mEditorRoomCode = index;
        
        GameObject editorRoom = null;

        if (roomType == RoomType.OFFICE)
        {
            Dictionary<string, string> dic = TableManager.Instance.mOfficeConfig[index + string.Empty];
            string icon = dic["icon"];

            editorRoom = Resources.Load<GameObject>(PrefabPathOffice+icon);
        }
        else if (roomType == RoomType.Restaurant)
        {
            Dictionary<string, string> dic = TableManager.Instance.mRestaurantConfig[index + string.Empty];
            string icon = dic["icon"];

            editorRoom = Resources.Load<GameObject>(PrefabPathRestaurant + icon);
        }
        else if (roomType == RoomType.Hotel)
        {
            Dictionary<string, string> dic = TableManager.Instance.mHotelConfig[index + string.Empty];
            string icon = dic["icon"];

            editorRoom = Resources.Load<GameObject>(PrefabPathHotel + icon);
        }
        else if (roomType == RoomType.Servicce)
        {
            Dictionary<string, string> dic = TableManager.Instance.mServiceConfig[index + string.Empty];
            string icon = dic["icon"];

            editorRoom = Resources.Load<GameObject>(PrefabPathService + icon);
        }
        else if (roomType == RoomType.Retail)
        {
            Dictionary<string, string> dic = TableManager.Instance.mRetailConfig[index + string.Empty];
            string icon = dic["icon"];

            editorRoom = Resources.Load<GameObject>(PrefabPathRetail + icon);
        }
        if (editorRoom == null)
        {
            Debug.LogError(PrefabPathOffice + name + " not exsit");
            return;
        }

        DoAddRoom(editorRoom);
    }

    void DoAddRoom(GameObject prefab)
    {
        // Enters edit mode with a preview under the room root at (300, 600), not yet snapped. The
        // child named mask gets a ping-pong TweenAlpha between 1 and 0.5 that FinishEditor
        // disables on commit. The build control window is shown, and the starting spot is checked
        // so the mask colour is right before the mouse moves.
        isEditMode = true;

        mEditorRoom = GameCommon.Instantiate(mRoomContent, prefab);
        mEditorRoom.transform.localPosition = new Vector3(300, 600, 0);

        mEditorRoomUISpite = mEditorRoom.GetComponent<UISprite>();

        mEditorRoomMaskSpite = mEditorRoom.transform.Find("mask").GetComponent<UISprite>();

        mEditorRoomMaskSpiteTweenAlpha = mEditorRoomMaskSpite.gameObject.AddComponent<TweenAlpha>();
        mEditorRoomMaskSpiteTweenAlpha.@from = 1;
        mEditorRoomMaskSpiteTweenAlpha.to= 0.5f;
        mEditorRoomMaskSpiteTweenAlpha.style = UITweener.Style.PingPong;

		UIManager.GetInstance().ShowWindow (WindowID.WindowID_UIBuildControl,null);

        Vector3 r = mEditorRoom.transform.localPosition;
        float mwidth = mEditorRoom.GetComponent<UISprite>().width;
        float mheight = mEditorRoom.GetComponent<UISprite>().height;
        mEditorRoom.transform.localPosition = r;

        bool isfit = CheckRoomFitState(r);
        if (isfit)
        {
            if (!mEditorRoomMaskSpite.spriteName.Equals("green"))
                mEditorRoomMaskSpite.spriteName = "green";
        }
        else
        {
            if (!mEditorRoomMaskSpite.spriteName.Equals("red"))
                mEditorRoomMaskSpite.spriteName = "red";

        }

    }


    /// <summary>
    /// Clamps a snapped position into the tower: x to 0 .. width*100 - room width, y to 0 ..
    /// (height-1)*300. With width 6 and a 200 wide room, x 500 becomes 400; with height 4, y 1200
    /// becomes 900.
    /// </summary>
    public Vector3 CheckAlignPosition(Vector3 point, float mwidth)
    {

        if (point.x < 0)
            point.x = 0;

        if (point.x+mwidth > cellBase*PlayerData.Instance.width)
            point.x = cellBase * PlayerData.Instance.width-mwidth;

        if (point.y < 0)
            point.y = 0;

        if (point.y > (PlayerData.Instance.height-1) * floorHeigh)
            point.y = (PlayerData.Instance.height-1) * floorHeigh;

        return point;
    }

    /// <summary>
    /// check mEditorRoom is fit state
    /// </summary>
    /// <param name="loc"></param>
    /// <returns></returns>
    public bool CheckRoomFitState(Vector3 loc)
    {
        // Fits unless a saved room on the same row (locY equal within 0.00001) overlaps the span
        // loc.x to loc.x + preview width. With a room at 200 of width 300, a preview at 400 of
        // width 200 overlaps, while one at 0 of width 200 ends exactly at 200 and fits, so
        // touching edges are allowed. The width comes from mEditorRoomUISpite, so DoAddRoom must
        // have run. The preview is not in sRoomDatas until committed, so it never collides with
        // itself.
        bool isfit = true;
        foreach (RoomData d in PlayerData.Instance.sRoomDatas)
        {
            //in same Y layer
            if (Mathf.Abs(d.locY - loc.y) < 0.00001f)
            {
                //start < no end
                if (d.locX <= loc.x && (d.locX + d.width) > loc.x)
                {
                    isfit = false;
                    break;
                }
                //starts before the new end and ends after the new start: any other overlap, a covered room too
                else if (d.locX < (loc.x + mEditorRoomUISpite.width) && (d.locX + d.width) > loc.x)
                {
                    isfit = false;
                    break;
                }
            }
        }

        return isfit;
    }
    
    /// <summary>
    /// editor room end
    /// </summary>
    /// <param name="ok"></param>
    public void FinishEditor(bool ok)
    {
        
        if (ok)
        {
            // On a refused spot it returns with edit mode still on, leaving the preview in place
            // to be moved again.
            if (!CheckRoomFitState(mEditorRoom.transform.localPosition))
            {
                SoundManager.Instance.PlaySound("error");
                //"This location is occupied!"
                UIMessageToast.ShowToast(TableManager.GetString("cant"));
                return;
            }
            #region guide
            // Placing any room ends the tutorial flag and hides the guide finger.
            PlayerData.Instance.tutorial = false;
            if (UIBuildControl.Instance != null
                && UIBuildControl.Instance.mFinger != null)
                UIBuildControl.Instance.mFinger.SetActive(false);
            #endregion

            isEditMode = false;
            Dictionary<string, string> dic = TableManager.GetDicConfigByRoomCode(mEditorRoomCode);
            //save room's position

            RoomData data = new RoomData();
            data.code = mEditorRoomCode;
            data.locX = mEditorRoom.transform.localPosition.x;
            data.locY = mEditorRoom.transform.localPosition.y;
            data.width = mEditorRoom.GetComponent<UISprite>().width;
            // A repeated ID here would make RoomContentMap.Add below throw.
            data.RoomID =PlayerData.Instance.CreateUniqueID();

            // Config values time, cash and diamond must parse as integers. A time under 1 is
            // raised to 1, so buildtime is never 0 and AddProgressToRoom starts the bar at (1 -
            // 1)/1 = 0.
            int time = int.Parse(dic["time"]);
            if (time < 1)   time = 1;
            data.time = time;
            data.buildtime = data.time;

            RoomComponet roomComponent = mEditorRoom.AddComponent<RoomComponet>();
            roomComponent.roomData = data;

            // Stops the blink and shows the plain room frame, since the preview object now stays
            // as the built room.
            mEditorRoomMaskSpiteTweenAlpha.ResetToBeginning();
            mEditorRoomMaskSpiteTweenAlpha.enabled = false;
            mEditorRoomMaskSpite.spriteName = "room_rect";

            PlayerData.Instance.sRoomDatas.Add(data);
            RoomContentMap.Add(data.RoomID, mEditorRoom);
            

            AddProgressToRoom(mEditorRoom, data);

            UIEventListener.Get(mEditorRoom).onClick = OnClickRoom;


            //pay the cash
            int price = int.Parse(dic["cash"]);
            int diamondPrice = int.Parse(dic["diamond"]);
            // Costs are charged by adding negative amounts; reortBuild is reduced by the same cash
            // price.
            GameManager.Instance.AddCash(-price);
            PlayerData.Instance.reortBuild -= price;
            //pay the coin
            GameManager.Instance.AddDiamond(-diamondPrice);


            //show want moving for first office
            #region show want daialog
            if(data.RoomID == 100002)
            {
                UIMessage.ShowMessage(LocalizeManager.GetString("tut.movein.4"));
            }
            #endregion

            #region show want daialog for first restaurant
            
            else if(!PlayerData.Instance.isShowHint1)
            {
                // Each flag is set before its message shows, so each hint appears once. The
                // else-if chain shows at most one dialog per placement and asks for a rating only
                // after day 1, once both hints are done.
                PlayerData.Instance.isShowHint1 = true;
                // Strips the sprite tag from the localized text before showing it.
                UIMessage.ShowMessage(LocalizeManager.GetString("tut.rest.1").Replace("<sprite=25>", string.Empty), false);
            }
            #endregion

            #region show want daialog for first epilogue
            
            else if (!PlayerData.Instance.isShowHint2)
            {
                PlayerData.Instance.isShowHint2 = true;
                UIMessage.ShowMessage(LocalizeManager.GetString("tut.epilogue.1"), true);
            }
            #endregion

            #region try rate 
            else if(PlayerData.Instance.day>1)
            {
                GameManager.Instance.TryRateApp();
            }
            #endregion


        }
        else
        {
            // Cancel discards the preview; nothing is saved or charged.
            isEditMode = false;
            if (mEditorRoom != null)
            {
                Destroy(mEditorRoom);
                mEditorRoom = null;
            }
        }

        // Reset so the next edit session's first frame is not skipped as unmoved, unless the mouse
        // is exactly at the origin.
        mLastMousePostion = Vector3.zero;

        UIManager.GetInstance().HideWindow(WindowID.WindowID_UIBuildControl,null);
    }


    void AddProgressToRoom(GameObject room,RoomData roomdata)
    {
        // Adds a progress bar offset by (room width - 400)/2 and 150 up, which centres a 400 wide
        // bar. iTween drives it from the fraction already built to 1 over the remaining time:
        // buildtime 60 with time 15 starts at 45/60 = 0.75 and runs 15 seconds. OnValueChange and
        // OnComplete are sent as messages to the slider object.
        GameObject go = Resources.Load<GameObject>("Prefab/buildprogress");
        GameObject progress = GameCommon.Instantiate(room, go);
        progress.transform.localPosition = new Vector3((room.GetComponent<UISprite>().width - 400) / 2, 150, 0);
        UISlider slider = progress.GetComponent<UISlider>();


        Hashtable hash_ArgsToHash = new Hashtable();
        hash_ArgsToHash.Add("from", (float)(roomdata.buildtime-roomdata.time)/roomdata.buildtime);
        hash_ArgsToHash.Add("to", 1f);
        hash_ArgsToHash.Add("time", roomdata.time);
        hash_ArgsToHash.Add("onupdate", "OnValueChange");
        hash_ArgsToHash.Add("onupdatetarget", slider.gameObject);
        hash_ArgsToHash.Add("oncomplete", "OnComplete");
        hash_ArgsToHash.Add("oncompletetarget", slider.gameObject);
        iTween.ValueTo(slider.gameObject, hash_ArgsToHash);
        

    }


    public GameObject GetRoomByRoomID(int code)
    {
        // Returns null for an ID not in RoomContentMap.
        if (RoomContentMap.ContainsKey(code))
            return RoomContentMap[code];
        else
            return null;
    }

    public void OpenLiftAnimation(int floor)
    {
        // The lift for a floor is found by LiftRoomIDBase + floor, so floor 2 is -99998; its first
        // TweenAlpha in children is replayed from the start.
        GameObject room = BuildManager.Instance.GetRoomByRoomID(floor+LiftRoomIDBase);
        if (room != null)
        {
            TweenAlpha t = room.GetComponentInChildren<TweenAlpha>();
            t.ResetToBeginning();
            t.PlayForward();
        }
    }


    public void OnClickRoom(GameObject go)
    {
        // Moves the green highlight from the last clicked room to this one and hides the people
        // info window. While the build control window is shown it stops there, so no room info or
        // click sound appears during placement. The clicked object must carry RoomComponet, which
        // InitRoom and FinishEditor attach.
        if (mCurClickRoom != null)
        {
            HilightRoom(mCurClickRoom, false);
        }

        mCurClickRoom = go;
        HilightRoom(mCurClickRoom, true);

        RoomData data = go.GetComponent<RoomComponet>().roomData;

        ShowWindowData windata = new ShowWindowData();
        windata.data = data;

        TinyFrameWork.UIManager.GetInstance().HideWindow(TinyFrameWork.WindowID.WindowID_UIPeopleInfo);

        if (UIBuildControl.Instance != null && UIBuildControl.Instance.isShown)
        {
            //building do nothing when click another room
            return;
        }
        TinyFrameWork.UIManager.GetInstance().ShowWindow(TinyFrameWork.WindowID.WindowID_UIRoomInfo, windata);

        PlaySoundByRoomCode(data.code);
    }

    void PlaySoundByRoomCode(int code)
    {
        // Integer Random.Range excludes its maximum, so the suffix is "_01" or "_02". The code
        // ranges match GetRoomPrefabsPathbyCode, with hotel codes using the Residence sounds;
        // codes of 499 and up play the bare suffix.
        string sname = "_0" + UnityEngine.Random.Range(1, 3);
        if (code < 99)
        {
            sname = "UI_Click_Office" + sname;
        }
        else if (code < 199)
        {
            sname = "UI_Click_Restaurant" + sname;
        }
        else if (code < 299)
        {
            sname = "UI_Click_Residence" + sname;
        }
        else if (code < 399)
        {
            sname = "UI_Click_Service" + sname;
        }
        else if (code < 499)
        {
            sname = "UI_Click_Retail" + sname;
        }
        SoundManager.Instance.PlaySound(sname);
    }

    public void HilightRoom(GameObject room,bool isHilight=true)
    {
        // Tints the child named mask green when highlighted and white otherwise; a missing room,
        // mask or sprite is ignored.
        if (room != null)
        {
            GameObject maskGo = GameCommon.FindObject(room, "mask");
            if (maskGo != null)
            {

                UISprite maskSprite = maskGo.GetComponent<UISprite>();
                if (maskSprite != null)
                {
                    if (isHilight)
                    {
                        maskSprite.color = Color.green;
                    }
                    else
                    {
                        maskSprite.color = Color.white;
                    }
                }
            }
        }
    }

    public void RemoveRoom(RoomData roomData)
    {
        // Unregisters the room and removes every props node and room data with its RoomID. It then
        // marks peeps whose bornNode is in that room as MoveState.Nothing and destroys the object.
        // The ID must be in RoomContentMap, since the Dictionary indexer throws on a missing key.
        GameObject room = RoomContentMap[roomData.RoomID];
        if (room == null)
            return;
        RoomContentMap.Remove(roomData.RoomID);
        PlayerData.Instance.sPropsNodes.RemoveAll((PropsNode obj) => { return obj.RoomID == roomData.RoomID; });
        PlayerData.Instance.sRoomDatas.RemoveAll((RoomData obj) => { return obj.RoomID == roomData.RoomID; });

        foreach(PeepData p in PlayerData.Instance.sPeepDatas)
        {
            if(p.bornNode.RoomID==roomData.RoomID)
            {
                p.state = MoveState.Nothing;
            }
        }

        Destroy(room);
    }

}
